/*
 * Drives the ground enemies by placing them on a staged ground, moving the player's health object
 * into place and stepping the engine. Mecanim transitions are played by hand with Play, CrossFade
 * and parameter writes, so each test controls the moment a state is entered and can check what the
 * AI reacts with. The shared helpers keep that order: position the player, place a bug, step so it
 * can sense the scene, force a state, step again, then assert on animator parameters, health and
 * positions. Collisions are delivered with SendMessage rather than by physics, so the contact
 * normal is chosen exactly.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The ground enemies on the garden's ground, with their animator states set as Mecanim would set them.
/// </summary>
public class GroundEnemyTests : GameTest
{
	/// <summary>The garden's ground and player, without the garden's own bugs.</summary>
	public GroundEnemyTests()
	{
		// The empty action adds nothing to the stage. The right-running tests expect the ground to
		// end near x = 110: the lady bug turns at 109.5 to 109.7, and the pill bug's furthest
		// point is at most 110.
		Stage(() => { }, -10.0f, 110.0f);
	}

	/// <summary>
	/// Reuses the game's one player object instead of making a new one. The tests then read
	/// HealthValue as starting at the MaxHealth given here: the mantis test sets 5 and later
	/// expects 4.
	/// </summary>
	static Health Player(Vector3 at, int health)
	{
		Health player = Game.PlayerObject.GetComponent<Health>();
		player.transform.position = at;
		player.MaxHealth = health;
		return player;
	}

	/// <summary>What the engine sends when the other body touches the bug: the normal points back at the bug.</summary>
	static Collision Touch(Component other, Vector3 normal)
	{
		// Only the collider and a single contact normal are filled in. In these tests
		// -bug.transform.forward counts as a hit on the bug's front, and Vector3.forward does not.
		return new Collision { collider = other.GetComponent<Collider>(), contacts = new[] { new ContactPoint { normal = normal } } };
	}

	static void Wall(float x)
	{
		// The box is 1 unit wide, so its faces sit half a unit either side of x. Wall(99.5) spans
		// 99 to 100, and the lady bug walking left is expected to turn near 101.
		GamePrefabs.Box("Wall", new Vector3(x, 1.5f, 0), new Vector3(1, 3, 4)).gameObject.layer = LayerMask.NameToLayer("Terrain");
	}

	static void StepUntil(Func<bool> done)
	{
		// The 500-step cap stops a condition that never comes true from hanging the test. The
		// assert after the loop then fails it.
		for (int i = 0; i < 500 && !done(); ++i)
		{
			EngineHost.Step();
		}
		Assert.True(done());
	}

	/// <summary>The player in the bug's sensor asks it to roll up, and Mecanim goes into the end of the curl.</summary>
	static Transform Curl(PillBug pill)
	{
		// One step lets the sensor see the player and raise Roll Up. The cross-fade starts Ball Up
		// at normalized time 1.0, which is its end, and the four steps that follow let the open
		// form switch off. The closed form's transform is returned for the caller to follow.
		EngineHost.Step();
		Animator open = pill.m_openRoot.GetComponent<Animator>();
		Assert.True(open.GetBool("Roll Up"));
		open.CrossFade("Ball Up", 0.05f, 0, 1.0f);
		EngineHost.Step(4);
		Assert.False(pill.m_openRoot.activeSelf);
		return pill.m_closedRoot.transform;
	}

	static bool Playing(string sound)
	{
		// Looks the source up by its game object name, such as "Sound PillBug/CurlUp". If no such
		// object exists, the answer is false rather than an exception.
		GameObject source = GameObject.Find(sound);
		return source != null && source.GetComponent<AudioSource>().isPlaying;
	}

	[Fact]
	public void LadyBugChargesASeenPlayerAndEatsItOnAFrontalHit()
	{
		Health player = Player(new Vector3(33, 1, 0), 1);
		LadyBug bug = GamePrefabs.PlaceLadyBug(new Vector3(36, 0, 0), false);
		Animator animator = bug.GetComponent<Animator>();
		// Two steps let the bug, three units from the player, see it and ask for a charge.
		EngineHost.Step(2);
		Assert.True(animator.GetBool("Charge"));

		// Entering the Charge state clears the Charge request, so the collision below lands
		// mid-charge.
		animator.Play("Charge");
		EngineHost.Step();
		Assert.False(animator.GetBool("Charge"));
		bug.SendMessage("OnCollisionEnter", Touch(player, -bug.transform.forward));

		// A frontal hit on a player with 1 health kills it and sets Charge Finisher to 2. The
		// other lady bug test shows 1 when the player survives.
		Assert.False(player.IsAlive);
		Assert.Equal(2.0f, animator.GetFloat("Charge Finisher"));
		Assert.Same(bug.m_grabPoint, player.transform.parent);
		animator.Play("Charge End");
		// Moving the player off its grab point checks that the next step puts it back there.
		player.transform.localPosition = Vector3.one;
		EngineHost.Step();
		Assert.Equal(bug.m_grabPoint.position, player.transform.position);
		animator.Play("Idle");
		EngineHost.Run(0.5f);
		// After half a second of Idle, the bug is expected about half a unit from its start at 36.
		Assert.InRange(bug.transform.position.x, 35.4f, 35.6f);
	}

	[Fact]
	public void MantisAttacksLeftLeftRightThenWaits()
	{
		Health player = Player(new Vector3(33.5f, 1, 0), 5);
		Mantis mantis = GamePrefabs.PlaceMantis(new Vector3(35, 0, 0), false);
		AIBehaviors ai = mantis.GetComponent<AIBehaviors>();
		Animator animator = mantis.GetComponent<Animator>();
		// Two steps put the AI into the External state, where the animator runs the attacks, and
		// raise the first left attack.
		EngineHost.Step(2);
		Assert.Equal(AIBehaviors.State.External, ai.CurrentState);
		Assert.True(animator.GetBool("Left Attack"));

		// Row i gives the bools expected after playing states[i]. Attack Left clears both bools.
		// Walk raises the second left. The next Attack Left raises the right attack, which stays
		// set through the walk. Attack Right and the final walk leave both false.
		string[] states = { "Attack Left", "Walk", "Attack Left", "Walk", "Attack Right", "Walk" };
		bool[] left = { false, true, false, false, false, false }, right = { false, false, true, true, false, false };
		for (int i = 0; i < states.Length; ++i)
		{
			animator.Play(states[i]);
			EngineHost.Step();
			Assert.Equal(left[i], animator.GetBool("Left Attack"));
			Assert.Equal(right[i], animator.GetBool("Right Attack"));
		}

		Assert.Equal(AIBehaviors.State.Wait, ai.CurrentState);
		// One attack sound source is expected for each of the three attacks, while the player
		// loses only one point, 5 to 4.
		Assert.Equal(3, Array.FindAll(Game.AudioManager.GetComponentsInChildren<AudioSource>(), s => s.name == "Sound Mantis/Attack").Length);
		Assert.Equal(4, player.HealthValue);
		EngineHost.Step();
		// One step after falling back to Wait, the left attack is requested again.
		Assert.True(animator.GetBool("Left Attack"));
	}

	[Fact]
	public void LeechStrikesThePlayerOnItsBackOncePerStrike()
	{
		Leech leech = GamePrefabs.PlaceLeech(new Vector3(40, 0, 0));
		Health player = Player(new Vector3(40, 1.8f, 0), 5);
		Animator animator = leech.GetComponent<Animator>();
		// The player stands at y 1.8 directly above the leech at x 40, which the leech treats as
		// on its back.
		EngineHost.Step(3);

		for (int strike = 1; strike <= 2; ++strike)
		{
			Assert.True(animator.GetBool("Attack Above"));
			animator.CrossFade("Strike_Above", 0.05f);
			EngineHost.Step(4);
			Assert.False(animator.GetBool("Attack Above"));
			// Attack Hit stays at 1 for five steps, yet health falls by exactly one per strike: 4
			// after the first, 3 after the second.
			animator.SetFloat("Attack Hit", 1.0f);
			EngineHost.Step(5);
			animator.SetFloat("Attack Hit", 0.0f);
			Assert.Equal(5 - strike, player.HealthValue);
			animator.CrossFade("Idle", 0.05f);
			EngineHost.Step(4);
		}

		// With the player moved away to x 30, a strike played by hand must not raise either attack
		// request again.
		player.transform.position = new Vector3(30, 1, 0);
		EngineHost.Step(2);
		animator.SetBool("Attack Above", false);
		animator.CrossFade("Strike_Above", 0.05f);
		EngineHost.Step(4);
		animator.CrossFade("Idle", 0.05f);
		EngineHost.Step(4);
		Assert.False(animator.GetBool("Attack Above"));
		Assert.False(animator.GetBool("Attack"));
	}

	[Fact]
	public void PillBugCurlsRollsThroughThePlayerBouncesBackAndUnrolls()
	{
		Health player = Player(new Vector3(105, 1, 0), 3);
		PillBug pill = GamePrefabs.PlacePillBug(new Vector3(100, 0, 0), true);
		// The player is five units in front of the bug, which faces right.
		Transform ball = Curl(pill);
		Assert.True(pill.PlayerDetected && Playing("Sound PillBug/CurlUp"));

		Animator closed = ball.GetComponent<Animator>();
		float furthest = 0.0f;
		// Tracks the ball's furthest x until the closed form asks to unball. This records how far
		// it rolled before bouncing.
		StepUntil(() =>
		{
			furthest = Mathf.Max(furthest, ball.position.x);
			return closed.GetBool("Unball");
		});
		Assert.Equal(2, player.HealthValue);
		// The ball rolls through the player, who loses one of 3 points, and on to the ground's end
		// near 110. It then comes back 0.1 to 0.15 before asking to unball.
		Assert.InRange(furthest, 109.4f, 110.0f);
		Assert.InRange(furthest - ball.position.x, 0.1f, 0.15f);

		// Starts Unball at its end so the switch back to the open form happens within the five
		// steps.
		closed.CrossFade("Unball", 0.05f, 0, 1.0f);
		EngineHost.Step(5);
		Assert.True(pill.m_openRoot.activeSelf && Playing("Sound PillBug/Unroll"));
		Assert.False(ball.gameObject.activeSelf);
		// The open form must reappear where the ball stopped, within 0.05 on x, at ground height
		// and already in Walk.
		Assert.InRange(pill.m_openRoot.transform.position.x - ball.position.x, -0.05f, 0.05f);
		Assert.Equal(0.0f, pill.m_openRoot.transform.position.y, 3);
		Animator open = pill.m_openRoot.GetComponent<Animator>();
		Assert.Equal(Animator.StringToHash("Base Layer.Walk"), open.GetCurrentAnimatorStateInfo(0).nameHash);
		Assert.False(open.GetBool("Roll Up"));
	}

	[Fact]
	public void GardenPillBugWalksInOneFormAndRollsUpAtThePlayer()
	{
		Load(GamePrefabs.GardenLevel);
		PillBug pill = (PillBug)UnityEngine.Object.FindObjectOfType(typeof(PillBug));
		Transform open = pill.m_openRoot.transform;
		// For two seconds, with the player elsewhere, the garden's pill bug stays open and is
		// expected near x = 25.
		EngineHost.Run(2.0f);
		Assert.False(pill.m_closedRoot.activeSelf);
		Assert.InRange(open.position.x, 24.9f, 25.1f);
		Assert.False(open.GetComponent<Animator>().GetBool("Roll Up"));

		// Puts the player three units behind and one up from the bug, inside the sensor.
		Game.PlayerObject.transform.position = open.position + new Vector3(-3, 1, 0);
		Transform ball = Curl(pill);
		Assert.InRange(ball.position.x, open.position.x - 1, open.position.x + 1);
	}

	[Fact]
	public void SpawnPointSpawnsOnItsTimerAndTheAntFollowsTheRoute()
	{
		// The prefab's clones get Unity's "(Clone)" suffix, which the Find calls below rely on.
		GameObject ant = EngineHost.Prefab(null, root => root.AddComponent<AntAI>().name = "Ant");
		PatrolRoute route = null;
		EngineHost.Build(() =>
		{
			route = Make<PatrolRoute>("Route");
			// Two points at x 50 and 54 with ping-pong, so an ant walks out to 54 and comes back.
			route.pingPong = true;
			for (int i = 0; i < 2; ++i)
			{
				route.patrolPoints.Add(Make<PatrolPoint>("Point"));
				route.patrolPoints[i].transform.position = new Vector3(50 + 4 * i, 0, 0);
			}
			SpawnPoint nest = Make<SpawnPoint>("Nest");
			nest.transform.position = new Vector3(50, 0, 0);
			nest.gameObject.AddComponent<AntSpawnPoint>().m_patrolRoute = route;
			nest.m_prefabsToSpawn = new[] { ant };
			// Equal minimum and maximum make the spawn delay exactly one second.
			nest.m_minSpawnTime = nest.m_maxSpawnTime = 1.0f;
		});
		// With m_enableSpawnTimer still off, two seconds pass and nothing spawns.
		EngineHost.Run(2.0f);
		Assert.Null(GameObject.Find("Ant(Clone)"));
		GameObject.Find("Nest").GetComponent<SpawnPoint>().m_enableSpawnTimer = true;
		// After enabling, nothing exists at 48 steps and an ant does by 52, which pins the
		// one-second timer between those counts.
		EngineHost.Step(48);
		Assert.Null(GameObject.Find("Ant(Clone)"));
		EngineHost.Step(4);

		AntAI first = GameObject.Find("Ant(Clone)").GetComponent<AntAI>();
		Assert.Same(route, first.m_patrolRoute);
		EngineHost.Run(1.0f);
		// One second after spawning, the ant is near 52, halfway along the route.
		Assert.InRange(first.transform.position.x, 51.8f, 52.2f);
		// By now the timer has spawned a second ant.
		Assert.Equal(2, GameObject.FindObjectsOfType<AntAI>().Length);
		EngineHost.Run(2.0f);
		Assert.InRange(first.transform.position.x, 51.8f, 52.2f);
		// Two seconds later the first ant is back near 52, facing -x: it reached 54 and
		// ping-ponged.
		Assert.True(first.transform.forward.x < -0.99f);
	}

	[Fact]
	public void LadyBugTurnsAtTheGroundsEndAndAtWallsButNotAtThePlayer()
	{
		// The player is parked far away and made invincible so it plays no part until the last
		// section.
		Player(new Vector3(0, 1, 0), 1).m_invincible = true;
		Wall(99.5f);
		LadyBug bug = GamePrefabs.PlaceLadyBug(new Vector3(106, 0, 0), true);
		BugMotor motor = bug.GetComponent<BugMotor>();
		motor.m_walkSpeed = 5.0f;
		Transform body = bug.transform;

		StepUntil(() => motor.TurningAround);
		// At walk speed 5, the bug starting at 106 turns at the ground's end, 109.5 to 109.7.
		Assert.InRange(body.position.x, 109.5f, 109.7f);
		StepUntil(() => !motor.TurningAround);
		Assert.True(body.forward.x < -0.99f);
		StepUntil(() => motor.TurningAround);
		// Walking left, it turns about a unit before the wall's face at x 100.
		Assert.InRange(body.position.x, 100.9f, 101.1f);
		StepUntil(() => !motor.TurningAround);
		Assert.True(body.forward.x > 0.99f);
		Assert.Equal(0.0f, body.position.y);

		float x = body.position.x;
		// A player 1.2 units ahead and 1 up must neither make the walking bug turn nor start a
		// charge. The bug is expected to keep walking more than 0.15 in two steps.
		Game.PlayerObject.transform.position = body.position + new Vector3(1.2f, 1, 0);
		EngineHost.Step(2);
		Assert.False(motor.TurningAround);
		Assert.False(bug.GetComponent<Animator>().GetBool("Charge"));
		Assert.True(body.position.x > x + 0.15f);
	}

	[Fact]
	public void LadyBugIsHurtAndKillsOnlyFromTheFront()
	{
		Health player = Player(new Vector3(33, 1, 0), 1);
		// With instant death off, a frontal hit is expected to hurt but not kill or grab the
		// player.
		player.m_enableInstantDeath = false;
		LadyBug bug = GamePrefabs.PlaceLadyBug(new Vector3(36, 0, 0), false);
		Animator animator = bug.GetComponent<Animator>();
		EngineHost.Step(2);
		animator.Play("Charge");
		EngineHost.Step();

		// A normal that does not point back at the bug leaves Charge Finisher at 0. A frontal
		// normal in OnCollisionStay sets it to 1.
		bug.SendMessage("OnCollisionEnter", Touch(player, Vector3.forward));
		Assert.Equal(0.0f, animator.GetFloat("Charge Finisher"));
		bug.SendMessage("OnCollisionStay", Touch(player, -bug.transform.forward));
		Assert.Equal(1.0f, animator.GetFloat("Charge Finisher"));
		Assert.True(player.IsAlive);
		Assert.Null(player.transform.parent);

		Health health = bug.GetComponent<Health>();
		health.MaxHealth = 5;
		GameObject behind = new GameObject("Behind");
		behind.transform.position = new Vector3(40, 1, 0);
		// A swat from the player, who stands in front at 33, does no damage. A swat from an object
		// at 40, behind the bug at 36, takes one point.
		health.TakeDamage(new DamageInfo { attackingObject = player.gameObject, damageType = DamageInfo.DamageType.Swatter_MK1 });
		Assert.Equal(5, health.HealthValue);
		health.TakeDamage(new DamageInfo { attackingObject = behind, damageType = DamageInfo.DamageType.Swatter_MK1 });
		Assert.Equal(4, health.HealthValue);
	}

	[Fact]
	public void StunnedBugsDoNothingUntilTheZapWearsOff()
	{
		Health player = Player(new Vector3(33, 1, 0), 1);
		LadyBug bug = GamePrefabs.PlaceLadyBug(new Vector3(36, 0, 0), false);
		ElectrocutionEffect zap = bug.GetComponent<ElectrocutionEffect>();
		zap.m_zapTime = 0.5f;
		Health health = bug.GetComponent<Health>();
		health.MaxHealth = 5;
		health.TakeDamage(new DamageInfo { attackingObject = player.gameObject, damageType = DamageInfo.DamageType.Zapper_MK1 });
		Assert.Equal(4, health.HealthValue);
		Animator animator = bug.GetComponent<Animator>();
		// At 0.4 s of the 0.5 s zap, the bug has neither moved nor charged. At 0.6 s the charge
		// request is back.
		EngineHost.Run(0.4f);
		Assert.False(animator.GetBool("Charge"));
		Assert.Equal(36.0f, bug.transform.position.x);
		EngineHost.Run(0.2f);
		Assert.True(animator.GetBool("Charge"));
		animator.Play("Charge");
		EngineHost.Step();
		// A zap started during the charge must stop the frontal hit from killing the player.
		zap.OnBeginZap();
		bug.SendMessage("OnCollisionEnter", Touch(player, -bug.transform.forward));
		Assert.True(player.IsAlive);

		PillBug pill = GamePrefabs.PlacePillBug(new Vector3(50, 0, 0), false);
		pill.GetComponent<ElectrocutionEffect>().m_zapTime = 0.5f;
		player.transform.position = new Vector3(47, 1, 0);
		Transform ball = Curl(pill);
		// After the curl, the player is moved away so the ball is not held by its sensor.
		player.transform.position = new Vector3(33, 1, 0);
		Attack attack = ball.GetComponent<PillBugCurledUp>().m_attack;
		EngineHost.Run(0.8f);
		// The zap comes 0.8 s after the curl. For 0.3 s the ball has no attack and does not move.
		// By 0.6 s, past the 0.5 s zap time, the attack is back and the ball has rolled more than
		// 0.5 left.
		pill.TakeDamage(new DamageInfo { damageType = DamageInfo.DamageType.Zapper_MK1 });
		float x = ball.position.x;
		EngineHost.Run(0.3f);
		Assert.False(attack.IsAttackEnabled());
		Assert.Equal(x, ball.position.x);
		EngineHost.Run(0.3f);
		Assert.True(attack.IsAttackEnabled());
		Assert.True(ball.position.x < x - 0.5f);
	}

	[Fact]
	public void LeechHangsOnUnderItsLedgeUntilThePlayerIsUnderItThenDropsAndLands()
	{
		Health player = Player(new Vector3(37.5f, 1, 0), 1);
		// The ledge spans x 38 to 42, and its underside is at y 5, where the hanging leech is
		// placed.
		GamePrefabs.Box("Ledge", new Vector3(40, 6, 0), new Vector3(4, 2, 4)).gameObject.layer = LayerMask.NameToLayer("Terrain");
		Leech hanging = GamePrefabs.PlaceLeech(new Vector3(40, 5, 0));
		// The half turn about x hangs the leech upside down under the ledge.
		hanging.transform.Rotate(180, 0, 0);
		Leech falling = GamePrefabs.PlaceLeech(new Vector3(45, 3, 0));
		Animator fallingAnimator = falling.GetComponent<Animator>();
		fallingAnimator.SetBool("Drop", true);

		EngineHost.Run(1.0f);
		// With the player at 37.5, outside the ledge's 38 to 42, the hanging leech stays put. The
		// leech placed with Drop set falls to y 0 and clears Drop.
		Assert.Equal(5.0f, hanging.transform.position.y);
		Assert.False(hanging.GetComponent<Animator>().GetBool("Drop"));
		Assert.Equal(0.0f, falling.transform.position.y);
		Assert.False(fallingAnimator.GetBool("Drop"));

		// Moving the player under the ledge raises Drop within one step. A second later the leech
		// is on the ground, upright, with Drop cleared.
		player.transform.position = new Vector3(41.5f, 1, 0);
		EngineHost.Step();
		Assert.True(hanging.GetComponent<Animator>().GetBool("Drop"));
		EngineHost.Run(1.0f);
		Assert.Equal(0.0f, hanging.transform.position.y);
		Assert.True(hanging.transform.up.y > 0.99f);
		Assert.False(hanging.GetComponent<Animator>().GetBool("Drop"));
	}

	[Fact]
	public void PillBugWaitsAgainEachTimeItsSensorSeesThePlayer()
	{
		Health player = Player(new Vector3(57, 1, 0), 1);
		PillBug pill = GamePrefabs.PlacePillBug(new Vector3(60, 0, 0), false);
		Transform ball = Curl(pill);
		float x = ball.position.x;
		player.transform.position = new Vector3(40, 1, 0);
		Attack attack = ball.GetComponent<PillBugCurledUp>().m_attack;
		// 0.4 s with the player gone, then the player is back in the sensor for another 0.4 s. The
		// ball has still not moved or attacked. It starts within the next 0.2 s, so the sensor
		// seeing the player again restarts the wait.
		EngineHost.Run(0.4f);
		player.transform.position = new Vector3(57, 1, 0);
		EngineHost.Run(0.4f);
		Assert.False(attack.IsAttackEnabled());
		Assert.Equal(x, ball.position.x, 3);
		EngineHost.Run(0.2f);
		Assert.True(attack.IsAttackEnabled());
		Assert.True(ball.position.x < x - 0.1f);
	}

	[Fact]
	public void MantisWalksWaitsAndTakesOverOnlyOnceTurned()
	{
		Health player = Player(new Vector3(0, 1, 0), 3);
		Wall(104.5f);
		Mantis mantis = GamePrefabs.PlaceMantis(new Vector3(100, 0, 0), true);
		AIBehaviors ai = mantis.GetComponent<AIBehaviors>();
		BugMotor motor = mantis.GetComponent<BugMotor>();
		Animator animator = mantis.GetComponent<Animator>();
		ai.m_walkSeconds = 1.0f;
		ai.m_waitSeconds = 0.5f;
		// At speed 2 for one second, the mantis is expected about two units on, near 102, when it
		// switches to Wait.
		motor.m_walkSpeed = 2.0f;
		EngineHost.Run(0.5f);
		Assert.True(animator.GetBool("Walking"));
		EngineHost.Run(0.75f);
		Assert.Equal(AIBehaviors.State.Wait, ai.CurrentState);
		Assert.False(animator.GetBool("Walking"));
		Assert.InRange(mantis.transform.position.x, 101.9f, 102.1f);
		StepUntil(() => motor.TurningAround);
		// It turns near 103, about a unit before the wall's face at 104.
		Assert.InRange(mantis.transform.position.x, 102.9f, 103.1f);

		BoxCollider sensor = mantis.transform.Find("Attack").GetComponent<BoxCollider>();
		// Each step puts the player at the centre of the attack sensor. During the turn, the AI
		// must not take over. From the second step on, it reports the player in range; the first
		// step has not yet seen the player there.
		for (int i = 0; motor.TurningAround; ++i)
		{
			Assert.NotEqual(AIBehaviors.State.External, ai.CurrentState);
			Assert.True(i == 0 || ai.PlayerInAttackRange);
			player.transform.position = sensor.bounds.center;
			EngineHost.Step();
		}
		Assert.Equal(AIBehaviors.State.External, ai.CurrentState);
		// Taking over does not hurt the player on its own frame. The next step takes one of 3
		// points.
		Assert.Equal(3, player.HealthValue);
		EngineHost.Step();
		Assert.Equal(2, player.HealthValue);
	}
}
