/*
 * Shows or hides a hand object, activating it and firing its animator's state trigger on every
 * Show.
 */
using UnityEngine;

public class FinaleHand : MonoBehaviour
{
    const string HAND_MOVE_STATE_KEY_NAME = "MoveState";
    const string HAND_STATE_TRIGGER_KEY_NAME = "StateTrigger";

    [SerializeField] Animator animatorHand;

    public void Show() {
        MWLog.Log("FinaleHand show");
        this.gameObject.SetActive(true);
        animatorHand.SetTrigger(HAND_STATE_TRIGGER_KEY_NAME);
    }

    public void Hide() {
        MWLog.Log("FinaleHand hide");
        this.gameObject.SetActive(false);
    }

    void Start()
    {

    }

}
