using UnityEngine;

public static partial class GamePrefabs
{
	static void ChaseScenes()
	{
		EngineHost.Scene("Chase_Publish", ChaseLevel, ChaseScene);
	}

	/// <summary>
	/// The fly chase: a straight flight path along +z, the tracker the player is tethered to, the
	/// fly boss ahead of it, the chase camera with its shake, and the level's flight limits.
	/// </summary>
	static void ChaseScene()
	{
		PatrolRoute route = new GameObject("Flight Path").AddComponent<PatrolRoute>();
		for (int i = 0; i < 4; ++i)
		{
			PatrolPoint point = Child<PatrolPoint>(route.gameObject, "Point " + i);
			point.transform.position = new Vector3(0, 0, 1000 * i);
			route.patrolPoints.Add(point);
		}

		PathFollow tracker = new GameObject("Flight Tracker").AddComponent<PathFollow>();
		tracker.tag = "Flight Tracker";
		tracker.m_patrolRoute = route;

		GameObject fly = new GameObject("Fly Boss");
		fly.tag = "FlyBoss";
		fly.transform.position = new Vector3(0, 0, 50);
		fly.AddComponent<FlyBossFlight>();
		fly.AddComponent<Health>().m_maxHealth = 10;

		FlyChaseCameraController rig = new GameObject("Chase Camera Rig").AddComponent<FlyChaseCameraController>();
		GameObject camera = Child(rig.gameObject, "Chase Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		CameraShakeAnimation.AdjustableSinWave wave = new CameraShakeAnimation.AdjustableSinWave { axis = new Vector3(1, 1, 0), oscillationsPerSec = 8, amplitude = 0.2f, damping = 0.4f, duration = 0.5f };
		camera.AddComponent<CameraShakeAnimation>().m_shakeAxes = new[] { wave };

		new GameObject("Flight Configuration").AddComponent<FlightConfiguration>();

		GameObject start = new GameObject("Player Start");
		start.transform.position = new Vector3(0, 0, -5);
		start.AddComponent<PlayerStart>().m_playerType = GameManager.PlayerType.PLAYERTYPE_FLYING;
	}

	/// <summary>
	/// A mosquito bug: it attacks from 2 units and aims 1 unit above the player's feet.
	/// </summary>
	public static Mosquito MosquitoBug(Vector3 position)
	{
		return Bug<Mosquito>("Mosquito", position);
	}

	/// <summary>
	/// A drone that fires from 8 units; swatters hurt it only while the zapper's stun lasts.
	/// </summary>
	public static SlurpDroneBall Drone(Vector3 position)
	{
		SlurpDroneBall drone = null;
		EngineHost.Build(() =>
		{
			drone = Bug<SlurpDroneBall>("Slurp Drone", position);
			EngineHost.SetField(drone, "m_attackDistance", 8.0f);
			drone.gameObject.AddComponent<ElectrocutionEffect>();
			FireBullet gun = drone.gameObject.AddComponent<FireBullet>();
			gun.m_bulletPrefab = BulletPrefab();
		});
		return drone;
	}

	/// <summary>
	/// A bullet: a small trigger whose attack zone hurts the player by one.
	/// </summary>
	public static GameObject BulletPrefab()
	{
		return EngineHost.Prefab(null, bullet =>
		{
			bullet.name = "Bullet";
			bullet.AddComponent<BoxCollider>().isTrigger = true;
			Attack attack = bullet.AddComponent<Attack>();
			attack.m_damageInfo = new DamageInfo { damageType = DamageInfo.DamageType.Bug, damageAmount = 1 };
			attack.m_tagsToAttack = new[] { "Player" };
		});
	}

	static T Bug<T>(string name, Vector3 position) where T : FlyingMotor
	{
		BoxCollider body = Box(name, position, Vector3.one);
		body.tag = "Enemy";
		body.gameObject.layer = LayerMask.NameToLayer("Enemy");
		T bug = body.gameObject.AddComponent<T>();
		body.gameObject.AddComponent<Health>().m_maxHealth = 3;
		return bug;
	}
}
