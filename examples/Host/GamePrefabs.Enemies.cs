using UnityEngine;

/// <summary>
/// The ground enemies as the editor would place them: each bug stands with its feet at the given
/// position, facing right or left along the level, with its sensors and attack zones as children.
/// Each builder wakes what it builds once all of it is set up, as a loaded scene does.
/// </summary>
public static partial class GamePrefabs
{
	/// <summary>
	/// One pill bug, one ladybug and one leech on the garden's ground, past the checkpoint.
	/// </summary>
	public static void GardenEnemies()
	{
		PlacePillBug(new Vector3(27, 0, 0), false);
		PlaceLadyBug(new Vector3(30, 0, 0), false);
		PlaceLeech(new Vector3(40, 0, 0));
	}

	/// <summary>
	/// A body on the "Enemy" layer, its box standing on the feet, and a Mecanim animator in its
	/// default state.
	/// </summary>
	static GameObject Bug(string name, Vector3 position, bool faceRight, Vector3 size, string defaultState)
	{
		BoxCollider body = Box(name, position, size);
		body.center = new Vector3(0, size.y * 0.5f, 0);
		body.transform.rotation = Quaternion.Euler(0, faceRight ? 90 : 270, 0);
		body.tag = "Enemy";
		body.gameObject.layer = LayerMask.NameToLayer("Enemy");
		body.gameObject.AddComponent<Animator>().Play(defaultState);
		body.gameObject.AddComponent<BugMotor>();
		return body.gameObject;
	}

	/// <summary>
	/// Tells the receiver when the bug's animator begins and ends a transition.
	/// </summary>
	static void AnimatorEvents(GameObject bug, GameObject receiver)
	{
		AnimatorEventGenerator events = bug.AddComponent<AnimatorEventGenerator>();
		EngineHost.SetField(events, "m_animatorToMonitor", bug.GetComponent<Animator>());
		EngineHost.SetField(events, "m_messageReceiver", receiver);
	}

	/// <summary>
	/// A child that turns with the bug.
	/// </summary>
	static GameObject Part(GameObject owner, string name)
	{
		GameObject part = Child(owner, name);
		part.transform.localRotation = Quaternion.identity;
		return part;
	}

	static BoxCollider Trigger(GameObject owner, string name, Vector3 center, Vector3 size)
	{
		BoxCollider box = Part(owner, name).AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = true;
		return box;
	}

	/// <summary>
	/// A trigger in the owner's own axes (z ahead) that tells the receiver when the player enters
	/// and leaves it.
	/// </summary>
	static GameObject Sensor(GameObject owner, string name, Vector3 center, Vector3 size, GameObject receiver)
	{
		BoxCollider box = Trigger(owner, name, center, size);
		ObjectSensor sensor = box.gameObject.AddComponent<ObjectSensor>();
		sensor.sensorName = name;
		sensor.tagToDetect = "Player";
		sensor.m_objectToMessage = receiver != null ? receiver : box.gameObject;
		return box.gameObject;
	}

	/// <summary>
	/// A trigger that hits the player for one point while it is enabled.
	/// </summary>
	static Attack AttackZone(GameObject owner, string name, Vector3 center, Vector3 size)
	{
		Attack attack = Trigger(owner, name, center, size).gameObject.AddComponent<Attack>();
		attack.m_damageInfo = new DamageInfo { damageType = DamageInfo.DamageType.Bug, damageAmount = 1 };
		attack.m_tagsToAttack = new[] { "Player" };
		return attack;
	}

	public static LadyBug PlaceLadyBug(Vector3 position, bool faceRight)
	{
		LadyBug ladyBug = null;
		EngineHost.Build(() =>
		{
			GameObject bug = Bug("LadyBug", position, faceRight, new Vector3(1, 1, 1.5f), "Idle");
			bug.AddComponent<IdleWanderState>();
			bug.AddComponent<ElectrocutionEffect>();
			bug.AddComponent<Health>();
			ladyBug = bug.AddComponent<LadyBug>();
			ladyBug.m_grabPoint = Part(bug, "Grab Point").transform;
			ladyBug.m_grabPoint.localPosition = new Vector3(0, 0.5f, 1);
			ladyBug.m_chargeDetector = Sensor(bug, "Charge", new Vector3(0, 1, 3.5f), new Vector3(1, 2, 5), null).AddComponent<DetectPlayer>();
		});
		return ladyBug;
	}

	public static Mantis PlaceMantis(Vector3 position, bool faceRight)
	{
		Mantis mantis = null;
		EngineHost.Build(() =>
		{
			GameObject bug = Bug("Mantis", position, faceRight, new Vector3(1, 2, 1.5f), "Walk");
			bug.AddComponent<Health>();
			AIBehaviors behaviors = bug.AddComponent<AIBehaviors>();
			behaviors.m_attacks = new[] { AttackZone(bug, "Claws", new Vector3(0, 1, 1.5f), new Vector3(1.2f, 1.5f, 1)) };
			Sensor(bug, "Attack", new Vector3(0, 1, 1.5f), new Vector3(1, 2, 2), bug);
			mantis = bug.AddComponent<Mantis>();
		});
		return mantis;
	}

	/// <summary>
	/// A leech on the ground; turned over (Rotate(180, 0, 0)) it hangs under a ledge.
	/// </summary>
	public static Leech PlaceLeech(Vector3 position)
	{
		Leech leech = null;
		EngineHost.Build(() =>
		{
			GameObject bug = Bug("Leech", position, false, new Vector3(1, 0.8f, 1.5f), "Idle");
			bug.AddComponent<Health>();
			AnimatorEvents(bug, bug);
			Sensor(bug, "Attack", new Vector3(0, 0.4f, 0), new Vector3(1, 0.8f, 3.5f), bug);
			leech = bug.AddComponent<Leech>();
			leech.m_fallRange = 2.0f;
		});
		return leech;
	}

	/// <summary>
	/// The walking form and the rolling ball under one root, the ball switched off by the PillBug.
	/// Only the root is tagged "Enemy", so the game's object manager switches the bug on and off whole.
	/// </summary>
	public static PillBug PlacePillBug(Vector3 position, bool faceRight)
	{
		PillBug pillBug = null;
		EngineHost.Build(() =>
		{
			GameObject root = new GameObject("PillBug");
			root.tag = "Enemy";
			root.transform.position = position;
			root.transform.rotation = Quaternion.Euler(0, faceRight ? 90 : 270, 0);
			root.AddComponent<ElectrocutionEffect>();
			pillBug = root.AddComponent<PillBug>();

			pillBug.m_openRoot = Bug("Open", position, faceRight, new Vector3(1, 1, 2), "Walk");
			pillBug.m_openRoot.transform.parent = root.transform;
			pillBug.m_openRoot.tag = "Untagged";
			pillBug.m_openRoot.AddComponent<AIBehaviors>();
			AnimatorEvents(pillBug.m_openRoot, root);
			Sensor(pillBug.m_openRoot, "Charge", new Vector3(0, 1, 3), new Vector3(1, 2, 5), root);

			GameObject ball = Bug("Closed", position, faceRight, Vector3.one, "Ball");
			ball.transform.parent = root.transform;
			ball.tag = "Untagged";
			AnimatorEvents(ball, root);
			ball.AddComponent<Rigidbody>();
			ball.GetComponent<BugMotor>().m_detectOnly = true;
			Sensor(ball, "Charge Sensor", new Vector3(0, 1, 3), new Vector3(1, 2, 5), ball);
			PillBugCurledUp curled = ball.AddComponent<PillBugCurledUp>();
			curled.m_pillBugRoot = pillBug;
			curled.m_mainJoint = Part(ball, "Joint");
			curled.m_attack = AttackZone(ball, "Attack", new Vector3(0, 0.5f, 0), new Vector3(1.2f, 1.2f, 1.2f));
			pillBug.m_closedRoot = ball;
		});
		return pillBug;
	}
}
