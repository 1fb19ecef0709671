/*
 * Builds the two player prefabs the game manager holds: the platformer character, built twice
 * under different names, and the fly-chase flyer. Each builder fills a local variable inside the
 * EngineHost.Prefab callback and returns it after the call, so it needs the callback to have run
 * before Prefab returns; otherwise null comes back. The platformer's swatter and zapper are
 * children of its root, and the zapper targets only the Enemy layer.
 */
using UnityEngine;

public static partial class GamePrefabs
{
	/// <summary>
	/// The platformer player: three hits of health, the swatter's attack zone in front, and the
	/// zapper with a beam for each mark.
	/// </summary>
	static PlayerPlatformerController PlayerPrefab(string name)
	{
		PlayerPlatformerController player = null;
		EngineHost.Prefab(null, root =>
		{
			root.name = name;
			root.tag = "Player";
			// The layer is Zak whatever name is passed, so Zak and Ara share it.
			root.layer = LayerMask.NameToLayer("Zak");
			// ControllerContacts looks for this CharacterController each frame to report the
			// ground under the player.
			root.AddComponent<CharacterController>();
			root.AddComponent<Animator>();
			player = root.AddComponent<PlayerPlatformerController>();
			root.AddComponent<Health>().m_maxHealth = 3;
			root.AddComponent<CheckpointManager>();
			root.AddComponent<AimHandler>();
			root.AddComponent<ZapperGun>().m_zapperEffect = Child(root, "Zapper Glow");

			// The swatter is a 1.5-unit trigger cube one unit ahead of the root along local z. Its
			// Attack deals 1 point of damage and gets no tags here.
			BoxCollider swing = Child<BoxCollider>(root, "Swatter");
			swing.transform.localPosition = new Vector3(0, 0, 1);
			swing.size = new Vector3(1.5f, 1.5f, 1.5f);
			swing.isTrigger = true;
			player.m_swatter = swing.gameObject.AddComponent<Attack>();
			player.m_swatter.m_damageInfo = new DamageInfo { damageAmount = 1 };

			ZapperMk3Gun zapper = Child<ZapperMk3Gun>(root, "Zapper");
			zapper.m_zapperEffects = new[] { Child(zapper.gameObject, "Beam MK1"), Child(zapper.gameObject, "Beam MK2"), Child(zapper.gameObject, "Beam MK3") };
			zapper.m_zapTarget = Child(zapper.gameObject, "Zap Target");
			zapper.followObject = root;
			// A mask with only the Enemy layer's bit set: if Enemy were layer 9, 1 << 9 would give
			// 512. The bugs are put on that layer when they are built.
			zapper.m_layersToTarget = new LayerMask[] { 1 << LayerMask.NameToLayer("Enemy") };
			player.m_zapper = zapper;
		});
		return player;
	}

	/// <summary>
	/// The flyer gets a Rigidbody and no CharacterController, so ControllerContacts never reports
	/// ground for it.
	/// </summary>
	static PlayerFlyChaseController FlyerPrefab()
	{
		PlayerFlyChaseController flyer = null;
		EngineHost.Prefab(null, root =>
		{
			root.name = "Flyer";
			root.tag = "Player";
			root.AddComponent<Rigidbody>();
			flyer = root.AddComponent<PlayerFlyChaseController>();
			flyer.readyImage = Inactive(Child(root, "Ready Image"));
			flyer.m_normalJetParticleSystem = Child<ParticleSystem>(root, "Jet");
			flyer.m_boostJetParticleSystem = Child<ParticleSystem>(root, "Boost Jet");
			flyer.m_steerAcceleration = 5.0f;
			// The vertical steering range, 15 to 30, is narrower than the sideways range of 20 to
			// 40.
			flyer.m_speedRangeForSteeringMap = new RangeFloat { min = 150.0f, max = 225.0f };
			flyer.m_playerSteerSpeed = new RangeFloat { min = 20.0f, max = 40.0f };
			flyer.m_playerSteerSpeedVertical = new RangeFloat { min = 15.0f, max = 30.0f };
			// The hit effect is its own prefab, built inside this callback and stored on the
			// flyer.
			flyer.m_hitObstacleEffect = EngineHost.Prefab(null, hit =>
			{
				hit.name = "Hit Effect";
				hit.AddComponent<ObjectTracker>();
			});
		});
		return flyer;
	}
}
