using UnityEngine;

/// <summary>
/// The zapper's stun: a zapped bug is stunned, with its effect showing, for m_zapTime seconds or
/// until OnEndZap.
/// </summary>
public class ElectrocutionEffect : MonoBehaviour
{
	public float m_zapTime = 3.0f;
	public GameObject m_effect;

	private bool m_zapped = false;
	private float m_timer;

	public bool IsBeingZapped()
	{
		return m_zapped;
	}

	public void OnBeginZap()
	{
		m_zapped = true;
		m_timer = m_zapTime;
		if (m_effect != null)
		{
			m_effect.SetActive(true);
		}
	}

	public void OnEndZap()
	{
		m_zapped = false;
		if (m_effect != null)
		{
			m_effect.SetActive(false);
		}
	}

	void Update()
	{
		if (m_zapped)
		{
			m_timer -= Time.deltaTime;
			if (m_timer <= 0.0f)
			{
				OnEndZap();
			}
		}
	}

	/// <summary>
	/// A zapper hit that got through stuns the bug.
	/// </summary>
	void OnDamageTaken(DamageInfo damageInfo)
	{
		if (DamageInfo.DamageIsZapper(damageInfo.damageType))
		{
			OnBeginZap();
		}
	}
}
