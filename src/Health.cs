using UnityEngine;

/// <summary>
/// Hit points of the player, a bug or a boss. Damage comes as the "TakeDamage" message (or a direct
/// call) and sudden death as "Kill"; the object's other scripts hear of it through
/// "OnAboutToTakeDamage", where they may veto the hit, "OnDamageTaken" and "OnDead".
/// </summary>
public class Health : MonoBehaviour
{
	public int m_maxHealth = 1;

	/// <summary>
	/// The damage types that hurt; when empty, every type does.
	/// </summary>
	public DamageInfo.DamageType[] m_allowDamageTypes;

	public bool m_invincible = false;
	public bool m_enableInstantDeath = true;

	private int m_health;

	/// <summary>
	/// Sets the maximum and refills the health to it.
	/// </summary>
	public int MaxHealth
	{
		set
		{
			m_maxHealth = value;
			m_health = value;
		}
	}

	public int HealthValue
	{
		get { return m_health; }
	}

	public bool IsAlive
	{
		get { return m_health > 0; }
	}

	void Awake()
	{
		m_health = m_maxHealth;
	}

	/// <summary>
	/// Invincibility is checked after OnAboutToTakeDamage, so a receiver can lift it for this hit.
	/// </summary>
	public void TakeDamage(DamageInfo damageInfo)
	{
		if (!CanBeHurtBy(damageInfo.damageType))
		{
			return;
		}

		// Attack zones send the same DamageInfo every time, so a veto must not outlive its hit.
		damageInfo.allowDamage = true;
		SendMessage("OnAboutToTakeDamage", damageInfo, SendMessageOptions.DontRequireReceiver);
		if (!damageInfo.allowDamage || m_invincible)
		{
			return;
		}

		m_health = Mathf.Max(0, m_health - DamageAmount(damageInfo));
		SendMessage("OnDamageTaken", damageInfo, SendMessageOptions.DontRequireReceiver);
		if (!IsAlive)
		{
			Die(damageInfo);
		}
	}

	/// <summary>
	/// Ends the object at once when instant death is enabled.
	/// </summary>
	void Kill(DamageInfo.DamageType damageType)
	{
		if (!CanBeHurtBy(damageType) || m_invincible || !m_enableInstantDeath)
		{
			return;
		}

		m_health = 0;
		Die(new DamageInfo { damageType = damageType });
	}

	private bool CanBeHurtBy(DamageInfo.DamageType damageType)
	{
		return IsAlive && (m_allowDamageTypes.Length == 0 || System.Array.IndexOf(m_allowDamageTypes, damageType) >= 0);
	}

	/// <summary>
	/// A weapon hurts as much as its mark does in the weapon data; any other damage by its amount.
	/// </summary>
	private int DamageAmount(DamageInfo damageInfo)
	{
		WeaponManager.WeaponData weapon = null;
		if (DamageInfo.DamageIsSwatter(damageInfo.damageType))
		{
			weapon = WeaponManager.Instance.GetWeaponData(WeaponManager.WeaponType.Swatter, damageInfo.damageType - DamageInfo.DamageType.Swatter_MK1);
		}
		else if (DamageInfo.DamageIsZapper(damageInfo.damageType))
		{
			weapon = WeaponManager.Instance.GetWeaponData(WeaponManager.WeaponType.Zapper, damageInfo.damageType - DamageInfo.DamageType.Zapper_MK1);
		}
		return weapon != null ? weapon.m_damage : damageInfo.damageAmount;
	}

	private void Die(DamageInfo damageInfo)
	{
		if (gameObject.tag == "Enemy")
		{
			GameManager.Instance.NotifyBaddieKilled();
		}
		SendMessage("OnDead", damageInfo, SendMessageOptions.DontRequireReceiver);
	}
}
