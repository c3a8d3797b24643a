/*
 * Shared slide-in and slide-out behavior for popups, tweened with LeanTween on the object's local
 * Y. Show records the type, activates the object and eases it up from the closed position. Close
 * eases it down, then deactivates it and raises OnPopupCloseEvent. StandByHide eases it down but
 * leaves it active and raises OnPopupStandByHide. Subclasses fill in the four abstract steps.
 */
using UnityEngine;

public abstract class PopupBase : MonoBehaviour
{
    public System.Action<PopupBase> OnPopupCloseEvent;
    public System.Action<PopupBase> OnPopupStandByHide;

    const float POPUP_CLOSE_POS_Y = -1280f;
    const float POPUP_OPEN_POS_Y = 0f;
    const float POPUP_MOVE_SPEED = 0.4f;

    PopupType popupType;
    public PopupType Type
    {
        get { return popupType; }
    }

    Vector3 popupPosition;
    Transform trPopupBase;

    abstract protected void OnShow();
    abstract protected void OnShowTweenComplete();
    abstract protected void OnCloseStart();
    abstract protected void OnCloseTweenComplete();

    public void Init()
    {
        gameObject.SetActive(false);
    }

    public void Show(PopupType type)
    {
        this.popupType = type;
        // Activation comes before trPopupBase is read so that Awake, which caches it, has run even
        // for an object that started inactive.
        this.gameObject.SetActive(true);

        popupPosition = trPopupBase.localPosition;
        popupPosition.y = POPUP_CLOSE_POS_Y;
        trPopupBase.localPosition = popupPosition;
        LeanTween.moveLocalY(gameObject, POPUP_OPEN_POS_Y, POPUP_MOVE_SPEED).setEaseOutBack().setOnComplete(OnPopupShowTweenComplete);
        // OnShow runs at once, while the 0.4 second tween is still moving.
        OnShow();
    }

    public void StandByHide()
    {
        LeanTween.moveLocalY(gameObject, POPUP_CLOSE_POS_Y, POPUP_MOVE_SPEED).setEaseOutCubic().setOnComplete(OnPopupStandBy);
    }

    public void Close()
    {
        LeanTween.moveLocalY(gameObject, POPUP_CLOSE_POS_Y, POPUP_MOVE_SPEED).setEaseOutCubic().setOnComplete(OnPopupHideTweenComplete);
        OnCloseStart();
    }

    void OnPopupShowTweenComplete()
    {
        OnShowTweenComplete();
    }

    void OnPopupHideTweenComplete()
    {
        gameObject.SetActive(false);
        OnCloseTweenComplete();

        if (OnPopupCloseEvent != null)
        {
            OnPopupCloseEvent.Invoke(this);
        }
    }

    void OnPopupStandBy()
    {
        // This is invoked without a null check, so a listener must be attached before a standby
        // slide finishes; PopupManager.Init attaches one.
        OnPopupStandByHide.Invoke(this);
    }

    public void OnPopupClose()
    {        
        MWSoundManager.Play(MWSoundManager.mw_stack_lobby_touch);
        Close();
    }
    
    void Awake()
    {
        trPopupBase = this.gameObject.transform;
    }
}
