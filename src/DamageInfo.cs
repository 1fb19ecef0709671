using System;
using UnityEngine;

/// <summary>
/// Describes one hit: who dealt it, how much, and of what type. Receivers of OnAboutToTakeDamage
/// can veto the hit through allowDamage.
/// </summary>
[Serializable]
public class DamageInfo
{
	public enum DamageType
	{
		None,
		Bug,
		Swatter_MK1,
		Swatter_MK2,
		Swatter_MK3,
		Zapper_MK1,
		Zapper_MK2,
		Zapper_MK3,
		LadyBug,
		Leech_Attack,
		Leech_Above,
		Mosquito,
		Water
	}

	public GameObject attackingObject;
	public int damageAmount;
	public DamageType damageType;
	public bool allowDamage = true;

	public static bool DamageIsZapper(DamageType damageType)
	{
		return damageType == DamageType.Zapper_MK1 || damageType == DamageType.Zapper_MK2 || damageType == DamageType.Zapper_MK3;
	}

	public static bool DamageIsSwatter(DamageType damageType)
	{
		return damageType == DamageType.Swatter_MK1 || damageType == DamageType.Swatter_MK2 || damageType == DamageType.Swatter_MK3;
	}
}
