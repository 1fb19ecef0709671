using UnityEngine;

/// <summary>
/// Pill Bug is a grounded enemy that walks back and forth, and when the player is
/// in area it will curl up into a pill and roll past the player. It contains two
/// logically "different" bugs because there are two body visualizations for the
/// curled & uncurled form. These have to be switched off and on to respond to
/// player actions, and are controlled by the scripts and logic inside of the
/// PillBug.cs script and the constituent bugs, such as PillBugCurledUp.cs.
/// </summary>
public class PillBug : MonoBehaviour
{
    /// <summary>
    /// Drag and drop the child prefab entity that when enabled represents the
    /// bug in the "open" or walking form.
    /// </summary>
    public GameObject m_openRoot = null;

    /// <summary>
    /// Drag and drop the child prefab entity that when enabled it represents
    /// the bug in the "closed" form.
    /// </summary>
    public GameObject m_closedRoot = null;

    /// <summary>
    /// Chooses which child's animator Update reads and which root PositionUpdated moves.
    /// </summary>
    private bool m_curledUp = false;
    private Vector3 m_pillBugPosition;
    private Quaternion m_pillBugRotation;

    private ElectrocutionEffect m_myElecEffect = null;

    private bool m_playerDetected = false;

    /// <summary>
    /// Pill bug: Sound Effects - Done in the animator events
    /// </summary>
    private AudioManager.AudioSourceElementMap m_curlUpAudio;
    private AudioManager.AudioSourceElementMap m_unrollAudio;

    // Need to know when the animation is done that was triggered by a player event...
    private Animator m_openAnimator;
    private Animator m_closedAnimator;
    static int ANIMATION_STATE_BALL_UP = Animator.StringToHash("Base Layer.Ball Up");
    static int ANIMATION_STATE_UNBALL = Animator.StringToHash("Base Layer.Unball");

    public Vector3 PillBugPosition
    {
        get
        {
            return m_pillBugPosition;
        }
    }

    public bool PlayerDetected
    {
        get
        {
            return m_playerDetected;
        }
    }

    void Start()
    {
        m_myElecEffect = GetComponent<ElectrocutionEffect>();

        // Both roots must have an Animator, and the open root needs a BugMotor for Update.
        m_closedAnimator = m_closedRoot.GetComponent<Animator>();
        m_openAnimator = m_openRoot.GetComponent<Animator>();
        
        m_openRoot.SetActive(true);
        m_closedRoot.SetActive(false);
        m_curledUp = false;
        // Shared position both forms are placed from when they swap.
        m_pillBugPosition = transform.position;
        m_pillBugRotation = transform.rotation;
    }

    public bool IsStunned()
    {
        return m_myElecEffect.IsBeingZapped();
    }

    void Update()
    {
        // The motor's stun is updated before the early return so the open form also freezes.
        m_openRoot.GetComponent<BugMotor>().Stunned = IsStunned();

        if (IsStunned())
        {
            return;
        }

        Animator currentAnimator = m_curledUp ? m_closedAnimator : m_openAnimator;

        AnimatorStateInfo animationState = currentAnimator.GetCurrentAnimatorStateInfo(0);
        // normalizedTime at least 1 means the curl animation has played fully before the bodies
        // swap.
        if (animationState.nameHash == ANIMATION_STATE_BALL_UP && animationState.normalizedTime >= 1.0f)
        {
            m_openRoot.SetActive(false);
            m_closedRoot.SetActive(true);

            // The ball form appears 2 units above the tracked position; its raycast then snaps it
            // down onto the terrain.
            m_closedRoot.transform.position = m_pillBugPosition + (Vector3.up * 2.0f);
            m_closedRoot.transform.rotation = m_pillBugRotation;
            
            m_curledUp = true;
        }
        else if(animationState.nameHash == ANIMATION_STATE_UNBALL && animationState.normalizedTime >= 1.0f)
        {
            DirectionUtil.DIRECTION direction = DirectionUtil.DetectDirection(m_openRoot);
            // Yaw 270 faces left and 90 faces right.
            m_openRoot.transform.rotation = Quaternion.Euler(0.0f, direction == DirectionUtil.DIRECTION.LEFT ? 270.0f : 90.0f, 0.0f);

            m_openRoot.SetActive(true);
            m_closedRoot.SetActive(false);

            // Raised 0.5 units so the open body doesn't start inside the ground.
            m_openRoot.transform.position = m_pillBugPosition +  Vector3.up * 0.5f;
            m_curledUp = false;
        }

    }

    /// <summary>
    /// Called from PillBugCurledUp when it wants to notify that it has moved.
    /// Cannot put this inside of PillBugCurledUp, because the update for this
    /// script runs after and translates the object back to the last position.
    /// </summary>
    /// <param name="newPosition">The new position the object wants to update to</param>
    public void PositionUpdated(Vector3 newPosition)
    {
        m_pillBugPosition = newPosition;

        if (m_curledUp)
        {
            // Syncs the hidden body so it appears in the right place when the forms swap back.
            m_openRoot.transform.position = newPosition;
        }
        else
        {
            m_closedRoot.transform.position = newPosition;
        }
    }

    /// <summary>
    /// Called from PillBugCurledUp when it wants to notify that is has rotate.
    /// </summary>
    /// <param name="newRotation">New rotation to translate towards</param>
    public void RotationUpdate(Quaternion newRotation)
    {
        m_pillBugRotation = newRotation;

        if (m_curledUp)
        {
            m_openRoot.transform.rotation = m_pillBugRotation;
        }
        else
        {
            m_closedRoot.transform.rotation = m_pillBugRotation;
        }
    }

    public void CurlUp()
    {
        m_openAnimator.SetBool("Roll Up", true);
    }

    public void Unroll()
    {
        m_closedAnimator.SetBool("Unball", true);
    }

    /// <summary>
    /// Called when a player is detected through the "charge" trigger.
    /// </summary>
    /// <param name="sensor">Identifying object for tracking a trigger: name, last object...</param>
    void ObjectDetected(ObjectSensor sensor)
    {
        // Sets the flag for any sensor; the name is not checked.
        m_playerDetected = true;
        CurlUp();
    }

    void ObjectUndetected(ObjectSensor sensor)
    {
        m_playerDetected = false;
    }

    void OnBeginAnimationTransition(AnimationEventInfo evt)
    {
        if (evt.NextStateInfo.nameHash == ANIMATION_STATE_BALL_UP)
        {
            GameManager.Instance.AudioManager.Play("PillBug", "CurlUp", Vector3.zero, transform, ref m_curlUpAudio);
        }
        else if(evt.NextStateInfo.nameHash == ANIMATION_STATE_UNBALL)
        {
            GameManager.Instance.AudioManager.Play("PillBug", "Unroll", Vector3.zero, transform, ref m_unrollAudio);
        }
    }

    /// <summary>
    /// Both roots are switched on first so the damage message reaches whichever form is current,
    /// then the unused one is turned off again.
    /// </summary>
    public void TakeDamage(DamageInfo damageInfo)
    {
        // enable both sides so we can pass the damage message correctly
        // regardless if we are in the open or closed form...
        m_openRoot.SetActive(true);
        m_closedRoot.SetActive(true);

        if (DamageInfo.DamageIsZapper(damageInfo.damageType))
        {
            // zapper handles damage as a timing call, not this...
            m_myElecEffect.OnBeginZap();
        }

        // disable the root that is not in use, so we only catch the
        // required PillBug closed or open SendMessage...
        if(m_curledUp)
        {
            m_openRoot.SetActive(false);
        }
        else
        {
            m_closedRoot.SetActive(false);
        }
    }
}
