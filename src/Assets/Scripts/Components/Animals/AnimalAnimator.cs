/*
 * Holds an animal's wanted animation state, which the Set methods change. The Animator sees it
 * only when UpdateAnimator is called: one state bool is on, Run follows inDanger and Fly follows
 * isFly. The Animator is fetched on first use and cached.
 */
using UnityEngine;

public class AnimalAnimator : MonoBehaviour
{
    // Animator bools, one per state, in the order of AnimState
    private static readonly string[] STATE_PARAMS = { "Idle", "Walk", "Eat", "Sleep", "FindTarget", "Attack", "Die" };

    /// <summary>
    /// Drives the Animator's Run bool.
    /// </summary>
    public bool inDanger;

    public AnimalAnimator.AnimState animState;

    private bool isFly;

    private Animator _anim;

    private Animator anim
    {
        get
        {
            if (this._anim == null)
            {
                this._anim = base.GetComponent<Animator>();
            }
            return this._anim;
        }
    }

    public void SetIdle()
    {
        this.animState = AnimalAnimator.AnimState.IDLE;
    }

    public void SetWalk()
    {
        this.animState = AnimalAnimator.AnimState.WALK;
    }

    public void SetEat()
    {
        this.animState = AnimalAnimator.AnimState.EAT;
    }

    public void SetSleep()
    {
        this.animState = AnimalAnimator.AnimState.SLEEP;
    }

    public void SetFindTarget()
    {
        this.animState = AnimalAnimator.AnimState.FIND_TARGET;
    }

    public void SetAttack()
    {
        this.animState = AnimalAnimator.AnimState.ATTACK;
    }

    public void SetDie()
    {
        this.animState = AnimalAnimator.AnimState.DIE;
    }

    public void SetFly(bool isFly)
    {
        this.isFly = isFly;
    }

    // the state's clips call FadeEnd, OnAttackStart, OnAttack and PlayWingSND on the controller
    public void UpdateAnimator()
    {
        if (this.anim == null)
        {
            return;
        }
        for (int i = 0; i < STATE_PARAMS.Length; i++)
        {
            // The other bools are cleared first, so one state bool stays true; for example, ATTACK
            // (5) sets Attack and clears the other six.
            if (i != (int)this.animState)
            {
                this.anim.SetBool(STATE_PARAMS[i], false);
            }
        }
        this.anim.SetBool(STATE_PARAMS[(int)this.animState], true);
        this.anim.SetBool("Run", this.inDanger);
        this.anim.SetBool("Fly", this.isFly);
    }

    // length of the clip being played (the attack's, when called from OnAttackStart)
    public float GetClipLenght()
    {
        if (this.anim == null)
        {
            return 1f;
        }
        // Reads layer 0's next clip, the target of a running transition. With no such clip, or no
        // Animator, it falls back to 1 second.
        AnimatorClipInfo[] clipInfo = this.anim.GetNextAnimatorClipInfo(0);
        return (clipInfo.Length > 0 && clipInfo[0].clip != null) ? clipInfo[0].clip.length : 1f;
    }

    /// <summary>
    /// Values index STATE_PARAMS, so their order and count must match it.
    /// </summary>
    public enum AnimState
    {
        IDLE,
        WALK,
        EAT,
        SLEEP,
        FIND_TARGET,
        ATTACK,
        DIE
    }
}
