/*
 * Keeps a stack of open popups over a shared dimmer. Show turns the dimmer on, finds the popup
 * configured for a type, slides every other stacked popup out in standby, pushes the new one and
 * shows it. When a popup finishes closing, it is popped, the dimmer goes off, and the popup now on
 * top is shown again. Clicking the dimmer closes the top popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour
{
    public static System.Action<PopupType> OnPopupClose;

    static PopupManager instance;

    [SerializeField]
    GameObject goDimmed;

    Canvas canvas;

    [SerializeField]
    List<PopupData> listPopupData = new List<PopupData>();

    [SerializeField]
    List<PopupBase> listPopupBase = new List<PopupBase>();

    public static void SetCanvasCamera()
    {
        // Needs Awake to have set instance, and a Canvas on the same object.
        instance.canvas.worldCamera = Camera.main;
    }

    public static PopupBase Show(PopupType type)
    {
        instance.goDimmed.SetActive(true);
        foreach (PopupData data in instance.listPopupData)
        {
            if (data.type == type)
            {                
                // Every other listed popup is slid away; the one about to be shown only slides in.
                if (instance.listPopupBase.Count > 0)
                {
                    foreach (PopupBase p in instance.listPopupBase)
                    {
                        if (p != data.popup)
                        {
                            p.StandByHide();
                        }
                    }
                }

                if (!instance.listPopupBase.Contains(data.popup))
                {                    
                    instance.listPopupBase.Add(data.popup);
                }
                                
                data.popup.Show(type);                
                return data.popup;
            }
        }
        // When no configured type matches, null is returned and the dimmer stays on.
        return null;
    }

    void Init()
    {
        goDimmed.SetActive(false);
        foreach (PopupData data in listPopupData)
        {
            data.popup.Init();
            // Subscribing here is what lets each popup's close and standby reach the stack; Init
            // runs from Start.
            data.popup.OnPopupCloseEvent += OnPopupCloseEvent;
            data.popup.OnPopupStandByHide += OnPopupStandbyComplete;
        }
    }

    void OnPopupCloseEvent(PopupBase popup)
    {
        if (OnPopupClose != null)
        {
            OnPopupClose.Invoke(popup.Type);
        }

        goDimmed.SetActive(false);
        listPopupBase.Remove(popup);
        if(listPopupBase.Count > 0)
        {
            // Showing the new top again slides it back in; with an empty stack the dimmer stays
            // off.
            Show(listPopupBase[listPopupBase.Count - 1].Type);
        }        
    }

    void OnPopupStandbyComplete(PopupBase popup)
    {
        // Only a Lesscoin popup leaves the stack on standby, so it is not shown again when the
        // popup above it closes.
        if (popup.Type == PopupType.Lesscoin)
        {
            listPopupBase.Remove(popup); 
        }        
    }

    public void OnClickDimmed()
    {
        if (listPopupBase.Count > 0)
        {
            listPopupBase[listPopupBase.Count - 1].Close();
        }
    }

    void Awake()
    {
        instance = this;
        canvas = gameObject.GetComponent<Canvas>();
    }

    void Start()
    {
        Init();
    }
}

[System.Serializable]
public class PopupData
{
    public PopupType type;
    public PopupBase popup;
}
