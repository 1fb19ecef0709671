using UnityEngine;

/// <summary>
/// An instant-kill enemy that slowly wanders back and forth along a ground,
/// until spotting the player. It will then charge forward and bump into the player;
/// if you are hit in the front you will be instantly killed.
/// 
/// The ladybug will not kill the player if the player is invincible.
/// 
/// Behaviors:
/// BugMotor - All bugs use this to move, detect walls, and detect terrain
/// IdleWanderState - Controls the state for the ladybug when it is moving back and forth and
/// looking for a target
/// DetectPlayer - Used as the charge detector that determines if the player is in the charge area
/// </summary>
public class LadyBug : MonoBehaviour
{
    /// <remarks>
    /// LadyBug is controlled with a state machine. It has two main states: walking back
    /// and forth and charging at the player. After the charge it waits until the idle
    /// animation plays and reverts back to the wandering state.
    /// </remarks>

    /// <summary>
    /// The various states that the ladybug can be in.
    /// </summary>
    private enum State
    {
        /// <summary>
        /// When the ladybug is wandering back and forth looking for the player.
        /// </summary>
        IdleWander,

        /// <summary>
        /// When the ladybug is charging, until it returns to the Idle animation.
        /// </summary>
        Charge
    }

    /// <summary>
    /// Values written to the animator's "Charge Finisher" float to pick which end-of-charge
    /// animation plays. NORMAL is set when a charge begins, WALL on any frontal player contact, and
    /// EAT_ZAK only once the kill goes through.
    /// </summary>
    private const float CHARGE_END_NORMAL = 0f;
    private const float CHARGE_END_WALL = 1f;
    private const float CHARGE_END_EAT_ZAK = 2f;

    /// <summary>
    /// A DetectPlayer script that is assigned on the prefab. It will determine
    /// if the player is in the charge area of the ladybug, and then tell the ladybug
    /// to begin charging.
    /// </summary>
    public DetectPlayer m_chargeDetector = null;
    
    /// <summary>
    /// When the player is hit by a ladybug, it will move the player to this point.
    /// </summary>
    public Transform m_grabPoint = null;
    
    /// <summary>
    /// A reference to the behavior that controls the "Idle Wander" state.
    /// </summary>
    private IdleWanderState m_idleWanderState = null;

    /// <summary>
    /// A reference to the BugMotor script, which is included on all bugs. This provides
    /// detectors for walls and terrain.
    /// </summary>
    private BugMotor m_motor = null;

    /// <summary>
    /// The Mecanim animator that controls the ladybug's animations.
    /// </summary>
    private Animator m_animator = null;

    /// <summary>
    /// The state information of the ladybug's current animation.
    /// 
    /// Note: AnimatorStateInfo is a value type. Unlike most objects
    /// in Unity, which are "reference types", this is a struct.
    /// </summary>
    private AnimatorStateInfo m_currentAnimationState;

    /// <summary>
    /// Animator allows you to create an "interpolation" between two distinct animations.
    /// When there is a transition happening, the animator will tell you the "next"
    /// animation being interpolated towards while the "current animation" is the previous.
    /// 
    /// You can use these to detect state changes. Checking for both the current and next
    /// animation state will allow you to see a state as soon as it is entered.
    /// </summary>
    private AnimatorStateInfo m_nextAnimationState;

    /// <summary>
    /// Set to true when dead.
    /// </summary>
    private bool m_dead = false;

    /// <summary>
    /// State machines tend to be "frame-tied", behaviors that just look at the current
    /// state of things without any concept for history. To add that, we use a flag.
    /// We first look for the charge state, either current or next.
    /// 
    /// Once we see that state we disable CHARGE and set this flag. (We need
    /// this frame window so the animator can see the charge animation was disabled and
    /// complete it's transition back to IDLE).
    /// 
    /// Once the idle state is seen we finally go back to wandering and clear the flag,
    /// which is a cheap way of tracking a change in state.
    /// </summary>
    private bool m_waitForIdle = false;

    /// <summary>
    /// A reference to the player object, if the ladybug has bumped into
    /// it.
    /// </summary>
    private GameObject m_playerGrabbed;

    /// <summary>
    /// Works in parallel with "enteredChargeFinisher" to lock the player
    /// in place during the charge finisher.
    /// </summary>
    private bool m_killingPlayer = false;

    /// <summary>
    /// Works in parallel with "killingPlayer" to lock the player
    /// in place during the charge finisher.
    /// </summary>
    private bool m_enteredChargeFinisher = false;

    /// <summary>
    /// Reference to the electrifiable component, which is used to tell when
    /// this bug is stunned by an electric attack.
    /// </summary>
    private ElectrocutionEffect m_myElecEffect;
    /// <summary>
    /// Audio handles passed by ref to AudioManager.Play, so each sound keeps its own source across
    /// calls.
    /// </summary>
    private AudioManager.AudioSourceElementMap m_killAudio;
    private AudioManager.AudioSourceElementMap m_chargeAudio;
    private AudioManager.AudioSourceElementMap m_hitWallAudio;

    /// <summary>
    /// The state that the ladybug is currently in.
    /// </summary>
    private State m_state = State.IdleWander;

    /// <summary>
    /// Animator uses hashes to reference animations, states, and
    /// animation variables. Generating these constants once
    /// is a quick optimization to get fast comparisons
    /// while still making them readable.
    /// </summary>
    private static int ANIMATION_STATE_IDLE = Animator.StringToHash("Base Layer.Idle");
    /// <summary>
    /// Compared against nameHash, so these strings must match the full layer-qualified state paths
    /// in the animator controller.
    /// </summary>
    private static int ANIMATION_STATE_CHARGE = Animator.StringToHash("Base Layer.Charge");
    private static int ANIMATION_STATE_CHARGE_FINISHER = Animator.StringToHash("Base Layer.Charge End");

    /// <summary>
    /// GetComponent lookups happen once here; Update relies on all four components being on the
    /// same GameObject.
    /// </summary>
    void Start()
    {
        m_motor = GetComponent<BugMotor>();
        m_idleWanderState = GetComponent<IdleWanderState>();
        m_animator = GetComponent<Animator>();
        m_myElecEffect = GetComponent<ElectrocutionEffect>();
    }

    /// <summary>
    /// Reads the electrocution component directly, so ElectrocutionEffect is required on the
    /// prefab.
    /// </summary>
    private bool IsStunned
    {
        get
        {
            return m_myElecEffect.IsBeingZapped();
        }
    }

    void Update()
    {

        // While dead or stunned the animation snapshots are not refreshed, so the collision
        // handlers keep seeing the last stored state.
        if(m_dead || IsStunned) return;

        // get an updated copy of the state's animation info...
        m_currentAnimationState = m_animator.GetCurrentAnimatorStateInfo(0);

        // Sampling the next state as well lets the charge be seen on the first frame of the
        // transition into it, not only after the blend finishes.
        m_nextAnimationState = m_animator.GetNextAnimatorStateInfo(0);

        // run detectors
        m_motor.RunDetectors();


        switch (m_state)
        {
            case State.IdleWander:

                // The wander behaviour runs before the detector check, so the charge can start on
                // the same frame the player is seen.
                m_idleWanderState.RunState();

                // check if the player is in the charge area...
                if (m_chargeDetector.PlayerInArea)
                {
                    // start charge attack, using the detected player object...
                    BeginCharge(m_chargeDetector.PlayerObject);
                }

                break;

            case State.Charge:

                // the only way we can get out of charge is when we see the "idle" state
                // after being in or in transit to the charge state...
                if (m_currentAnimationState.nameHash == ANIMATION_STATE_CHARGE
                    || m_nextAnimationState.nameHash == ANIMATION_STATE_CHARGE)
                {
                    // we have to meet this condition before we even look for the
                    // "idle" animation - we need the full frame window to see the 
                    // "enable" state was removed...
                    m_animator.SetBool("Charge", false);


                    // begin our "wait for idle"...
                    m_waitForIdle = true;
                }

                // now the actual IDLE wait...
                if (m_waitForIdle && m_currentAnimationState.nameHash == ANIMATION_STATE_IDLE)
                {
                    // Return to wandering only after idle follows a seen charge; checking idle
                    // alone would end the charge on the frame it starts, while the animator is
                    // still idle.
                    m_state = State.IdleWander;
                    m_waitForIdle = false;
                }

                // the ladybug bump collision runs in its own handler

                break;
        }

        // the following are outside of the switch statement because they
        // can both fire during the same frame...

        if (m_killingPlayer && m_currentAnimationState.nameHash == ANIMATION_STATE_CHARGE_FINISHER)
        {
            // lock the player in place...
            LockPlayerPosition();

            // so we have entered into the charge finisher
            // once we leave this state we can remove the player
            // from the body of the ladybug...
            m_enteredChargeFinisher = true;
        }
        else if (m_enteredChargeFinisher)
        {
            // we have played the charge finisher, and are now out of it,
            // allow the bug to be controlled again...
            m_killingPlayer = false;
            // Clearing both flags releases the finisher lock, but the player stays parented to the
            // grab point.
            m_enteredChargeFinisher = false;
        }
    }
    
    /// <summary>
    /// Processes collisions while the ladybug touches something.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        // Enter and Stay both route here, so a player already touching the bug when the charge
        // animation begins is still caught.
        ProcessCollision(collision);
    }

    void OnCollisionStay(Collision collision)
    {
        ProcessCollision(collision);
    }

    /// <summary>
    /// Starts the charge behavior if the player has a health component, is alive
    /// and is not invincible.
    /// </summary>
    /// <param name="playerObject">Player object found in the charge area.</param>
    private void BeginCharge(GameObject playerObject)
    {
        Health playerHealth = playerObject.GetComponent<Health>();

        // if the player has a health contorller and we can kill them if not immortal...
        if (playerHealth != null && playerHealth.IsAlive && !playerHealth.m_invincible)
        {
            // Charge begins only for a living, non-invincible target with Health, so an invincible
            // player is never charged at.
            m_state = State.Charge;
            m_animator.SetBool("Charge", true);
            m_animator.SetFloat("Charge Finisher", CHARGE_END_NORMAL);

            // Vector3.zero with a transform to follow places the sound at the bug and makes it
            // follow.
            GameManager.Instance.AudioManager.Play("LadyBug", "Charge", Vector3.zero, transform, ref m_chargeAudio);
        }
    }

    /// <summary>
    /// Determines if the collision happened against the front of the ladybug.
    /// </summary>
    /// <param name="contacts">List of contacts between the ladybug and something else.</param>
    private bool HitInFront(ContactPoint[] contacts)
    {
        // Only the first contact is checked; an empty contacts array would throw here.
        Vector3 normal = contacts[0].normal;
        // The contact normal points back toward the bug, so facing the other body gives a normal
        // along -forward.
        float dot = Vector3.Dot(normal, -transform.forward);


        // A dot of at least 0.8 means within about 37 degrees of straight ahead; side and rear
        // hits are ignored.
        return dot >= 0.8f;
    }
    
    /// <summary>
    /// Processes the ladybug collision during the charge to see if it hit the player
    /// or something else at its front.
    /// </summary>
    /// <param name="collision">Collision object from the unity event call
    /// containing who got hit and what was hit.</param>
    private void ProcessCollision(Collision collision)
    {
        // Contacts count only in the Charge animation state itself, not while blending in or
        // playing the finisher.
        if (m_currentAnimationState.nameHash != ANIMATION_STATE_CHARGE || m_dead)
        {
            return;
        }

        // Frontal hits only; a player touching the side or rear is never grabbed.
        if (HitInFront(collision.contacts))
        {
            // check if the collision is the player...
            bool isPlayer = collision.gameObject.tag == "Player";

            if (isPlayer)
            {
                AttemptKillPlayer(collision.gameObject);
            }
            else
            {
                // since the bug is not moving as fast as the charge animation,
                // we can play the impact sound effect as many times as Unity finds a collider...
                GameManager.Instance.AudioManager.Play("LadyBug", "HitWall", Vector3.zero, transform, ref m_hitWallAudio);
            }
        }
    }

    private void AttemptKillPlayer(GameObject playerObject)
    {
        // A stunned bug cannot kill, even when a sensor or ray reports the player.
        if(IsStunned)
        {
            return;
        }


        //To kill the player, they cannot be hit when immortal
        Health playerHealth = playerObject.GetComponent<Health>();
        // All four conditions must hold; a player with instant death turned off, for example, only
        // triggers the wall-style finisher.
        bool playerInMouth = playerHealth != null && playerHealth.IsAlive && !playerHealth.m_invincible && playerHealth.m_enableInstantDeath;

        // set the end to either CHARGE_END_WALL or CHARGE_END_EAT_ZAK...
        m_animator.SetFloat("Charge Finisher", CHARGE_END_WALL);

        if (playerInMouth)
        {
            KillPlayer(playerObject);
        }
    }

    /// <summary>
    /// Starts the grab-and-kill: stores the player, parents them to the grab point, sends Kill,
    /// then switches the finisher to the eating variant.
    /// </summary>
    private void KillPlayer(GameObject playerObject)
    {
        // Set before LockPlayerPosition, which reads this field.
        m_playerGrabbed = playerObject;
        m_killingPlayer = true;

        // move the player object to the ladybug grab point, killing them...
        Transform playerTransform = playerObject.transform;
        // Parenting the player makes zero local position and rotation snap them onto the grab
        // point.
        playerTransform.parent = m_grabPoint.transform;
        LockPlayerPosition();

        // RequireReceiver logs an error if the player object has no Kill handler.
        playerObject.SendMessage("Kill", DamageInfo.DamageType.LadyBug, SendMessageOptions.RequireReceiver);

        // set the end to either CHARGE_END_WALL or CHARGE_END_EAT_ZAK...
        m_animator.SetFloat("Charge Finisher", CHARGE_END_EAT_ZAK);

        GameManager.Instance.AudioManager.Play("LadyBug", "Attack", Vector3.zero, transform, ref m_killAudio);
    }
    
    /// <summary>
    /// Sensor callback; it only acts during the Charge animation, as with collisions.
    /// </summary>
    private void ObjectDetected(ObjectSensor sensor)
    {
        if(m_currentAnimationState.nameHash == ANIMATION_STATE_CHARGE)
        {
            AttemptKillPlayer(sensor.LastDetectedObject);
        }
    }

    private void LockPlayerPosition()
    {
        // Needs m_playerGrabbed to be set, which only KillPlayer does; Update calls this only
        // while m_killingPlayer is true.
        m_playerGrabbed.transform.localPosition = Vector3.zero;
        m_playerGrabbed.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Forward ray callback from the motor: hitting the player mid-charge tries to kill, otherwise
    /// it starts a charge unless one is already under way.
    /// </summary>
    private void WallDetected(RaycastHit hit)
    {
        if (hit.collider.tag == "Player"
            && m_state == State.Charge
            && m_currentAnimationState.nameHash == ANIMATION_STATE_CHARGE)
        {
            AttemptKillPlayer(hit.collider.gameObject);
        }
        else if (hit.collider.tag == "Player" && m_state != State.Charge)
        {
                BeginCharge(hit.collider.gameObject);
        }
        else
        {
            // the bug will turn around due to a detector that manages that...
        }
    }

    /// <summary>
    /// Damage from an attacker on the bug's front side is blocked, so it can only be hurt from
    /// behind or by a zapper.
    /// </summary>
    private void OnAboutToTakeDamage(DamageInfo damageInfo)
    {
        if (DamageInfo.DamageIsZapper(damageInfo.damageType))
        {
            // don't revert on zapper kills...
            return;
        }

        // get the player's direction...
        Vector3 dir = damageInfo.attackingObject.transform.position - transform.position;
        
        // if it is the same as the ladybug's, avoid the damage...
        float dot = Vector3.Dot(dir, transform.forward);

        // A positive dot means the attacker is in front of the bug; exactly side-on (zero) still
        // takes damage.
        if (dot > 0)
        {
            damageInfo.allowDamage = false;
        }
    }

    /// <summary>
    /// Only sets the flag; Update and ProcessCollision stop working from here on.
    /// </summary>
    void OnDead(DamageInfo damageInfo)
    {
        m_dead = true;
    }
}
