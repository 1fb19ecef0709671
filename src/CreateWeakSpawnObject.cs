/*
 * For each spawned object with Health, replaces its allowed damage types with the six swatter and
 * zapper types and sets its maximum health to 1. Objects without Health are left unchanged.
 */
using UnityEngine;

public class CreateWeakSpawnObject : MonoBehaviour
{
	void OnObjectSpawned(GameObject spawnedObject)
	{
		Health health = spawnedObject.GetComponent<Health>();
		if(health != null) 
		{
			health.m_allowDamageTypes = new DamageInfo.DamageType[]{
				DamageInfo.DamageType.Swatter_MK1,
				DamageInfo.DamageType.Swatter_MK2,
				DamageInfo.DamageType.Swatter_MK3,
				DamageInfo.DamageType.Zapper_MK1,
				DamageInfo.DamageType.Zapper_MK2,
				DamageInfo.DamageType.Zapper_MK3,
			};
			health.MaxHealth = 1;
		}
	}
}
