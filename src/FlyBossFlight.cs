using UnityEngine;

/// <summary>
/// The fly the player chases along the flight path. It is held m_leadDistance ahead of the
/// "Flight Tracker" the player is tethered to. When the player crashes it is let go for
/// m_unlockTime seconds, pulling away at m_escapeSpeed, and is then held again at its new lead.
/// </summary>
public class FlyBossFlight : MonoBehaviour
{
	public float m_leadDistance = 50.0f;
	public float m_escapeSpeed = 60.0f;
	public float m_unlockTime = 2.0f;

	private Transform m_tracker;
	private CountdownTimer m_unlockTimer = new CountdownTimer();
	private Health m_health;

	void Start()
	{
		m_tracker = GameObject.FindGameObjectWithTag("Flight Tracker").transform;
		m_health = GetComponent<Health>();
	}

	void FixedUpdate()
	{
		if (!m_unlockTimer.IsExpired())
		{
			m_unlockTimer.Run();
			m_leadDistance += m_escapeSpeed * Time.fixedDeltaTime;
		}

		transform.rotation = m_tracker.rotation;
		transform.position = m_tracker.position + m_tracker.forward * m_leadDistance;
	}

	public void UnlockFromPlayer()
	{
		m_unlockTimer.Init(m_unlockTime);
	}

	/// <summary>
	/// Each whack shows on the HUD's boss health meter.
	/// </summary>
	void OnDamageTaken(DamageInfo damageInfo)
	{
		GameManager.Instance.HUDManager.UpdateFlyBossHealth(m_health.HealthValue, m_health.m_maxHealth);
	}
}
