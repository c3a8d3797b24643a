/*
 * Shows a guide sprite attached to a drop object and returns it to its default parent when hidden.
 * Awake records the starting parent; SetDefaultParent can replace it.
 */
using UnityEngine;

public class InGameGuide : MonoBehaviour
{
    const float GUIDE_POS_GAP = 1.0f;

    [SerializeField] SpriteRenderer srGuideBody;

    bool isShow;
    float targetPosY;

    Vector2 guideBodySize;
    Transform trGuideLine;
    Transform trDefaultParent;

    public void Show(DropBase parent, float posY)
    {
        isShow = true;
        // Stores the target one unit above the given y. For example, posY 4 gives 5.
        targetPosY = posY + GUIDE_POS_GAP;
        this.gameObject.SetActive(true);

        // Re-parenting with a zero local position makes the guide sit on and follow the drop.
        trGuideLine.SetParent(parent.transform);
        trGuideLine.localPosition = Vector3.zero;

        guideBodySize = srGuideBody.size;
        // Each Show resets the sprite height to the shared constant and keeps its width.
        guideBodySize.y = CommonDefine.INGAME_GUIDE_HEIGHT;
        srGuideBody.size = guideBodySize;
    }

    public void Hide()
    {
        isShow = false;
        trGuideLine.SetParent(trDefaultParent);
        this.gameObject.SetActive(false);
    }

    public void SetDefaultParent(Transform trParent)
    {
        trDefaultParent = trParent;
        trGuideLine.SetParent(trDefaultParent);
        trGuideLine.localPosition = Vector3.zero;
    }

    void Awake()
    {
        // This is the guide's own transform, so re-parenting moves the whole guide.
        trGuideLine = this.gameObject.transform;
        trDefaultParent = trGuideLine.parent;
    }

    void Update()
    {
    }
    
}
