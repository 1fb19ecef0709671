/*
 * Runs flying enemies and the chase level. PlayerHealth loads the garden and caps the player's
 * health, and Hit sends a one-point TakeDamage of a given type. ChaseTests keeps the flyer, its
 * path tracker and the fly boss in fields that Chase fills from the loaded chase level, so Crash
 * and Lead work only after Chase has run.
 */
using UnityEngine;
using Xunit;

public class FlyingEnemyTests : GameTest
{
	static Health PlayerHealth(int health)
	{
		Load(GamePrefabs.GardenLevel);
		Health player = Game.PlayerObject.GetComponent<Health>();
		player.MaxHealth = health;
		return player;
	}

	static void Hit(Component target, DamageInfo.DamageType type)
	{
		target.SendMessage("TakeDamage", new DamageInfo { damageType = type, damageAmount = 1 });
	}

	[Fact]
	public void MosquitoHurtsThePlayerThenKillsItOnItsLastHealth()
	{
		Health player = PlayerHealth(2);
		Mosquito mosquito = GamePrefabs.MosquitoBug(new Vector3(4, 3, 0));
		Animator animator = mosquito.GetComponent<Animator>();

		// Within a second the mosquito wants to attack. Forcing the Attack state with Hit Target
		// at 1 makes the next step take 2 → 1. The player still lives 0.4 s later but is dead by
		// 1.4 s, and the Kill flag is set.
		EngineHost.Run(1);
		Assert.True(animator.GetBool("Attack"));
		animator.Play("Attack");
		animator.SetFloat("Hit Target", 1);
		EngineHost.Step();
		Assert.Equal(1, player.HealthValue);

		EngineHost.Run(0.4f);
		Assert.True(player.IsAlive);
		EngineHost.Run(1);
		Assert.False(player.IsAlive);
		Assert.True(animator.GetBool("Kill"));
	}

	[Fact]
	public void DroneFiresAndOnlyAZapLetsTheSwatterHurtIt()
	{
		Health player = PlayerHealth(3);
		SlurpDroneBall drone = GamePrefabs.Drone(new Vector3(6, 2, 0));
		Health health = drone.GetComponent<Health>();

		// The drone's shots take the player 3 → 2 within a second. A Swatter does nothing to the
		// drone until a Zapper hit starts its electrocution, during which the player stays at 2.
		// After that, a Swatter hit leaves the drone at 1 of 3.
		EngineHost.Run(1);
		Assert.Equal(2, player.HealthValue);

		Hit(drone, DamageInfo.DamageType.Swatter_MK1);
		Assert.Equal(3, health.HealthValue);
		Hit(drone, DamageInfo.DamageType.Zapper_MK1);
		Assert.True(drone.GetComponent<ElectrocutionEffect>().IsBeingZapped());
		EngineHost.Run(2);
		Assert.Equal(2, player.HealthValue);
		Hit(drone, DamageInfo.DamageType.Swatter_MK1);
		Assert.Equal(1, health.HealthValue);
	}

	[Fact]
	public void KillerBeeWeavesInAndStingsInFront()
	{
		Health player = PlayerHealth(2);
		KillerBeeChase bee = null;
		EngineHost.Build(() =>
		{
			bee = GamePrefabs.Box("Killer Bee", new Vector3(40, 1, 0), Vector3.one).gameObject.AddComponent<KillerBeeChase>();
			bee.gameObject.AddComponent<Rigidbody>();
			bee.gameObject.AddComponent<Animator>();
			bee.m_target = player.transform;
			bee.m_objectToDamage = player.gameObject;
			bee.m_nearMaxTargetOffset = new Vector3(2, 2, 0);
			bee.m_farMaxTargetOffset = new Vector3(4, 4, 0);
		});

		// The largest distance from the line y = 1, z = 0 over 20 steps must exceed 0.01, which
		// shows that the bee weaves instead of flying straight.
		float weave = 0;
		for (int i = 0; i < 20; ++i)
		{
			EngineHost.Step();
			weave = Mathf.Max(weave, new Vector2(bee.transform.position.y - 1, bee.transform.position.z).magnitude);
		}
		Assert.True(weave > 0.01f);
		Assert.True(bee.GetComponent<Animator>().GetBool("Attack"));

		// The target jumps 6 up: in one step the bee comes back to 2 (its near offset) under it.
		player.transform.position += new Vector3(0, 6, 0);
		float top = player.transform.position.y;
		EngineHost.Step();
		Assert.InRange(top - bee.transform.position.y, 1.5f, 2.0f);
		// A slow frame runs 15 physics steps: the bee stings in one of them and only once.
		EngineHost.FrameTime = 0.3f;
		EngineHost.Run(1);
		// The bee is gone after its sting, and the player has lost only one health, 2 → 1.
		Assert.True(bee == null);
		Assert.Equal(1, player.HealthValue);
	}
}

public class FlyingRuleTests : GameTest
{
	[Fact]
	public void MosquitoHoversInItsSpanChasesInSightAndStopsWhenDead()
	{
		Load(GamePrefabs.GardenLevel);
		Transform player = Game.PlayerObject.transform;
		Transform bug = GamePrefabs.MosquitoBug(new Vector3(30, 3, 0)).transform;
		// Starting at x 30, 300 steps must carry the hover to both ends of a ±3 span, just short
		// of 27 and just past 33.
		float min = 30, max = 30;
		for (int i = 0; i < 300; ++i)
		{
			EngineHost.Step();
			min = Mathf.Min(min, bug.position.x);
			max = Mathf.Max(max, bug.position.x);
		}
		Assert.InRange(min, 26.9f, 27.0f);
		Assert.InRange(max, 33.0f, 33.1f);

		float x = bug.position.x;
		// With the player 6 units left, the bug chases within 0.2 s: it drops from 3 to between
		// 2.0 and 2.9 and moves more than 0.7 left. With the player 20 units away, it climbs
		// again.
		player.position = new Vector3(x - 6, 1, 0);
		EngineHost.Run(0.2f);
		Assert.InRange(bug.position.y, 2.0f, 2.9f);
		Assert.True(bug.position.x < x - 0.7f);

		player.position = new Vector3(x - 20, 1, 0);
		float y = bug.position.y;
		EngineHost.Run(0.2f);
		Assert.True(bug.position.y > y);

		// Three Zapper hits kill it, and a second later it has not moved and the Mosquito
		// component is disabled.
		for (int i = 0; i < 3; ++i)
		{
			bug.SendMessage("TakeDamage", new DamageInfo { damageType = DamageInfo.DamageType.Zapper_MK1 });
		}
		Vector3 dead = bug.position;
		EngineHost.Run(1);
		Assert.Equal(dead, bug.position);
		Assert.False(bug.GetComponent<Mosquito>().enabled);
	}

	[Fact]
	public void BulletsLeaveAtTheIntervalFlyWhereTheTargetWasAndGoOnAHitOrWithAge()
	{
		FireBullet gun = Make<FireBullet>("Gun");
		gun.m_bulletPrefab = GamePrefabs.BulletPrefab();
		// With a 0.5 s interval, two bullets are out after the first step plus 0.5 s. The first
		// was aimed at (10, 0, 0) before the target moved to (0, 10, 0).
		gun.m_fireInterval = 0.5f;
		BoxCollider target = GamePrefabs.Box("Target", new Vector3(10, 0, 0), Vector3.one);
		target.tag = "Player";
		Health health = target.gameObject.AddComponent<Health>();
		health.MaxHealth = 5;
		gun.SetTarget(target.transform);
		gun.FiringEnabled = true;
		EngineHost.Step();
		target.transform.position = new Vector3(0, 10, 0);
		EngineHost.Run(0.5f);
		Assert.Equal(2, Object.FindObjectsOfType<Attack>().Length);

		gun.FiringEnabled = false;
		// One bullet hits the moved target, 5 → 4, and is removed. The other keeps flying along y
		// 0 past where the target was, ends up between x 14 and 16, and is gone by age two seconds
		// later.
		EngineHost.Run(1);
		Assert.Equal(4, health.HealthValue);
		Attack first = Assert.Single(Object.FindObjectsOfType<Attack>());
		Assert.InRange(first.transform.position.x, 14, 16);
		Assert.Equal(0, first.transform.position.y);
		EngineHost.Run(2);
		Assert.Empty(Object.FindObjectsOfType<Attack>());
	}
}

public class ChaseTests : GameTest
{
	PlayerFlyChaseController m_flyer;
	PathFollow m_tracker;
	Transform m_fly;

	void Chase()
	{
		Load(GamePrefabs.ChaseLevel);
		m_flyer = Game.PlayerObject.GetComponent<PlayerFlyChaseController>();
		m_tracker = GameObject.FindGameObjectWithTag("Flight Tracker").GetComponent<PathFollow>();
		m_fly = GameObject.FindGameObjectWithTag("FlyBoss").transform;
	}

	void Crash()
	{
		// A crash is faked by sending OnCollisionEnter with a new collider named Rock.
		m_flyer.SendMessage("OnCollisionEnter", new Collision { collider = Make<BoxCollider>("Rock") });
	}

	float Lead()
	{
		return Vector3.Distance(m_fly.position, m_tracker.transform.position);
	}

	[Fact]
	public void FlyerSteersBoostsCrashesAndTheLevelReloadsWhenTheFlyEscapes()
	{
		Chase();
		// Holding right for 3 s pushes the track offset to its x limit of 45, and the flyer ends
		// 44 to 45.1 units right of the tracker.
		EngineHost.SetAxis("Horizontal", 1);
		EngineHost.Run(3);
		Assert.Equal(45, m_flyer.GetComponent<TetheredObjectController>().TrackOffset.x);
		Assert.InRange(m_flyer.transform.position.x - m_tracker.transform.position.x, 44, 45.1f);

		// With a boost and Jump held, the tracker passes speed 160 within half a second. A crash
		// then drops it below 120 and lets the fly gain over 25 units. With the escape distance
		// lowered to 10, the flyer is destroyed by 1.5 s while a player object still exists.
		m_flyer.TriggerBoost();
		EngineHost.SetButton("Jump", true);
		EngineHost.Run(0.5f);
		Assert.True(m_tracker.m_speed > 160);
		EngineHost.SetButton("Jump", false);

		float lead = Lead();
		m_flyer.m_flyEscapeDistance = 10;
		Crash();
		EngineHost.Run(0.5f);
		Assert.True(m_tracker.m_speed < 120);
		Assert.True(Lead() > lead + 25);
		Assert.True(m_flyer != null);
		EngineHost.Run(1);
		Assert.True(m_flyer == null);
		Assert.NotNull(Game.PlayerObject);
	}

	[Fact]
	public void SteeringEasesAtItsAccelerationAndTheTetherClamps()
	{
		Chase();
		Animator animator = m_flyer.GetComponent<Animator>();
		EngineHost.SetAxis("Horizontal", 1);
		EngineHost.Step(2);
		// Two steps of full right input only reach 0.075, so steering eases in. With both axes
		// held the input is a unit diagonal, sqrt(0.5) on each axis, and VertToHorz reads 0.75 /
		// 1.75 ≈ 0.429. Inverted flight controls flip the sign of the vertical value.
		Assert.Equal(0.075f, animator.GetFloat("Horizontal"), 4);
		EngineHost.SetAxis("Vertical", 1);
		EngineHost.Run(1);
		Assert.Equal(Mathf.Sqrt(0.5f), animator.GetFloat("Vertical"), 3);
		Assert.Equal(0.75f / 1.75f, animator.GetFloat("VertToHorz"), 3);
		Game.UseInvertedControlsForFlight = true;
		EngineHost.Run(1);
		Assert.Equal(-Mathf.Sqrt(0.5f), animator.GetFloat("Vertical"), 3);
		EngineHost.SetAxis("Horizontal", 0);
		EngineHost.SetAxis("Vertical", 0);
		EngineHost.Run(1);
		Assert.Equal(0, animator.GetFloat("Horizontal"), 4);
		Assert.Equal(0, animator.GetFloat("Vertical"), 4);
		Assert.False(animator.GetBool("Steering"));

		TetheredObjectController tether = m_flyer.GetComponent<TetheredObjectController>();
		// The offset starts at (-60, 7) and a move of 20 up is added, so both values clamp: x to
		// -45, matching the right-hand limit, and 27 to 15.
		tether.SetOffset(new Vector2(-60, 7));
		tether.Move(new Vector3(0, 20, 0));
		Assert.Equal(new Vector2(-45, 15), tether.TrackOffset);
	}

	[Fact]
	public void HeldSteeringTiltsTheFlyerToItsMaximumRollAndPitchOnly()
	{
		Chase();
		EngineHost.SetAxis("Horizontal", 1);
		EngineHost.Run(3);
		// Held right rolls the flyer to 20° about z; held up pitches it to 20° about x.
		Near(Quaternion.Euler(0, 0, -20) * Vector3.up, m_flyer.transform.up, 1e-3f);
		EngineHost.SetAxis("Horizontal", 0);
		EngineHost.SetAxis("Vertical", 1);
		EngineHost.Run(3);
		Near(Quaternion.Euler(-20, 0, 0) * Vector3.forward, m_flyer.transform.forward, 1e-3f);
	}

	[Fact]
	public void BoostBurnsFuelWhileHeldAndPickupsFillAFullTankAtMost()
	{
		Chase();
		Animator animator = m_flyer.GetComponent<Animator>();
		// Holding Jump without fuel does not boost. Six pickups fill the tank to 1 and no further.
		// One held second burns 0.2, so 1 → 0.8, and five more seconds empty it and clear Boost.
		EngineHost.SetButton("Jump", true);
		EngineHost.Run(1);
		Assert.False(animator.GetBool("Boost"));
		for (int i = 0; i < 6; ++i)
		{
			m_flyer.TriggerBoost();
		}
		Assert.Equal(1, m_flyer.GetBoostLevel());
		EngineHost.Run(1);
		Assert.Equal(0.8f, m_flyer.GetBoostLevel(), 3);
		Assert.True(animator.GetBool("Boost"));
		EngineHost.Run(5);
		Assert.Equal(0, m_flyer.GetBoostLevel());
		Assert.False(animator.GetBool("Boost"));
	}

	[Fact]
	public void CrashesCountOncePerCoolDownAndTheFlyIsHeldAgainAtItsNewLead()
	{
		Chase();
		// The first crash shakes the camera off its rest position. A second crash a second later
		// still leaves a single ObjectTracker, and the lead settles at 168 to 172 and holds. A
		// third crash 2 s after that adds a second tracker and extends the lead by 58 to 62.
		Crash();
		EngineHost.Step();
		Assert.NotEqual(Vector3.zero, Camera.main.transform.localPosition);
		EngineHost.Run(1);
		Crash();
		EngineHost.Run(1.5f);
		Assert.Single(Object.FindObjectsOfType<ObjectTracker>());
		float lead = Lead();
		Assert.InRange(lead, 168, 172);
		EngineHost.Run(0.5f);
		Assert.Equal(lead, Lead(), 2);

		Crash();
		EngineHost.Run(1);
		Assert.Equal(2, Object.FindObjectsOfType<ObjectTracker>().Length);
		Assert.InRange(Lead(), lead + 58, lead + 62);
	}

	[Fact]
	public void SpeedLevelFieldOfViewAndCameraDistanceFollowTheBoost()
	{
		Chase();
		Camera camera = Camera.main;
		// Five pickups with Jump held for 3 s bring the speed level near 1, the field of view to
		// 99–100 and the camera about 10 behind on z. On release both fall back, to about 0 and
		// 60. A crash makes the speed level negative, and DisableControls for 30 s takes the view
		// back to 99–100.
		for (int i = 0; i < 5; ++i)
		{
			m_flyer.TriggerBoost();
		}
		EngineHost.SetButton("Jump", true);
		EngineHost.Run(3);
		Assert.InRange(m_flyer.GetSpeedLevel(), 0.95f, 1);
		Assert.InRange(camera.fieldOfView, 99, 100);
		Assert.InRange(m_flyer.transform.position.z - camera.transform.parent.position.z, 9.9f, 10);

		EngineHost.SetButton("Jump", false);
		EngineHost.Run(3);
		Assert.InRange(m_flyer.GetSpeedLevel(), 0, 0.01f);
		Assert.InRange(camera.fieldOfView, 60, 60.1f);
		Crash();
		EngineHost.Step();
		Assert.True(m_flyer.GetSpeedLevel() < 0);
		m_flyer.SendMessage("DisableControls", 30.0f);
		EngineHost.Run(3);
		Assert.InRange(camera.fieldOfView, 99, 100);
	}

	[Fact]
	public void WhackingTheFlyShowsOnTheBossHealthMeter()
	{
		Chase();
		// A 3 point Bug hit on the fly shows as 0.3 on the boss meter after 4 seconds.
		m_fly.SendMessage("TakeDamage", new DamageInfo { damageType = DamageInfo.DamageType.Bug, damageAmount = 3 });
		EngineHost.Run(4);
		Assert.Equal(0.3f, Game.HUDManager.m_flyBossHealthMeter.sliderValue, 2);
	}
}
