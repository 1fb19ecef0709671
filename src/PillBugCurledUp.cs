using UnityEngine;

/// <summary>
/// Controls the closed (enemy) behavior of the PillBug. For more details see the
/// following script:
/// PillBug.cs - Controls the overall activity for the bug and switches between its forms
/// </summary>
public class PillBugCurledUp : MonoBehaviour
{
    public PillBug m_pillBugRoot;

    public float m_rotationSpeed = 40;
    /// <summary>
    /// Seconds spent turned toward the player before rolling; reset each time the charge sensor
    /// fires during the wait.
    /// </summary>
    public float m_rotateInPlaceSeconds = 0.5f;
    
    public float m_chargeSpeed = 10.0f;
    public float m_chargeSeconds = 0.5f;

    public float m_delayForNextCharge = 1.0f;

    /// <summary>
    /// Seconds spent reversing after hitting the end of the path before unrolling.
    /// </summary>
    public float m_bounceBackTime = 0.25f;

    public GameObject m_mainJoint;

    public Attack m_attack = null;

    private Rigidbody m_rigidbody;

    private bool m_pathEnd = false;

    private bool m_directionDetermined = false;

    // There are 3 states in the PillBugCurledUp: WAIT, ROLL and BOUNCE BACK
    private enum State
    {
        /// <summary>
        /// Picks a direction once, then counts down m_timer.
        /// </summary>
        Wait, // Initial wait before rolling
        Roll, // Main rolling state when it is attacking
        BounceBack, // Bounce back after hitting a wall
    }

    private float m_timer = 0.0f;
    private DirectionUtil.DIRECTION m_rollDirection = DirectionUtil.DIRECTION.LEFT;

    /// <summary>
    /// Fall speed built up while off the ground; reset to 0 when the ray finds terrain.
    /// </summary>
    private float m_fallSpeed = 0.0f;

    /// <summary>
    /// Pill bug: rolling audio is triggered here, to make sure each roll
    /// has a sound effect.
    /// </summary>
    private AudioManager.AudioSourceElementMap m_rollingAudio;

    State m_state = State.Wait;

    void Start()
    {
        // Uses the legacy rigidbody shortcut property; a Rigidbody is required.
        m_rigidbody = this.rigidbody;
    }

    void OnEnable()
    {
        // Each time the ball form is turned on, it starts waiting with a full timer and no attack.
        m_state = State.Wait;
        m_timer = m_rotateInPlaceSeconds;
        m_attack.EnableAttack(false);
    }

    void FixedUpdate()
    {
        bool isStunned = m_pillBugRoot.IsStunned();

        // the attack is only enabled while rolling and not stunned...
        m_attack.EnableAttack(m_state == State.Roll && !isStunned);

        // don't let it do anything else if it is curled up but stunned
        if (isStunned)
        {
            return;
        }

        Vector3 movementVector = Vector3.zero;

        switch (m_state)
        {
            case State.Wait:
                
                if(!m_directionDetermined)
                {
                    // Facing is chosen once per wait; later sensor hits update the roll direction
                    // but not the rotation.
                    DeterminePlayerDirection();
                    UpdateRotation();
                    m_directionDetermined = true;
                }

                m_timer -= Time.fixedDeltaTime;

                if (m_timer <= 0.0f)
                {
                    m_state = State.Roll;
                    m_attack.EnableAttack(true);
                    // Cleared so the next wait picks a new direction.
                    m_directionDetermined = false;
                }

                break;

            case State.Roll:
                if (m_pathEnd)
                {
                    m_state = State.BounceBack;
                    // m_pathEnd comes from BeginTurnAround and is cleared once read.
                    m_timer = m_bounceBackTime;
                    m_directionDetermined = false;
                    m_pathEnd = false;

                    GameManager.Instance.AudioManager.Stop(m_rollingAudio);
                }
                else
                {
                    // Speed is in units per second; it is scaled by fixedDeltaTime at the
                    // MovePosition below.
                    movementVector += transform.forward * m_chargeSpeed;
                    
                    GameManager.Instance.AudioManager.Play("PillBug", "Roll", Vector3.zero, transform, ref m_rollingAudio);
                }

                break;

            case State.BounceBack:

                // Backs off at 0.5 units per second, far slower than the roll.
                movementVector -= ((transform.forward) * 0.5f);
                m_timer -= Time.fixedDeltaTime;
                
                // Unroll is requested on every step after the timer runs out, until the form swap
                // turns this object off.
                if (m_timer <= 0.0f)
                {
                    // done bouncing back, let's stop attacking and uncurl the bug
                    m_attack.EnableAttack(false);
                    m_pillBugRoot.Unroll();
                }
                
                break;
        }

        // Make a raycast check below the current transform position to make sure the bug
        // is not floating in the air
        m_fallSpeed += Physics.gravity.y * Time.fixedDeltaTime;
        RaycastHit hit;

        // the raycast length plus the fall distance ensures that the bug doesn't enter the ground while falling
        float raycastLength = 2.0f + Mathf.Abs(m_fallSpeed) * Time.fixedDeltaTime;

        // Cast from 1 unit above, so it also finds ground up to 1 unit above the bug; only the
        // Terrain layer counts.
        if (Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hit, raycastLength, 1 << LayerMask.NameToLayer("Terrain")))
        {
            // Snapping to the hit point sets height directly; the fall speed is then cleared.
            transform.position = hit.point;
            m_fallSpeed = 0.0f;

            // Make the bug face the direction of the slope
            Vector3 surfaceNormal = hit.normal;

            // remove some of the forward component that is "pushing" us into the ground,
            // otherwise it looks like we are partially penetrating the terrain

            float dot = Vector3.Dot(surfaceNormal, transform.forward);
            // Removes the part of forward along the surface normal, so the ball faces along the
            // slope and LookRotation gets a vector not parallel to the up normal.
            Vector3 noPenetrationOnSlope = transform.forward - (dot * surfaceNormal);

            transform.rotation = Quaternion.LookRotation(noPenetrationOnSlope, surfaceNormal);
        }

        movementVector += new Vector3(0.0f, m_fallSpeed, 0.0f);

        // Movement goes through the rigidbody after the direct transform snap above.
        m_rigidbody.MovePosition((movementVector * Time.fixedDeltaTime) + m_rigidbody.position);
    }

    void LateUpdate()
    {
        if (m_pillBugRoot.IsStunned())
        {
            return;
        }

        if (m_state == State.Roll)
        {
            Quaternion rotation = m_mainJoint.transform.rotation;

            // Spin speed is in degrees per second around the joint's z axis, only while rolling.
            Vector3 rotationVector = new Vector3(0.0f, 0.0f, m_rotationSpeed * Time.deltaTime);

            rotation *= Quaternion.Euler(rotationVector);

            m_mainJoint.transform.rotation = rotation;
        }

        // Update the pill bug
        m_pillBugRoot.PositionUpdated(transform.position);
    }

    // Determine the direction of the curled up pill bug based on the player's position
    private void DeterminePlayerDirection()
    {
        if (GameManager.Instance.PlayerObject.transform.position.x > transform.position.x)
        {
            m_rollDirection = DirectionUtil.DIRECTION.RIGHT;
        }
        else
        {
            m_rollDirection = DirectionUtil.DIRECTION.LEFT;
        }
    }

    // Update the rotation of the curled up pill bug based on the roll direction
    private void UpdateRotation()
    {
        // Yaw -90 faces left and +90 faces right, matching the open form's 270/90.
        transform.rotation = Quaternion.Euler(0.0f, m_rollDirection == DirectionUtil.DIRECTION.LEFT ? -90.0f : 90.0f, 0.0f);
        m_pillBugRoot.RotationUpdate(transform.rotation);
    }

    /// <summary>
    /// When player detectors on the curled pill bug are tripped repeatedly...
    /// </summary>
    /// <param name="sensor">sensor that called to notify it was tripped, such as name, lastdetected...</param>
    void ObjectDetected(ObjectSensor sensor)
    {
        if (sensor.sensorName == "Charge Sensor" && m_state == State.Wait)
        {
            // Each time the sensor fires while waiting, the wait timer restarts, so the roll starts
            // only after the player has been in the sensor for the full wait time.
            m_timer = m_rotateInPlaceSeconds;
            DeterminePlayerDirection();
        }
    }

    void ObjectUndetected(ObjectSensor sensor)
    {
        if(sensor.sensorName == "Charge Sensor")
        {
            // purposefully do nothing - AS DESIGNED
        }
        else if(sensor.sensorName == "Unroll")
        {
            // purposefully do nothing
        }
    }

    void BeginTurnAround()
    {
        // Picked up by FixedUpdate during Roll to start the bounce back.
        m_pathEnd = true;
    }

    private void TakeDamage(DamageInfo damageInfo)
    {
        // Damage goes up to the parent, which routes it to the active form.
        m_pillBugRoot.TakeDamage(damageInfo);
    }
}
