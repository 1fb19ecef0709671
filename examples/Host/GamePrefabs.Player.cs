using UnityEngine;

public static partial class GamePrefabs
{
	static PlayerPlatformerController PlayerPrefab(string name)
	{
		PlayerPlatformerController player = null;
		EngineHost.Prefab(null, root =>
		{
			root.name = name;
			root.tag = "Player";
			root.layer = LayerMask.NameToLayer("Zak");
			root.AddComponent<CharacterController>();
			root.AddComponent<Animator>();
			player = root.AddComponent<PlayerPlatformerController>();
			root.AddComponent<Health>();
			root.AddComponent<CheckpointManager>();
		});
		return player;
	}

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
			flyer.m_speedRangeForSteeringMap = new RangeFloat { min = 150.0f, max = 225.0f };
			flyer.m_playerSteerSpeed = new RangeFloat { min = 20.0f, max = 40.0f };
			flyer.m_playerSteerSpeedVertical = new RangeFloat { min = 15.0f, max = 30.0f };
			flyer.m_hitObstacleEffect = EngineHost.Prefab(null, hit =>
			{
				hit.name = "Hit Effect";
				hit.AddComponent<ObjectTracker>();
			});
		});
		return flyer;
	}
}
