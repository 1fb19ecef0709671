using UnityEngine;

/// <summary>
/// Mantis is an enemy that moves along the ground and attempts to swipe the player
/// away from it. It has two attacks, one to the left and one to the right. It does
/// the left attack twice before switching to the right attack.
/// 
/// It is an AI with a mecanim state machine, which takes control from the AIBehaviors
/// script when the player is in attack range.
/// </summary>
public class Mantis : MonoBehaviour
{
    //components used in the routines...
    private AIBehaviors m_behaviors;
    /// <summary>
    /// Its TurningAround flag keeps the attack from taking over mid-turn.
    /// </summary>
    private BugMotor m_motor;

    private Animator m_animator;

    /// <summary>
    /// Number of left attacks in the current cycle; at 2 the right attack is requested.
    /// </summary>
    private int m_leftAttackCounts = 0;
    private bool m_leftAttackStarted = false;
    private bool m_rightAttackStarted = false;

    static int ANIMATION_LEFT_ATTACK = Animator.StringToHash("Base Layer.Attack Left");
    static int ANIMATION_RIGHT_ATTACK = Animator.StringToHash("Base Layer.Attack Right");

    private bool m_attackStarted = false;


    /// <summary>
    /// AIBehaviors, Animator and BugMotor must all be on this GameObject.
    /// </summary>
    void Start()
    {
        m_behaviors = GetComponent<AIBehaviors>();
        m_animator = GetComponent<Animator>();
        m_motor = GetComponent<BugMotor>();
    }

    void Update()
    {
        // if the player is in the attack range and we are not trying to turn around,
        // take control of the animation state machine 
        if (m_behaviors.PlayerInAttackRange && !m_motor.TurningAround)
        {
            // Turning off the handler puts AIBehaviors in the External state, checked next.
            m_behaviors.StateHandlerEnabled = false;
        }
        
        // The rest runs only while this script owns the animator.
        if(m_behaviors.CurrentState != AIBehaviors.State.External)
        {
            return;
        }

        // if we have not yet started the attack, do a "one-shot" trigger to begin
        // the state machine...
        if (!m_attackStarted)
        {
            m_attackStarted = true;
            // Set only once per attack cycle; m_attackStarted is reset after the right attack
            // ends.
            m_animator.SetBool("Left Attack", true);
        }

        // turn off walking while we are in the external state, because
        // the walk animation is transitional between attacks (left and right).
        m_animator.SetBool("Walking", false);

        AnimatorStateInfo stateInfo = m_animator.GetCurrentAnimatorStateInfo(0);

        int stateHash = stateInfo.nameHash;

        bool inLeftAttack = stateHash == ANIMATION_LEFT_ATTACK;
        bool inRightAttack = stateHash == ANIMATION_RIGHT_ATTACK;

        // detect left attack...
        if (inLeftAttack)
        {
            // we have entered the left attack...
            if (!m_leftAttackStarted)
            {
                // because the state machine is built to be a loop, we need to disable the left
                // attack now that we are in it.
                m_animator.SetBool("Left Attack", false);

                // bump the number of times were in left attack.
                m_leftAttackCounts++;

                // only change to right attack mode if we have been in the left attack
                // a couple of times, otherwise play a "one more time" again...
                if (m_leftAttackCounts >= 2)
                {
                    // At a count of 2 the right attack is requested, so after the second left attack
                    // the animator moves on to it.
                    m_animator.SetBool("Right Attack", true);
                }

                // play the attack sound on entering the left attack...
                GameManager.Instance.AudioManager.Play("Mantis", "Attack", transform.position, null);
            }

            // Entry is handled once; later frames in the same state skip the block above.
            m_leftAttackStarted = true;
        }
        else if (m_leftAttackStarted)
        {
            // if we are leaving the left attack state, one of two things has
            // happened: we did not go to the right attack state, or we did.

            // in the first case we cause the left attack animation to trip again,
            // which makes a loop.
            if (m_leftAttackCounts < 2)
            {
                // Retriggers the left attack on leaving it. Sequence: left (count 1), left again
                // (count 2), then right.
                m_animator.SetBool("Left Attack", true);
            }
            else
            {
                // we are going to the right attack, so reset our left count.
                m_leftAttackCounts = 0;
            }

            // leave the left attack state, because we can re-enter it after it loops
            // and possibly switches to right attack...
            m_leftAttackStarted = false;
        }

        // detect right attack - should only happen once...
        if (inRightAttack)
        {
            // The sound plays only on the first frame the right attack state is seen.
            if (!m_rightAttackStarted)
            {
                // play the sound on frame "0" of the right attack, since it can only
                // happen once and will not loop...
                GameManager.Instance.AudioManager.Play("Mantis", "Attack", transform.position, null);
            }
            
            m_rightAttackStarted = true;
            
            // always disable the right attack animation trigger when playing
            // it, just as we do with the left, because the animations are non-looping...
            m_animator.SetBool("Right Attack", false);
        }
        else if (m_rightAttackStarted)
        {
            // no longer on the right attack state, we need to put this bug
            // back into the walk sequence ...
            m_rightAttackStarted = false;
            // Clearing this lets the next time in range start with a fresh left attack.
            m_attackStarted = false;

            m_behaviors.StateHandlerEnabled = true;
            // Control goes back to AIBehaviors in Wait, so the mantis pauses before walking again.
            m_behaviors.CurrentState = AIBehaviors.State.Wait;
        }

        // Damage detectors are also useful in attack actions, because they check
        // overlaps and ray traces along things that can be a target, such as tags
        // and other conditions like if they have certain scripts/components.

        // the array of damage detectors were added with the AIBehaviors script in
        // the editor.
        m_behaviors.DetectDealDamage();
    }

    /// <summary>
    /// When dead, get rid of any colliders so we don't hit the player.
    /// </summary>
    /// <param name="damageInfo">Information about where the bug is dying from, and what
    /// type of damage it occured.</param>

    void OnDead(DamageInfo damageInfo)
    {
        // Includes colliders on child objects, so the whole body stops colliding.
        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();

        foreach (Collider collider in colliders)
        {
            collider.enabled = false;
        }
    }
}
