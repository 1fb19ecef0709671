using UnityEngine;

public class Health : MonoBehaviour
{
	public DamageInfo.DamageType[] m_allowDamageTypes;
	public bool m_invincible;
	public bool m_enableInstantDeath;

	public int MaxHealth { set { } }
	public int HealthValue { get { return 0; } }
	public bool IsAlive { get { return false; } }

	public void TakeDamage(DamageInfo damageInfo) { }
}
