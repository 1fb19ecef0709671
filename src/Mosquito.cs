using UnityEngine;

/// <summary>
/// Mosquito is a flying enemy that hovers back and forth until it sees the player. When the player
/// enters its attack range, it will lock onto the player and attack.
/// 
/// If the player has more than one health left, the attack deals damage and the mosquito
/// hovers back.
/// 
/// If the player is one hit from death, the mosquito kills the player instantly.
/// </summary>
public class Mosquito : FlyingMotor
{
    /// <summary>
    /// True while the attack animation plays; it keeps the sound and the Attack request to once per
    /// attack.
    /// </summary>
    private bool m_attackAnimStarted = false;
    private bool m_attackStartPositionStored = false;

    private AudioManager.AudioSourceElementMap m_buzzingAudio;

    /// <summary>
    /// Target position during the attack...
    /// 
    /// Why: Since we are using the root transform position animation to drive
    /// the mosquito during its attack, we cannot use the old method of just
    /// going to the player
    /// </summary>
    private Vector3 m_targetPosition = Vector3.zero;
    /// <summary>
    /// Position where the "Hit Target" curve went above zero; start of the lerp toward
    /// m_targetPosition.
    /// </summary>
    private Vector3 m_attackStartPosition = Vector3.zero;

    /// <summary>
    /// Animator uses a hash system for referencing animation names, states, etc.
    /// This is a cheap way to do comparisons instead of strings...
    /// </summary>
    private static int ANIMATOR_STATE_KILL = Animator.StringToHash("Base Layer.Kill");

    protected override void OnEnable()
    {
        base.OnEnable();

        // The buzzing loop follows the transform; the handle is kept so OnDisable can stop that
        // exact source.
        m_buzzingAudio = GameManager.Instance.AudioManager.Play("Mosquito", "Flying", Vector3.zero, transform);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        GameManager.Instance.AudioManager.Stop(m_buzzingAudio);
    }

    //Flying motors use internal states to tell if it is appropriate to have a certian behavior,
    //such as an attack ("Run attack state") or a kill attack
    //("Run other state").
    

    protected override void RunAttackState(AnimatorStateInfo currentAnimationState, float distanceToPlayer)
    {
        int stateHash = currentAnimationState.nameHash;

        // ANIMATOR_STATE_ATTACK is inherited from FlyingMotor.
        bool inAttackAnimation = stateHash == ANIMATOR_STATE_ATTACK;

        if (!m_attackAnimStarted)
        {
            // The attack is requested every frame until the attack animation is seen.
            m_animator.SetBool("Attack", true);
        }

        if (inAttackAnimation)
        {
            if (!m_attackAnimStarted)
            {
                GameManager.Instance.AudioManager.Play("Mosquito", "Attack", Vector3.zero, transform);
            }

            m_attackAnimStarted = true;

            GameObject player = GameManager.Instance.PlayerObject;
            // The target follows the player every frame of the attack, raised by
            // m_targetOffsetHeight.
            m_targetPosition = player.transform.position + Vector3.up * m_targetOffsetHeight;

            m_animator.SetBool("Attack", false);

            // A hit needs no earlier hit this attack and the player within m_attackDistance on
            // this frame.
            if (!m_attackOccurred && distanceToPlayer <= m_attackDistance)
            {
                // kill instantly if one hit from death, otherwise damage player
                bool instantKill = player.GetComponent<Health>().HealthValue == 1;

                // Set before sending messages so the hit can't be counted twice while still in the
                // attack state.
                m_attackOccurred = true;

                // not resetting to previous state, because we might hit before
                // the player can shrink back into their bug form...
                m_animator.SetBool("Kill", instantKill);

                if (instantKill)
                {
                    player.SendMessage("Kill", DamageInfo.DamageType.Mosquito);
                    // Other state waits in RunOtherState until the kill animation finishes before
                    // hovering again.
                    m_state = AIState.Other;
                }
                else
                {
                    // hover back to default position due to hit...
                    m_state = AIState.Hover;

                    // inflict damage on the player...
                    player.SendMessage("TakeDamage", new DamageInfo() { attackingObject = gameObject, damageAmount= 1, damageType = DamageInfo.DamageType.Bug });
                }
            }
            else
            {
                // missed shot, hover back to default position...
                m_direction = DirectionUtil.DetectDirection(gameObject);
                // This branch also runs on later frames of an attack that already hit, sending the
                // mosquito back to hover.
                m_state = AIState.Hover;
                m_attackOccurred = false;
            }
            
            // randomize the delay before the next attack...
            m_attackTimer = Random.Range(0.5f, 1.0f);
        }
        else if (m_attackAnimStarted)
        {
            m_attackAnimStarted = false;
        }
    }

    /// <summary>
    /// Runs after an instant kill; once neither attack nor kill animation plays, clear both flags
    /// and hover.
    /// </summary>
    protected override void RunOtherState(AnimatorStateInfo currentAnimationState, float distanceToPlayer)
    {
        bool inAttackAnimation = currentAnimationState.nameHash == ANIMATOR_STATE_ATTACK;
        bool inKillAnimation = currentAnimationState.nameHash == ANIMATOR_STATE_KILL;

        if (!inAttackAnimation && !inKillAnimation)
        {
            m_direction = DirectionUtil.DetectDirection(gameObject);
            
            m_animator.SetBool("Kill", false);
            m_animator.SetBool("Attack", false);
            m_state = AIState.Hover;
        }
    }

    /// <summary>
    /// Uses the "Hit Target" animation curve to move the Mosquito during its
    /// attack, avoiding the need of hardcoding waypoints into the script.
    /// 
    /// Because the target position changes based on new player positions,
    /// we need to provide the LERP with the starting point and the ending point.
    /// </summary>
    protected override void OnAnimatorMove()
    {
        int stateHash = m_animator.GetCurrentAnimatorStateInfo(0).nameHash;

        // Both the attack and the kill states are driven by the curve instead of root motion.
        bool curveDriven = stateHash == ANIMATOR_STATE_KILL || stateHash == ANIMATOR_STATE_ATTACK;

        if (curveDriven)
        {
            Vector3 newPosition = transform.position; 
            float hitTarget = m_animator.GetFloat("Hit Target");
            
            // The curve runs 0 to 1: at 0.5 the mosquito is halfway from the start to the current
            // target.
            if (hitTarget > 0.0f)
            {
                if (!m_attackStartPositionStored)
                {
                    // The start is latched on the first frame the curve goes positive and stays
                    // put, so only the end point moves with the player.
                    m_attackStartPosition = transform.position;
                    m_attackStartPositionStored = true;
                }

                // we are in the state where the attack is happening and where we
                // are going (target)...
                newPosition = Vector3.Lerp(m_attackStartPosition, m_targetPosition, hitTarget);
            }
            else
            {
                // Reset when the curve is back at zero, so the next swoop latches a new start.
                m_attackStartPositionStored = false;
            }

            // always stays in xy-2d...
            newPosition.z = 0.0f;

            // Z is forced to 0 so the curve can't push the mosquito out of the 2D plane.
            rigidbody.MovePosition(newPosition);
        }
        else
        {
            m_attackStartPositionStored = false;

            base.OnAnimatorMove();
        }
    }

    protected override void OnDead(DamageInfo damageInfo)
    {
        if (DamageInfo.DamageIsZapper(damageInfo.damageType))
        {
            // don't explode when killed through fly zapper...
        }

        // The base handles death in all cases; the zapper check above does nothing extra.
        base.OnDead(damageInfo);
    }
}
