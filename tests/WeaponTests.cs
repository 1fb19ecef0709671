/*
 * Exercises the zapper guns, the electrocution stun and the aim handler by building small scenes
 * through EngineHost, stepping or running frames, and asserting where shots land, whom they hurt,
 * how the zapper level is clamped, how long a stun lasts and where the crosshair goes. Gun()
 * supplies the shared Mk3 rig that the first three tests use.
 */
using UnityEngine;
using Xunit;

public class WeaponTests : GameTest
{
	/// <summary>
	/// The Euler(0, 90, 0) turn of the arm swings its forward axis from +z to +x, so the gun aims
	/// along +x from the origin.
	/// </summary>
	static ZapperMk3Gun Gun()
	{
		ZapperMk3Gun gun = null;
		EngineHost.Build(() =>
		{
			GameObject arm = new GameObject("Arm");
			arm.AddComponent<Animator>();
			gun = GamePrefabs.Child<ZapperMk3Gun>(arm, "Zapper");
			gun.m_zapperEffects = new[] { new GameObject("Beam 1"), new GameObject("Beam 2"), new GameObject("Beam 3") };
			gun.m_zapTarget = new GameObject("Zap Target");
			gun.followObject = arm;
			// A single mask holding only the Enemy layer's bit.
			gun.m_layersToTarget = new LayerMask[] { 1 << LayerMask.NameToLayer("Enemy") };
			arm.transform.rotation = Quaternion.Euler(0, 90, 0);
		});
		return gun;
	}

	[Fact]
	public void ZapperHitsTheClosestVisibleTargetAheadOnceAShot()
	{
		// The wall spans x 1.25 to 1.75 and y -0.5 to 0.5, so it blocks Hidden but not Seen at y =
		// 3; Behind lies at -x, and Aside is nearer than Seen (about 2.7 against 5.8) yet must not
		// be hit.
		Health hidden = Enemy("Hidden", new Vector3(3, 0, 0));
		Health seen = Enemy("Seen", new Vector3(5, 3, 0));
		Health behind = Enemy("Behind", new Vector3(-2, 0, 0));
		Health aside = Enemy("Aside", new Vector3(1, 2.5f, 0));
		GamePrefabs.Box("Wall", new Vector3(1.5f, 0, 0), new Vector3(0.5f, 1, 1)).gameObject.layer = LayerMask.NameToLayer("Terrain");
		ZapperMk3Gun gun = Gun();
		EngineHost.Step();

		gun.OnBeginAim();
		gun.OnBeginFire();
		EngineHost.Step(5);
		Assert.True(gun.m_zapperEffects[0].activeSelf);
		Assert.Equal(seen.transform.position, gun.m_zapTarget.transform.position);
		gun.OnEndFire();
		gun.OnBeginAim();
		gun.OnBeginFire();
		EngineHost.Step(5);

		// Two shots take Seen from 5 to 3, one point per shot.
		Assert.Equal(3, seen.HealthValue);
		Assert.Equal(5, hidden.HealthValue);
		Assert.Equal(5, behind.HealthValue);
		Assert.Equal(5, aside.HealthValue);
	}

	[Fact]
	public void ZapperLevelStaysWithinItsEffects()
	{
		ZapperMk3Gun gun = Gun();
		gun.ZapperLevel = 7;
		// With three effects the level is held to 0..2, so 7 becomes 2 and -1 becomes 0.
		Assert.Equal(2, gun.ZapperLevel);
		gun.ZapperLevel = -1;
		Assert.Equal(0, gun.ZapperLevel);
	}

	[Fact]
	public void ZapperWithoutTargetReachesTheFirstObstacle()
	{
		GamePrefabs.Box("Rock", new Vector3(4, 0, 0), Vector3.one);
		ZapperMk3Gun gun = Gun();
		EngineHost.Step();
		gun.OnBeginAim();
		EngineHost.Step();
		// The unit rock centred at x = 4 has its near face at 3.5.
		Assert.Equal(new Vector3(3.5f, 0, 0), gun.m_zapTarget.transform.position);
		gun.transform.parent.rotation = Quaternion.Euler(0, -90, 0);
		EngineHost.Step();
		// With nothing along -x, the test expects the point ten units out along the aim.
		Assert.Equal(new Vector3(-10, 0, 0), gun.m_zapTarget.transform.position);
	}

	[Fact]
	public void ShockStunsForAWhile()
	{
		Health bug = Enemy("Bug", Vector3.zero);
		ElectrocutionEffect shock = bug.gameObject.AddComponent<ElectrocutionEffect>();
		shock.m_zapTime = 1.0f;

		bug.TakeDamage(new DamageInfo { damageAmount = 1, damageType = DamageInfo.DamageType.Bug });
		Assert.False(shock.IsBeingZapped());
		// A Zapper_MK1 hit starts the stun even with zero damage, while Bug damage does not.
		bug.TakeDamage(new DamageInfo { damageType = DamageInfo.DamageType.Zapper_MK1 });
		Assert.True(shock.IsBeingZapped());
		EngineHost.Run(1.1f);
		Assert.False(shock.IsBeingZapped());
	}

	[Fact]
	public void CrosshairFollowsTheAimStickWithinTheScreen()
	{
		Camera view = Make<Camera>("Camera");
		view.tag = "MainCamera";
		// From z = -10, the depth of 10 passed to ScreenToWorldPoint lands on the z = 0 plane.
		view.transform.position = new Vector3(0, 0, -10);
		AimHandler aim = Make<AimHandler>("Zak");
		aim.m_rightArm = new GameObject("Arm");
		aim.m_rightArm.transform.position = new Vector3(0, 10, 0);
		EngineHost.Step();
		aim.SendMessage("OnFire");
		EngineHost.SetAxis("Aim Horizontal", 1.0f);
		EngineHost.SetAxis("Aim Vertical", -0.5f);
		EngineHost.Run(3.0f);

		Transform target = GameObject.Find("Aim Location").transform;
		Vector3 corner = view.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10));
		Assert.Equal(corner, target.position);
		// The arm's right axis must point from the arm to the crosshair.
		Near((corner - aim.m_rightArm.transform.position).normalized, aim.m_rightArm.transform.right);
		aim.SendMessage("OnMelee");
		EngineHost.SetAxis("Aim Horizontal", -1.0f);
		EngineHost.Run(1.0f);
		// Once OnMelee has been sent, pushing the stick left leaves the crosshair where it was.
		Assert.Equal(corner, target.position);
	}

	[Fact]
	public void ZapperGunShowsItsEffectWhileFiring()
	{
		ZapperGun gun = null;
		EngineHost.Build(() =>
		{
			gun = Make<ZapperGun>("Gun");
			gun.m_zapperEffect = new GameObject("Effect");
		});
		EngineHost.Step();
		Assert.False(gun.m_zapperEffect.activeSelf);
		// SendMessage calls the handler at once, so no step is needed before the check.
		gun.SendMessage("OnFire");
		Assert.True(gun.m_zapperEffect.activeSelf);
		gun.SendMessage("OnEndFire");
		Assert.False(gun.m_zapperEffect.activeSelf);
	}
}
