/*
 * Tests drive animation helper scripts through the stub engine and check what they send or draw.
 * Each test makes scene objects with Make, or builds a prefab with EngineHost.Prefab, and advances
 * frames with EngineHost.Step. The tests then assert on the messages a Recorder script noted or on
 * a renderer's material. Private fields of a script under test are set by name with
 * EngineHost.SetField inside EngineHost.Build.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Notes every message it gets, by name.</summary>
public class Recorder : MonoBehaviour
{
	/// <summary>
	/// Parallel to values: entry i of values is the argument that came with messages[i], or null
	/// for OnPause and OnResume, which take none.
	/// </summary>
	public List<string> messages = new List<string>();
	public List<object> values = new List<object>();

	void Note(string name, object value)
	{
		messages.Add(name);
		values.Add(value);
	}

	/// <summary>
	/// Every handler has at most one parameter, which is what the stub's Messages.Find keeps; a
	/// method with more would never be called.
	/// </summary>
	void OnBeginAnimationTransition(AnimationEventInfo info) { Note("OnBeginAnimationTransition", info); }
	void OnEndAnimationTransition(AnimationEventInfo info) { Note("OnEndAnimationTransition", info); }
	void SetCrouching(bool crouch) { Note("SetCrouching", crouch); }
	void OnCheckPointEntered(Checkpoint checkpoint) { Note("OnCheckPointEntered", checkpoint); }
	void OnObjectSpawned(GameObject spawned) { Note("OnObjectSpawned", spawned); }
	void OnCollection(Collectible collectible) { Note("OnCollection", collectible); }
	void OnPause() { Note("OnPause", null); }
	void OnResume() { Note("OnResume", null); }
	void OnAttackZoneEntered(Attack attack) { Note("OnAttackZoneEntered", attack); }
	void OnAttackZoneExited(Attack attack) { Note("OnAttackZoneExited", attack); }
	void OnAttackHit(Attack attack) { Note("OnAttackHit", attack); }
	void OnDamageTaken(DamageInfo info) { Note("OnDamageTaken", info); }
	void OnDead(DamageInfo info) { Note("OnDead", info); }
}

public class AnimationHelperTests : WorldTest
{
	[Fact]
	public void TransitionMessagesComeOncePerTransition()
	{
		Animator animator = Make<Animator>("Bug");
		Recorder receiver = Make<Recorder>("Receiver");
		animator.Play("Idle");
		EngineHost.Build(() =>
		{
			AnimatorEventGenerator generator = animator.gameObject.AddComponent<AnimatorEventGenerator>();
			EngineHost.SetField(generator, "m_animatorToMonitor", animator);
			EngineHost.SetField(generator, "m_messageReceiver", receiver.gameObject);
		});
		EngineHost.Step();

		animator.CrossFade("Walk", 0.1f);
		EngineHost.Step(10);

		// Exactly two messages over ten steps, one begin and one end for the single CrossFade, so
		// neither message may repeat on later frames of the transition.
		Assert.Equal(new[] { "OnBeginAnimationTransition", "OnEndAnimationTransition" }, receiver.messages);
		AnimationEventInfo begin = (AnimationEventInfo)receiver.values[0];
		// The expected hashes are of the full "Base Layer."-prefixed state paths, so nameHash has
		// to carry the layer-qualified name and not the bare state name.
		Assert.Equal(Animator.StringToHash("Base Layer.Walk"), begin.NextStateInfo.nameHash);
		Assert.Equal(Animator.StringToHash("Base Layer.Idle"), begin.CurrentStateInfo.nameHash);
	}

	[Fact]
	public void RandomizerPicksByWeight()
	{
		AnimationClip common = new AnimationClip(), rare = new AnimationClip();
		AnimSelectInfo[] choices = { new AnimSelectInfo { m_animClip = common, m_weight = 3 }, new AnimSelectInfo { m_animClip = rare, m_weight = 1 } };
		AnimationRandomizer randomizer = new AnimationRandomizer();
		// A fixed seed makes the 4000 draws below repeat exactly from run to run.
		Random.seed = 7;

		// Before AddRandomArray registers these choices, WeightRandomize returns null for them.
		Assert.Null(randomizer.WeightRandomize(choices));
		randomizer.AddRandomArray(choices);
		int rareCount = 0;
		for (int i = 0; i < 4000; ++i)
		{
			rareCount += randomizer.WeightRandomize(choices) == rare ? 1 : 0;
		}

		// Weights 3 and 1 give the rare clip a quarter share: 4000 × 1/4 = 1000 expected, and the
		// range allows 150 either way.
		Assert.InRange(rareCount, 850, 1150);
		AnimSelectInfo[] none = { new AnimSelectInfo { m_animClip = common, m_weight = 0 } };
		randomizer.AddRandomArray(none);
		// A set whose weights add up to zero returns null even after it has been registered.
		Assert.Null(randomizer.WeightRandomize(none));
	}

	[Fact]
	public void SpriteSheetCopiesFollowTimeWithTheirOwnOffsets()
	{
		GameObject prefab = EngineHost.Prefab(null, go =>
		{
			go.AddComponent<MeshRenderer>().material = new Material();
			AnimatedTextureExtendedUV sheet = go.AddComponent<AnimatedTextureExtendedUV>();
			sheet.colCount = 2;
			sheet.rowCount = 4;
			sheet.totalCells = 6;
			sheet.fps = 10;
		});
		Renderer first = ((GameObject)Object.Instantiate(prefab)).renderer;
		GameObject second = (GameObject)Object.Instantiate(prefab);
		// Only the second copy gets rowNumber 1; the first keeps the prefab's value, so the two
		// offsets below show that each clone holds its own state.
		second.GetComponent<AnimatedTextureExtendedUV>().rowNumber = 1;

		// The comment below speaks of 0.32 s, which puts each of these 16 steps at 0.02 s.
		EngineHost.Step(16);

		// 0.32 s at 10 fps is cell 3: column 1 of the second row; rowNumber moves the second copy down one more row.
		Assert.Equal(new Vector2(0.5f, 0.5f), first.material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.5f, 0.25f), second.renderer.material.GetTextureOffset("_MainTex"));
		// Scale is one cell: 1 / colCount = 1/2 across and 1 / rowCount = 1/4 down.
		Assert.Equal(new Vector2(0.5f, 0.25f), second.renderer.material.GetTextureScale("_MainTex"));
	}

	[Fact]
	public void CrouchTriggerTellsWhoEntersAndLeaves()
	{
		BoxCollider zone = Make<BoxCollider>("Low Ceiling");
		zone.isTrigger = true;
		zone.gameObject.AddComponent<CrouchTrigger>();
		Recorder player = Make<Recorder>("Player");
		player.gameObject.AddComponent<BoxCollider>();
		// The zone sits at the origin, and the player starts five units away and outside it. The
		// moves below make the player enter on the second step and leave on the third.
		player.transform.position = new Vector3(5, 0, 0);

		EngineHost.Step();
		player.transform.position = Vector3.zero;
		EngineHost.Step();
		player.transform.position = new Vector3(5, 0, 0);
		EngineHost.Step();

		// Values keep SetCrouching's arguments in order: true on entering and false on leaving,
		// with nothing sent on the first step while the player is still outside.
		Assert.Equal(new object[] { true, false }, player.values.ToArray());
	}
}
