using UnityEngine;

/// <summary>
/// Player controlled ray gun for destroying specific hazards
/// in the game.
/// </summary>
public class ZapperMk3Gun : MonoBehaviour
{
    public GameObject[] m_zapperEffects;
    public GameObject m_zapTarget;
    public GameObject gunJoint;
    public float m_zapLength = 10.0f;
    public LayerMask[] m_layersToTarget;

    bool m_gunFiring;
    bool m_gunAim;
    public GameObject followObject;

    Animator m_animator;

    int m_zapperLevel;
    Collider m_colliderToHit;
    bool m_damageGivenToTarget;
    bool m_aimPerformed;

    int m_layerMasks;

    /// <summary>
    /// Set the max level of the zapper.
    /// </summary>
    public int ZapperLevel
    {
        get { return m_zapperLevel; }
        // Keeps the level a valid index into m_zapperEffects.
        set { m_zapperLevel = Mathf.Clamp(value, 0, m_zapperEffects.Length - 1); }
    }

    /// <summary>
    /// Hide effects at start.
    /// </summary>
    void Start()
    {
        foreach(GameObject effect in m_zapperEffects)
        {
            effect.SetActive(false);   
        }
        m_gunFiring = false;

        // Requires a parent that carries an Animator; ProcOnAnimatorIK uses it.
        m_animator = transform.parent.gameObject.GetComponent<Animator>();
        m_layerMasks = 0;
        foreach (var layermask in m_layersToTarget)
        {
            // Each LayerMask converts to int and is OR-ed into one mask for OverlapSphere.
            m_layerMasks |= layermask;
        }
    }

    public void OnBeginAim()
    {
        m_gunAim = true;
    }

    public void OnBeginFire()
    {
        // Showing the effect does not deal damage. Damage comes from FixedUpdate, and only once a
        // target is locked.
        if (m_zapperLevel < m_zapperEffects.Length)
        {
            m_gunFiring = true;
            m_zapperEffects[m_zapperLevel].SetActive(true);
        }
    }

    public void OnEndFire()
    {
        if (m_zapperLevel < m_zapperEffects.Length)
        {
            // Clears all per-shot state, so the next aim can pick a new target and deal damage
            // again.
            m_gunAim = false;
            m_aimPerformed = false;
            m_gunFiring = false;
            m_damageGivenToTarget = false;
            m_colliderToHit = null;
            m_zapperEffects[m_zapperLevel].SetActive(false);
        }
    }

    void FixedUpdate()
    {
        // Nothing is aimed or moved until OnBeginAim.
        if (!m_gunAim)
        {
            return;
        }

        Vector3 forward = followObject.transform.forward;
        // Facing depends only on the sign of forward.x, so the ray is always along plus or minus
        // X.
        bool facingRight = forward.x > 0;

        Vector3 zapperRay = new Vector3(facingRight ? m_zapLength : -m_zapLength, 0.0f, 0.0f);
        Vector3 gunPosition = transform.position;
        // The ray origin is flattened to z = 0. The overlap sphere below still uses the
        // unflattened position.
        gunPosition.z = 0; // Don't change in Z at all
        
        Collider[] colliders = Physics.OverlapSphere(transform.position, m_zapLength, m_layerMasks);
        if (m_aimPerformed == false)
        {
            // Find closest one we can hit
            float closestDistance = float.MaxValue;
            Collider foundCollider = null;
            foreach (Collider collider in colliders)
            {
                Vector3 aimDirection = collider.transform.position - gunPosition;

                // Check whether terrain blocks the line of sight to the enemy
                float distToEnemy = Mathf.Max(aimDirection.magnitude - 0.2f, 0.1f);
                RaycastHit hit;
                bool somethingHit = Physics.Raycast(gunPosition, aimDirection, out hit, distToEnemy, 1 << LayerMask.NameToLayer("Terrain"));
                if (somethingHit == false)
                {
                    // Ok, aim in the general direction of the player, and only closest one
                    float angleFactor = Vector3.Dot(aimDirection.normalized, zapperRay.normalized);
                    float distance = aimDirection.magnitude;
                    const float coneAngle = 0.7071f;
                    if (angleFactor > coneAngle && distance < closestDistance)
                    {
                        // New closest
                        closestDistance = distance;
                        foundCollider = collider;
                        // Once any target is found, no retargeting happens until OnEndFire clears
                        // this.
                        m_aimPerformed = true;
                    }
                }
            }

            // Hit something?
            if (foundCollider != null)
            {
                m_colliderToHit = foundCollider;
            }
        }

        // Update firing and ray
        Vector3 zapEndPoint = Vector3.zero;
        bool canZap = false;
        // A locked target is damaged only while the gun is firing.
        if (m_colliderToHit != null)
        {
            // Track enemy with zapper gun?
            // The centre of mass is local to the body, so it is turned by the body's rotation
            // before it is added to the world position.
            Vector3 centreOfMassOffset = m_colliderToHit.rigidbody != null ? m_colliderToHit.rigidbody.rotation * m_colliderToHit.rigidbody.centerOfMass : Vector3.zero;
            zapEndPoint = centreOfMassOffset + (m_colliderToHit.transform.position);
            canZap = m_gunFiring;
        }
        else
        {
            // Fail-safe, so that we have a limited "random" zap if not hitting an enemy
            RaycastHit hit;
            // The fallback ray ignores the "Zak" layer. The beam ends at the hit point or at full
            // zap length.
            bool somethingHit = Physics.Raycast(gunPosition, zapperRay, out hit, m_zapLength, ~(1 << LayerMask.NameToLayer("Zak")));
            if (somethingHit)
            {
                zapEndPoint = hit.point;
            }
            else
            {
                zapEndPoint = gunPosition + zapperRay;
            }
        }
        // m_damageGivenToTarget limits damage to one message per fire. DontRequireReceiver lets
        // targets without TakeDamage be hit without error. The type is always Zapper_MK1, whatever
        // the level.
        if (canZap && !m_damageGivenToTarget)
        {
            m_colliderToHit.gameObject.SendMessage("TakeDamage", new DamageInfo { attackingObject = transform.parent.gameObject, damageType = DamageInfo.DamageType.Zapper_MK1 }, SendMessageOptions.DontRequireReceiver);
            m_damageGivenToTarget = true;
        }
        // The zap target marks the beam end and the IK goal for the right hand.
        m_zapTarget.transform.position = zapEndPoint;
    }

    /// <summary>
    /// Not named OnAnimatorIK, so it runs only when another script calls it. A weight of 0.5 blends
    /// the hand halfway to the target.
    /// </summary>
    public void ProcOnAnimatorIK()
    {
        if (m_gunAim)
        {
            m_animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0.5f);
            m_animator.SetIKPosition(AvatarIKGoal.RightHand, m_zapTarget.transform.position);
        }
    }
}
