/*
 * Drives the bird's Animator. Each public method maps to one BirdAnimState and passes it to
 * SetAnimation. The Animator is fetched in Awake, so no call may come before Awake has run.
 */
using UnityEngine;

public class BirdAnimControl : MonoBehaviour
{
    private Animator animatorBird;

    private const string BIRD_ANIM_MOVE_STATE_NAME  = "MoveState";
    private const string BIRD_ANIM_STATE_TRIGGER_NAME   = "StateTrigger";

    public  void    Idle()
    {
        SetAnimation(BirdAnimState.Idle);
    }

    public  void    Drop()
    {
        SetAnimation(BirdAnimState.Drop);
    }

    public  void    Landing()
    {
        SetAnimation(BirdAnimState.Landing);
    }

    public  void    Song()
    {
        SetAnimation(BirdAnimState.Song);
    }

    public  void    Freeze()
    {
        SetAnimation(BirdAnimState.Freeze);
    }

    /// <summary>
    /// The integer is written before the trigger fires, so the transition taken on the trigger sees
    /// the new state value.
    /// </summary>
    private void    SetAnimation(BirdAnimState state)
    {
        animatorBird.SetInteger(BIRD_ANIM_MOVE_STATE_NAME, (int)state);
        animatorBird.SetTrigger(BIRD_ANIM_STATE_TRIGGER_NAME);
    }

    private void    Awake()
    {
        animatorBird = gameObject.GetComponent<Animator>();
    }
}
