using UnityEngine;
using UnityEngine.UI;
 
 
public class SetCanvasBounds : MonoBehaviour
{
	//put here your frame
	public RectTransform canvas;
	 
	//put here your inner frame
	public RectTransform panel;
	 
	/// <summary>
	/// Starts as a zero-size rect so the first Update sees a difference and applies the area,
	/// unless the screen reports zero size.
	/// </summary>
	Rect lastSafeArea = new Rect(0,0,0,0);
	 
	//here is the function that does all the magic
	Rect GetSafeArea()
	{
	    // Returns the whole screen, so the panel anchors end up at (0,0) and (1,1).
	    float left = 0;
	    float bottom = 0;
	    float width = Screen.width;
	    float height = Screen.height;
	    return new Rect(left,bottom,width,height);
	}
	 
 
	void Start()
	{
	}
	 
	void ApplySafeArea(Rect area)
	{
	    //here we calculate the offsets of the safearea
	    Vector2 anchorMin = area.position; 
	    Vector2 anchorMax = area.position + area.size; 
	    // Divides pixels by the screen size to get 0..1 anchors. A full 1080x1920 rect gives
	    // anchorMax (1080/1080, 1920/1920) = (1,1).
	    anchorMin.x /= Screen.width; 
	    anchorMin.y /= Screen.height;
	    anchorMax.x /= Screen.width;
	    anchorMax.y /= Screen.height;
	 
	    //finallt we assign them to our panel.
	    panel.anchorMin = anchorMin;
	    panel.anchorMax = anchorMax;
	 
	    //just a reference to know if the frame change.
	    lastSafeArea = area;
	}
	 
	void Update()
	{
	    Rect safeArea = GetSafeArea();
	    // The anchors are only rewritten when the rect changes, such as on rotation or resize.
	    if(safeArea != lastSafeArea)
	    {
	        ApplySafeArea(safeArea);
	    }
	}
 
}
