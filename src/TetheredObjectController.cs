/*
 * Keeps this object a set distance from a point offset sideways and up from the tracker found by
 * the "Flight Tracker" tag. Move adds a delta to the 2D offset, clamped per axis, then blends a
 * direction toward the offset point and steps along it. That step uses the Rigidbody's
 * MovePosition, or sets the transform when neither body component is present. BlendToNoOffset
 * starts a countdown during which Update eases the offset toward zero. Start must run first, since
 * it finds the tracker and creates the timer.
 */
using UnityEngine;

public class TetheredObjectController : MonoBehaviour 
{
    public bool m_aimAtTracker = false;

    /// <summary>
    /// Distance kept from the offset point after each step.
    /// </summary>
    public float m_distanceToTarget = 5.0f;

    /// <summary>
    /// Half-ranges of the offset: it stays within -5..5 vertically and -10..10 horizontally.
    /// </summary>
    public float m_maxFlyDistanceVertical = 5.0f;
    public float m_maxFlyDistanceHorizontal = 10.0f;
    public float m_directionBlendRate = 10.0f;

    public float m_blendBackRate = 2.0f;
    public float m_blendBackTime = 1.0f;
    private CountdownTimer m_returnToNoOffset;

    private PathFollow m_tracker = null;
    public PathFollow TrackerObject
    {
        get { return m_tracker; }
    }

    private Vector2 m_trackOffset = Vector2.zero;
    private CharacterController m_characterController = null;
    private Rigidbody m_rigidBody = null;
    private Vector3 m_direction;

    public Vector2 TrackOffset
    {
        get { return m_trackOffset; }
    }

    // Use this for initialization
    void Start()
    {
        GameObject trackerObj = GameObject.FindGameObjectWithTag("Flight Tracker");
        m_tracker = trackerObj.GetComponent<PathFollow>();

        m_characterController = GetComponent<CharacterController>();
        // The Rigidbody is looked up only when there is no CharacterController.
        if (m_characterController == null)
        {
            m_rigidBody = GetComponent<Rigidbody>();
        }

        // The smoothed direction starts as the unit forward vector.
        m_direction = transform.forward;

        m_returnToNoOffset = new CountdownTimer();
    }

    public void BlendToNoOffset()
    {
        m_returnToNoOffset.Init(m_blendBackTime);
    }

    void Update()
    {
        m_returnToNoOffset.Run();

        // Blend back to the 0,0 offset for the camera
        if (!m_returnToNoOffset.IsExpired())
        {
			// The factor is scaled by frame time, so the offset eases toward zero over the blend
			// time: a rate of 2 leaves about a seventh of it after one second.
			m_trackOffset = Vector3.Lerp(m_trackOffset, Vector3.zero, m_blendBackRate * Time.deltaTime);
        }
    }

    public void Move(Vector3 offset)
    {
        bool hitHorizontalEdge;
        // The argument is a delta that is added to the stored offset, not a position.
        MaintainDistance(ref m_trackOffset.x, ref offset.x, m_maxFlyDistanceHorizontal, out hitHorizontalEdge);

        bool hitVerticalEdge;
        MaintainDistance(ref m_trackOffset.y, ref offset.y, m_maxFlyDistanceVertical, out hitVerticalEdge);

        if (m_tracker)
        {
            // trackerOffset in local space of the tracking object
            Transform trackingObject = m_tracker.transform;
            Vector3 trackerPos = trackingObject.position + (trackingObject.right * m_trackOffset.x) + (trackingObject.up * m_trackOffset.y);
            Vector3 myPos = transform.position;

            Vector3 targetDirection = (trackerPos - myPos);
            // Uses fixedDeltaTime, so each call blends by the same fraction: 10 × 0.02 moves 0.2
            // of the way.
            m_direction = Vector3.Lerp(m_direction, targetDirection, m_directionBlendRate * Time.fixedDeltaTime);

            if (m_aimAtTracker)
            {
                transform.rotation = Quaternion.LookRotation(m_direction, Vector3.up);
            }

            float distanceToTarget = m_direction.magnitude;
            float distanceToMove = distanceToTarget - m_distanceToTarget;

            // Scales the direction to the excess length: at length 8 and a desired 5 it moves 3
            // toward the point, and at length 3 it moves 2 away.
            Vector3 moveStep = m_direction * distanceToMove / distanceToTarget;
            
            // Two options: CC or RB
            if(m_characterController != null)
            {
            }
            else if(m_rigidBody != null)
            {
                m_rigidBody.MovePosition(myPos + moveStep);
            }
            else
            {
                transform.position = myPos + moveStep;
            }

        }
    }

    public void SetOffset(Vector2 offsetPosition)
    {
        // Turns an absolute offset into the delta Move expects: from (2,1) to (12,1) gives (10,0),
        // which the x limit clamps to 10.
        Vector2 offsetDiff = (offsetPosition - m_trackOffset);
        Move(offsetDiff);
    }

    private void MaintainDistance(ref float component, ref float velocityComponent, float maxDistance, out bool hitEdge)
    {
        // Clamps the sum to ±maxDistance: 8 + 3 with a limit of 10 stores 10 and reports the edge.
        float tempPosition = component + velocityComponent;
        if (tempPosition >= maxDistance)
        {
            component = maxDistance;
            hitEdge = true;
        }
        else if (tempPosition <= -maxDistance)
        {
            component = -maxDistance;
            hitEdge = true;
        }
        else
        {
            component = tempPosition;
            hitEdge = false;
        }
    }
}
