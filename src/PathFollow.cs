using UnityEngine;

/// <summary>
/// Computes all movemnt and rotation of an object between a set of points.
/// </summary>
public class PathFollow : MonoBehaviour
{

    /// <summary>
    /// Public so other code can pause movement; FixedUpdate stops while it is true.
    /// </summary>
    public bool isPaused = false;

    /// <summary>
    /// Path for which to follow
    /// </summary>
    public PatrolRoute m_patrolRoute = null;

    /// <summary>
    /// Speed of target
    /// </summary>
    public float m_speed = 0.0f;

    /// <summary>
    /// The direction of travel for this bug.
    /// </summary>
    public Vector3 MovementDirection
    {
        get
        {
            return m_direction;
        }
    }

    public Vector3 MovementNormal
    {
        get
        {
            return m_normal;
        }
    }

    private FollowPatrolRouteHelper m_patrolRouteHelper = null;

    private Vector3 m_direction;

    private Vector3 m_normal;

    private Vector3 m_storedPosition;
    private int m_storedNextPatrolPointIndex;

    void Start()
    {
        // m_patrolRoute must be set on the prefab before Start.
        m_patrolRouteHelper = new FollowPatrolRouteHelper(m_patrolRoute);

        m_patrolRouteHelper.MoveToClosestPatrolPoint(transform.position);
        // Snaps to the chosen patrol point on start, so the editor placement is only used to pick
        // the nearest point.
        transform.position = m_patrolRouteHelper.NextPatrolPoint.position;
    }

    void FixedUpdate()
    {

        if (isPaused) return;

        // Distance for this physics step: speed 5 at a 0.02 s step moves 0.1 units.
        float moveAmount = m_speed * Time.fixedDeltaTime;
        // The helper is given the step distance, so it moves on to the next point when that
        // point is within reach.
        m_direction = m_patrolRouteHelper.GetPatrolDirection(transform.position, moveAmount);

        // face direction of movement...
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(m_direction), 0.1f);

        // Right of the smoothed rotation, so it lags the real travel direction while turning.
        m_normal = transform.right;

        // The move follows m_direction directly, not the smoothed facing.
        transform.position = transform.position + (m_direction * moveAmount);
    }

    public void StoreCurrentState()
    {
        m_storedPosition = transform.position;
        m_storedNextPatrolPointIndex = m_patrolRouteHelper.NextPatrolPointIndex;
    }

    /// <summary>
    /// Restores position, then steps the helper around the route until its next index matches the
    /// stored one. If the stored index were never reached this would loop forever.
    /// </summary>
    public void RestoreState()
    {
        transform.position = m_storedPosition;
        m_patrolRouteHelper.MoveToClosestPatrolPoint(m_storedPosition);
        while (m_patrolRouteHelper.NextPatrolPointIndex != m_storedNextPatrolPointIndex)
        {
            m_patrolRouteHelper.MoveToNextPatrolPoint();
        }

        // A zero move amount gets the direction without moving ahead.
        m_direction = m_patrolRouteHelper.GetPatrolDirection(transform.position, 0.0f);
        // Facing snaps at once here, unlike the 0.1 lerp in FixedUpdate.
        transform.rotation = Quaternion.LookRotation(m_direction);
    }
}
