/*
 * Switches a pooled effect's Animator between looping (state 0) and a single play (state 1).
 */
using UnityEngine;

public class InfiniteParticleEffect : MonoBehaviour
{
    private Animator animatorEffect;

    public  void    Loop()
    {
        SetState(0);
    }

    public  void    Once()
    {
        SetState(1);
    }

    /// <summary>
    /// The integer is set before the trigger fires.
    /// </summary>
    private void    SetState(int state)
    {
        animatorEffect.SetInteger("Movestate", state);
        animatorEffect.SetTrigger("StateTrigger");
    }

    private void    Awake()
    {
        animatorEffect = gameObject.GetComponent<Animator>();
    }
}
