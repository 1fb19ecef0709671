using UnityEngine;

/// <summary>
/// Sends damage from every part to one Health and lets only the first hit per frame through.
/// </summary>
public class MultiPartObject : MonoBehaviour
{
    [SerializeField]
    MultiPartObjectPart[] m_parts;

    Health m_health;
	
	/// <summary>
	/// Stop taking damage after the first event received.
	/// Currently used to prevent taking multiple bee stings
	/// </summary>
	bool m_damageTakenThisFrame = false;
	
	void Start()
    {
        m_health = GetComponent<Health>();
        foreach (MultiPartObjectPart part in m_parts)
            part.SetMultiPartObject(this);
    }
	
	/// <summary>
	/// Reset in LateUpdate so the block lasts for the rest of the frame after the first damage.
	/// </summary>
	void LateUpdate()
	{
		// Reset flag at the end of each frame.
		m_damageTakenThisFrame = false;
	}

	// NOTE: Attack source can hit multiple parts on the same frame (it happens all the time to the Hunter)
	// Fix for specific enemy prevention of multiple damage events: track if any damage has been taken this frame.
    public void TakeDamage(DamageInfo damageInfo, MultiPartObjectPart part)
    {
        m_health.TakeDamage(damageInfo);
    }

    void OnAboutToTakeDamage(DamageInfo damage)
    {
        // Blocks further damage once any has been taken this frame, so one attack over several
        // parts counts once.
        damage.allowDamage = !m_damageTakenThisFrame;
    }

    void OnDamageTaken(DamageInfo damage)
    {
        m_damageTakenThisFrame = true;
    }
}
