/*
 * Controls a drone on top of the FlyingMotor state machine. In the attack state it fires at the
 * player for about a second, then switches to Hover. A zapper hit stuns it in the Other state for
 * m_stunTime seconds; during the stun, swatter damage also gets through. When Update's countdown
 * ends it returns to Chase. OnStart caches the FireBullet, Health and ElectrocutionEffect
 * components that these steps use.
 */
using UnityEngine;

/// <summary>
/// Drone that shoots bullets at the player.
/// </summary>
public class SlurpDroneBall : FlyingMotor
{
    public float m_zapRadius;
    public float m_zapExitRadius;
    public float m_stunTime = 3.0f;

    private FireBullet m_fireBullet;
    private CountdownTimer m_chaseTimer = new CountdownTimer();
    /// <summary>
    /// Seconds of stun left; set by a zapper hit and counted down in Update.
    /// </summary>
    private float m_timer;

    Health m_health;
    AudioManager.AudioSourceElementMap m_audioSourceInfo;

    ElectrocutionEffect m_electroEffect;

    protected override void OnStart()
    {
        m_fireBullet = GetComponent<FireBullet>();
        m_fireBullet.FiringEnabled = false;
        m_timer = 0.0f;
        m_health = GetComponent<Health>();
        m_electroEffect = GetComponent<ElectrocutionEffect>();
    }

    protected override void Update()
    {
        if (IsStunned())
        {
            m_timer -= Time.deltaTime;

            // When the stun ends, the zap effect and damage animation stop, firing stays off and
            // the drone chases again.
            if (m_timer <= 0.0f)
            {
                m_electroEffect.OnEndZap();
                m_animator.SetBool("Take Damage", false);
                m_fireBullet.FiringEnabled = false;
                m_state = AIState.Chase;
            }
        }
        base.Update();
    }

    protected override void RunAttackState(AnimatorStateInfo currentAnimationState, float distanceToPlayer)
    {
        GameObject playerObject = GameManager.Instance.PlayerObject;
        if (playerObject != null)
        {
            m_fireBullet.FiringEnabled = true;
            m_fireBullet.SetTarget(playerObject.transform);
            // Restarted at one second each time it has expired. Run returns true only on the frame
            // it reaches zero, so the drone fires for about one second before it hovers.
            if (m_chaseTimer.IsExpired())
            {
                m_chaseTimer.Init(1f);
            }
            if (m_chaseTimer.Run())
            {
                m_state = AIState.Hover;
                m_fireBullet.FiringEnabled = false;
            }
        }
    }

    /// <summary>
    /// Does nothing here, because Update counts down the stun.
    /// </summary>
    protected override void RunOtherState(AnimatorStateInfo currentAnimationState, float distanceToPlayer)
    {
        
    }

    /// <summary>
    /// About to take damage: Called by Health.cs before applying damage
    /// </summary>
    /// <param name="damageInfo">damageInfo.allowDamage can be set = false to prevent damage</param>
    private void OnAboutToTakeDamage(DamageInfo damageInfo)
    {
        bool stunned = (m_state == AIState.Other);
        bool isZapper = DamageInfo.DamageIsZapper(damageInfo.damageType);
        // Damage gets through for any zapper hit, or for a swatter hit while the drone is stunned.
        // A swatter hit while chasing is blocked.
        damageInfo.allowDamage = ((stunned && DamageInfo.DamageIsSwatter(damageInfo.damageType)) || isZapper);

        if (isZapper)
        {
            m_electroEffect.OnBeginZap();
            m_fireBullet.FiringEnabled = false;
            m_state = AIState.Other;
            // Each zapper hit restarts the full stun time, even during a stun.
            m_timer = m_stunTime;
            m_animator.SetBool("Walking", false);
            m_health.m_invincible = false;
        }
    }

}
