using UnityEngine;

/// <summary>
/// Leech is an enemy that has no AI, but only reacts to the movements of the
/// player. If the player is above it or next to it, the leech will strike and
/// deal damage.
/// 
/// Leech was done mostly with Mecanim's state machines, but the script still
/// handles certain things like a sound effect when it attacks.
/// </summary>
public class Leech : MonoBehaviour
{
    /// <summary>
    /// Hashes for the attack states of the animator.
    /// </summary>
    static int ANIMATION_STRIKE_ABOVE = Animator.StringToHash("Base Layer.Strike_Above");
    /// <summary>
    /// Both strike states count as attacking for damage and for the crawl sound.
    /// </summary>
    static int ANIMATION_STRIKE = Animator.StringToHash("Base Layer.Strike");


    /// <summary>
    /// Half-width of the horizontal window under the leech in which the player triggers a drop.
    /// </summary>
    public float m_fallRange;

    /// <summary>
    /// Starts true: the leech drops once, the first time the player is under it within the fall range.
    /// </summary>
    private bool m_canFall = true;
    private bool m_dead = false;
    private bool m_playerOnBack = false;
    /// <summary>
    /// Keeps damage to one hit per strike; cleared when a strike state is left.
    /// </summary>
    private bool m_dealtDamageToPlayer = false;
    private bool m_playerInAttack = false;
    private GameObject m_player;

    /// <summary>
    /// Leech: Sound Effects
    /// </summary>
    private AudioManager.AudioSourceElementMap m_attackAudio;
    private AudioManager.AudioSourceElementMap m_crawlAudio;

    private Animator m_animator;
    
    void Start()
    {
        m_animator = GetComponent<Animator>();
    }

    void Update()
    {
        if(m_dead)
        {
            return;
        }

        // Read every frame; the player object must exist while the leech is alive.
        GameObject player = GameManager.Instance.PlayerObject;
        Vector3 playerPosition = player.transform.position;
        Vector3 position = transform.position;

        // leech is falling - handled outside the state machine...
        if (m_canFall && playerPosition.y < position.y - 1.0f && playerPosition.x > position.x - m_fallRange && playerPosition.x < position.x + m_fallRange)
        {
            // Flipping about x turns the hanging leech right way up, so it lets go and drops.
            transform.Rotate(180.0f, 0.0f, 0.0f);
            // The drop is one-shot; m_canFall is cleared before the animator is told.
            m_canFall = false;
            m_animator.SetBool("Drop", true);
        }

        AnimatorStateInfo currentAnimationState = m_animator.GetCurrentAnimatorStateInfo(0);

        bool isAttacking = currentAnimationState.nameHash == ANIMATION_STRIKE_ABOVE
                        || currentAnimationState.nameHash == ANIMATION_STRIKE;

        bool doAttack = m_playerOnBack || m_playerInAttack;

        // Damage can land only once per strike, and only while the player is still on its back or
        // inside the attack sensor.
        if (isAttacking && doAttack && !m_dealtDamageToPlayer)
        {
            // attack parameter tells us what state the leech attack in...
            bool dealDamage = m_animator.GetFloat("Attack Hit") != 0.0f;

            // The animation curve "Attack Hit" is non-zero only during the hit frames of the
            // strike.
            if (dealDamage)
            {
                // deal damage to the player, with a damage type depending on
                // where the player was attacked from...
                DamageInfo.DamageType leechDamagType = m_playerInAttack ? DamageInfo.DamageType.Leech_Attack : DamageInfo.DamageType.Leech_Above;
                // m_player is set by the landing or sensor callbacks; if a strike ran without
                // either it would be null.
                m_player.SendMessage("TakeDamage", new DamageInfo() { attackingObject = this.gameObject, damageType = leechDamagType, damageAmount = 1 });

                m_dealtDamageToPlayer = true;
            }
        }

        // only play as often as the Leech is walking...
        if (!isAttacking)
        {
            // Runs every frame it isn't attacking; the ref handle keeps it from stacking.
            GameManager.Instance.AudioManager.Play("Leech", "Crawl", Vector3.zero, transform, ref m_crawlAudio);
        }
    }

    void OnDead(DamageInfo damageInfo)
    {
        m_dead = true;

        // On zapper deaths the colliders are turned off so the body no longer touches the player.
        if (DamageInfo.DamageIsZapper(damageInfo.damageType))
        {
            // disable the colliders on zapper kills...
            Collider[] colliders = GetComponentsInChildren<Collider>();

            foreach (Collider collider in colliders)
            {
                collider.enabled = false;
            }
        }
    }

    /// <summary>
    /// Called when something has landed on the leech.
    /// </summary>
    /// <param name="landedParams"></param>
    void ObjectHasLanded(LandedParams landedParams)
    {
        // leech only responds to the player...
        if (landedParams.gameObject.tag != "Player")
        {
            return;
        }

        m_player = landedParams.gameObject;

        // A landing player triggers the strike-from-above animation at once.
        m_animator.SetBool("Attack Above", true);

        m_playerOnBack = true;
    }

    void ObjectHasLeft(GameObject obj)
    {
        // leech only responds to the player...
        if (obj.tag != "Player")
        {
            return;
        }

        m_playerOnBack = false;
    }

    void OnLanded()
    {
        // Clears the drop flag once on the ground so the drop animation won't replay.
        m_animator.SetBool("Drop", false);
    }

    /// <summary>
    /// Animation event - when the animator begins a transition to a new state.
    /// 
    /// Leech does damage at two different moments:
    /// 1) When it attacks the player above it.
    /// 2) When it attacks the player next to it.
    /// 
    /// When the leech leaves an attack state while the player is still in range,
    /// the attack is triggered again.
    /// </summary>
    /// <param name="eventInfo">AnimationEventInfo object that contains the state information for the state
    /// we are now in and the state we go to.</param>
    void OnBeginAnimationTransition(AnimationEventInfo eventInfo)
    {
        // Entering a strike clears both request flags so the animator won't queue another strike
        // right after this one.
        if (eventInfo.NextStateInfo.nameHash == ANIMATION_STRIKE_ABOVE
                || eventInfo.NextStateInfo.nameHash == ANIMATION_STRIKE)
        {
            // animation is starting, turn off the state detectors which will juggle between each other
            m_animator.SetBool("Attack Above", false);
            m_animator.SetBool("Attack", false);
        }
        else if (eventInfo.CurrentStateInfo.nameHash == ANIMATION_STRIKE_ABOVE
                || eventInfo.CurrentStateInfo.nameHash == ANIMATION_STRIKE)
        {
            // we are leaving an attack state, we can reset things back to non-attack...
            m_dealtDamageToPlayer = false;

            // if the player is to the left or right of leech, trip the attack for the leech
            // this makes the leech animation loop back and forth when the player stands next to them...
            if (m_playerInAttack)
            {
                // Side attack wins over the above attack when the player is in both places.
                m_animator.SetBool("Attack", true);
            }
            else if (m_playerOnBack)
            {
                m_animator.SetBool("Attack Above", true);
            }
        }
    }

    /// <summary>
    /// Object entered the enemy attack detection area.
    /// </summary>
    /// <param name="sensor">Detection sensor attached to a sensor, keeps track of various things
    /// about detections, such as name, the LastDetectedObject, and state info.</param>
    void ObjectDetected(ObjectSensor sensor)
    {
        if (sensor.sensorName == "Attack")
        {
            // Entering the sensor requests a strike and records the player for the damage message.
            m_animator.SetBool("Attack", true);
            m_playerInAttack = true;
            m_player = sensor.LastDetectedObject;
            // Played at a fixed position with no parent transform, unlike the crawl sound.
            GameManager.Instance.AudioManager.Play("Leech", "Attack", transform.position, null, ref m_attackAudio);
        }
    }

    /// <summary>
    /// Object has left the enemy attack detection area. It is guarunteed to have
    /// entered the area first.
    /// </summary>
    /// <param name="sensor">Detection sensor attached to a sensor, keeps track of various things
    /// about detections, such as name, the LastDetectedObject, and state info.</param>
    void ObjectUndetected(ObjectSensor sensor)
    {
        if (sensor.sensorName == "Attack")
        {
            m_playerInAttack = false;
        }
    }

    /// <summary>
    /// Visually shows the player detection range.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        // draw ray for player

        Vector3 offset = new Vector3(m_fallRange, 0.0f, 0.0f);
        // Gizmo rays mark the left and right edges of the fall window, 2 * m_fallRange wide.
        Vector3 leftEdge = transform.position - offset;
        Vector3 rightEdge = transform.position + offset;

        Gizmos.DrawRay(leftEdge, Vector3.down * 50.0f);

        Gizmos.DrawRay(rightEdge, Vector3.down * 50.0f);
    }
}
