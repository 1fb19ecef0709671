/*
 * Exercises Health, Attack zones, damage vetoes and weapon-specific damage. Zone builds a trigger
 * box with an enabled Attack for the given tags. Target builds a tagged box with Health and a
 * Recorder, so Heard can read back the messages the target received.
 */
using UnityEngine;
using Xunit;

/// <summary>Vetoes hits while it is told to.</summary>
public class Shield : MonoBehaviour
{
	public bool block = true;

	/// <summary>
	/// Handles the OnAboutToTakeDamage message; clearing allowDamage while block is true is how a
	/// hit gets cancelled before it lands.
	/// </summary>
	void OnAboutToTakeDamage(DamageInfo info)
	{
		info.allowDamage = !block;
	}
}

public class DamageTests : GameTest
{
	static Attack Zone(Vector3 position, DamageInfo.DamageType type, int amount, params string[] tags)
	{
		Attack attack = null;
		EngineHost.Build(() =>
		{
			attack = GamePrefabs.Box("Attack Zone", position, Vector3.one, true).gameObject.AddComponent<Attack>();
			attack.m_damageInfo = new DamageInfo { damageType = type, damageAmount = amount };
			attack.m_tagsToAttack = tags;
		});
		attack.EnableAttack(true);
		return attack;
	}

	static Health Target(string tag, Vector3 position, int maxHealth)
	{
		Health health = null;
		EngineHost.Build(() =>
		{
			BoxCollider box = GamePrefabs.Box("Target", position, Vector3.one);
			box.tag = tag;
			health = box.gameObject.AddComponent<Health>();
			health.m_maxHealth = maxHealth;
			box.gameObject.AddComponent<Recorder>();
		});
		return health;
	}

	static Recorder Heard(Component c)
	{
		return c.GetComponent<Recorder>();
	}

	[Fact]
	public void AttackZoneKillsAnEnemyAndTheKillCounts()
	{
		Load(GamePrefabs.GardenLevel);
		Health enemy = Target("Enemy", new Vector3(30, 0, 0), 2);
		Attack zone = Zone(new Vector3(30, 0, 0), DamageInfo.DamageType.Bug, 1, "Enemy");
		// With continuous damage, 1 per hit and max health 2, three steps produce two damage
		// messages and then OnDead.
		zone.m_continuousDamage = true;

		EngineHost.Step(3);

		Assert.False(enemy.IsAlive);
		Assert.Equal(new[] { "OnDamageTaken", "OnDamageTaken", "OnDead" }, Heard(enemy).messages);
		// A kill in the level leaves the ACH_LOVER achievement at 0 when the level ends.
		Game.OnLevelEnd(false, false);
		Assert.Equal(0.0f, PlayerPrefs.GetFloat("ACH_LOVER"));
	}

	[Fact]
	public void ZoneHitsOncePerStayAndTellsItsOwnerOnce()
	{
		Health enemy = Target("Enemy", new Vector3(0, 0, 0), 10);
		Health bystander = Target("Untagged", new Vector3(0, 0, 0), 10);
		Attack zone = Zone(new Vector3(5, 0, 0), DamageInfo.DamageType.Bug, 1, "Enemy");
		Recorder owner = Make<Recorder>("Owner");
		zone.m_objectToMessage = owner.gameObject;
		// The zone starts 5 units from both targets and is moved in, out and in again. Three steps
		// inside count as one hit, so the owner hears entered, hit, exited, entered, hit. The
		// enemy goes 10 → 8, and the untagged bystander is not touched.
		zone.m_sendOnAttackZoneEnteredEvent = true;

		zone.transform.position = Vector3.zero;
		EngineHost.Step(3);
		zone.transform.position = new Vector3(5, 0, 0);
		EngineHost.Step();
		zone.transform.position = Vector3.zero;
		EngineHost.Step();

		Assert.Equal(8, enemy.HealthValue);
		Assert.Equal(10, bystander.HealthValue);
		Assert.Equal(new[] { "OnAttackZoneEntered", "OnAttackHit", "OnAttackZoneExited", "OnAttackZoneEntered", "OnAttackHit" }, owner.messages);

		// With an empty tag list, switching the zone off and on again hits every target inside it
		// once more: the bystander goes 10 → 9 and the enemy 8 → 7.
		zone.m_tagsToAttack = new string[0];
		zone.EnableAttack(false);
		EngineHost.Step();
		Assert.Equal(10, bystander.HealthValue);
		zone.EnableAttack(true);
		EngineHost.Step();
		Assert.Equal(9, bystander.HealthValue);
		Assert.Equal(7, enemy.HealthValue);
	}

	[Fact]
	public void VetoesInvincibilityAndInstantDeath()
	{
		Health target = Target("Enemy", Vector3.zero, 3);
		Shield shield = target.gameObject.AddComponent<Shield>();
		DamageInfo hit = new DamageInfo { damageAmount = 1, damageType = DamageInfo.DamageType.Bug };

		// The shield blocks the first hit; once it is lowered, health goes 3 → 2. Invincibility
		// ignores both TakeDamage and Kill. Kill leaves the target alive while instant death is
		// off and ends it once that is on, and the second recorded value carries the Water type.
		target.TakeDamage(hit);
		Assert.Equal(3, target.HealthValue);
		shield.block = false;
		target.TakeDamage(hit);
		Assert.Equal(2, target.HealthValue);

		target.m_invincible = true;
		target.SendMessage("TakeDamage", hit);
		target.SendMessage("Kill", DamageInfo.DamageType.Water);
		Assert.Equal(2, target.HealthValue);

		target.m_invincible = false;
		target.m_enableInstantDeath = false;
		target.SendMessage("Kill", DamageInfo.DamageType.Water);
		Assert.True(target.IsAlive);
		target.m_enableInstantDeath = true;
		target.SendMessage("Kill", DamageInfo.DamageType.Water);
		Assert.False(target.IsAlive);
		Assert.Equal(DamageInfo.DamageType.Water, ((DamageInfo)Heard(target).values[1]).damageType);
	}

	[Fact]
	public void PlayerInvincibleProtectsThePlayer()
	{
		Load(GamePrefabs.GardenLevel);
		Make<PlayerInvincible>("Cheat");
		// Adding PlayerInvincible and stepping once is enough for a Kill sent to the player to
		// leave it alive.
		EngineHost.Step();

		Game.PlayerObject.SendMessage("Kill", DamageInfo.DamageType.LadyBug);

		Assert.True(Game.PlayerObject.GetComponent<Health>().IsAlive);
	}

	[Fact]
	public void WeakSpawnsDieToOneWeaponHitOnly()
	{
		GameObject bug = EngineHost.Prefab(null, root =>
		{
			root.name = "Bug";
			root.AddComponent<Health>().m_maxHealth = 5;
		});
		SpawnPoint spawner = null;
		EngineHost.Build(() =>
		{
			spawner = Make<SpawnPoint>("Nest");
			spawner.gameObject.AddComponent<CreateWeakSpawnObject>();
			spawner.m_prefabsToSpawn = new[] { bug };
			// Equal minimum and maximum times of 10 s make the spawn land just after 10 seconds.
			// With CreateWeakSpawnObject added, a 5 point Bug hit leaves 1 of 5 health, while a
			// Swatter hit with no amount kills.
			spawner.m_minSpawnTime = spawner.m_maxSpawnTime = 10.0f;
			spawner.m_enableSpawnTimer = true;
		});
		EngineHost.Run(10.05f);
		Health spawned = GameObject.Find("Bug(Clone)").GetComponent<Health>();

		spawned.TakeDamage(new DamageInfo { damageAmount = 5, damageType = DamageInfo.DamageType.Bug });
		Assert.Equal(1, spawned.HealthValue);
		spawned.TakeDamage(new DamageInfo { damageType = DamageInfo.DamageType.Swatter_MK1 });
		Assert.False(spawned.IsAlive);
	}

	[Fact]
	public void WeaponsHurtByTheirMark()
	{
		Health target = Target("Enemy", Vector3.zero, 10);
		target.TakeDamage(new DamageInfo { damageAmount = 1, damageType = DamageInfo.DamageType.Swatter_MK3 });
		target.TakeDamage(new DamageInfo { damageType = DamageInfo.DamageType.Zapper_MK2 });

		// A Swatter MK3 with amount 1 and a Zapper MK2 with no amount together take 5 from 10, so
		// the weapon mark sets the damage. Level 2 of Zapper describes MK3, and Swatter has no
		// level 3.
		Assert.Equal(5, target.HealthValue);
		WeaponManager.WeaponData zapper = WeaponManager.Instance.GetWeaponData(WeaponManager.WeaponType.Zapper, 2);
		Assert.Equal("Zapper MK3", zapper.m_descriptionKey);
		Assert.Null(WeaponManager.Instance.GetWeaponData(WeaponManager.WeaponType.Swatter, 3));
	}

	[Fact]
	public void MultiPartObjectTakesOneHitAFrame()
	{
		Health body = null;
		EngineHost.Build(() =>
		{
			body = Make<Health>("Bee");
			body.m_maxHealth = 5;
			MultiPartObject whole = body.gameObject.AddComponent<MultiPartObject>();
			MultiPartObjectPart[] parts = new MultiPartObjectPart[2];
			for (int i = 0; i < parts.Length; ++i)
			{
				parts[i] = GamePrefabs.Child<MultiPartObjectPart>(body.gameObject, "Part " + i);
				parts[i].gameObject.AddComponent<BoxCollider>();
				parts[i].tag = "Enemy";
			}
			EngineHost.SetField(whole, "m_parts", parts);
		});
		Zone(Vector3.zero, DamageInfo.DamageType.Bug, 1, "Enemy");

		// Both tagged parts overlap the zone, yet one step takes only 1, 5 → 4; a hit sent
		// straight to a part still reaches the body, 4 → 3.
		EngineHost.Step();
		Assert.Equal(4, body.HealthValue);
		body.transform.Find("Part 0").SendMessage("TakeDamage", new DamageInfo { damageAmount = 1 });
		Assert.Equal(3, body.HealthValue);
	}
}
