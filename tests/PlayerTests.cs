/*
 * Drives the player through axis and button input and checks walking, jumping, crouching, cutscene
 * lockout, both weapons and death. Footing is attached to the ground and logs the landing and
 * leaving messages the player sends, keeping the impact force of the last landing.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Notes what the player tells the ground it stands on.</summary>
public class Footing : MonoBehaviour
{
	/// <summary>
	/// Message names in arrival order, so tests can check both which were sent and their sequence.
	/// </summary>
	public List<string> messages = new List<string>();
	public float impact;

	void ObjectHasLanded(LandedParams landed) { messages.Add("ObjectHasLanded"); impact = landed.impactForce; }
	void ObjectHasLeft(GameObject left) { messages.Add("ObjectHasLeft"); }
	void PlayerHasLanded(PlayerPlatformerController player) { messages.Add("PlayerHasLanded"); }
	void PlayerHasLeft(PlayerPlatformerController player) { messages.Add("PlayerHasLeft"); }
}

public class PlayerTests : GameTest
{
	[Fact]
	public void PlayerWalksJumpsAndTellsTheGround()
	{
		GameObject player = Stage(() => { });
		Footing ground = GameObject.Find("Ground").AddComponent<Footing>();

		EngineHost.SetAxis("Horizontal", 1.0f);
		EngineHost.Run(0.5f);
		EngineHost.SetAxis("Horizontal", 0.0f);
		// Half a second at full axis moves the player 3 units, 6 units per second, while it keeps
		// standing at y = 1 and faces +x.
		Assert.Equal(3.0f, player.transform.position.x, 1);
		Assert.Equal(1.0f, player.transform.position.y, 2);
		Assert.True(player.transform.forward.x > 0.99f);

		Press("Jump");
		EngineHost.Run(0.3f);
		Assert.True(player.transform.position.y > 2.0f);
		EngineHost.Run(2.0f);
		Assert.Equal(1.0f, player.transform.position.y, 2);
		// Jumping sends the object and player leave messages in that order, then landing sends the
		// object and player landed messages.
		Assert.Equal(new[] { "ObjectHasLeft", "PlayerHasLeft", "ObjectHasLanded", "PlayerHasLanded" }, ground.messages);
		// The impact force is negative and about -10 for this jump.
		Assert.InRange(ground.impact, -11.0f, -9.0f);
	}

	[Fact]
	public void CrouchZonesAndCutscenesTakeOverTheControls()
	{
		// A trigger box at x = 3 marks a low ceiling where the player must stay crouched.
		GameObject player = Stage(() => GamePrefabs.Box("Low Ceiling", new Vector3(3, 1, 0), new Vector3(1, 2, 4), true).gameObject.AddComponent<CrouchTrigger>());
		Animator animator = player.GetComponent<Animator>();
		EngineHost.SetAxis("Vertical", -1.0f);
		EngineHost.Step();
		Assert.True(animator.GetBool("Crouch"));
		EngineHost.SetAxis("Vertical", 0.0f);
		player.transform.position = new Vector3(3, 1, 0);
		// Inside the trigger the crouch holds after input is released; outside it the crouch ends.
		EngineHost.Step(2);
		Assert.True(animator.GetBool("Crouch"));
		player.transform.position = new Vector3(-3, 1, 0);
		EngineHost.Step(2);
		Assert.False(animator.GetBool("Crouch"));

		USSequencer talk = Make<USSequencer>("Talk");
		talk.Duration = 0.5f;
		talk.Play();
		// For the 0.5 s sequence the held left input does nothing, so x stays -3; once it ends,
		// the same input moves the player.
		Game.BeginGuzeAudio(talk, true);
		EngineHost.SetAxis("Horizontal", -1.0f);
		EngineHost.Run(0.4f);
		Assert.Equal(-3.0f, player.transform.position.x, 2);
		EngineHost.Run(0.4f);
		Assert.True(player.transform.position.x < -3.5f);
	}

	[Fact]
	public void FireZapsAndSwatSwingsTheSwatter()
	{
		// Zapper type 2 is stored before staging; the beam checked later is the child named Beam
		// MK3.
		PlayerProfile.SetValue("CharInfo/ZapperType", 2);
		Health enemy = null;
		GameObject player = Stage(() => enemy = Enemy("Enemy", new Vector3(1.8f, 1, 0)));
		EngineHost.SetAxis("Horizontal", 1.0f);
		EngineHost.Step();
		EngineHost.SetAxis("Horizontal", 0.0f);

		Press("Swat");
		EngineHost.Run(0.5f);
		// One swat takes the enemy from its starting health to 4, and the attack is off again
		// within half a second.
		Assert.Equal(4, enemy.HealthValue);
		Assert.False(player.GetComponentInChildren<Attack>().IsAttackEnabled());

		Press("Fire");
		// Fire does nothing until the current character has a zapper.
		Assert.Equal(4, enemy.HealthValue);
		Game.GetCurrentCharacterInfo().HasZapper = true;
		EngineHost.SetButton("Fire", true);
		EngineHost.Run(0.2f);
		Transform zapper = player.transform.Find("Zapper");
		Assert.True(zapper.Find("Beam MK3").gameObject.activeSelf);
		Assert.True(player.transform.Find("Zapper Glow").gameObject.activeSelf);
		// While firing, the right-hand IK goal is placed on the enemy.
		Assert.True(Vector3.Distance(enemy.transform.position, player.GetComponent<Animator>().GetIKPosition(AvatarIKGoal.RightHand)) < 0.01f);
		EngineHost.SetButton("Fire", false);
		EngineHost.Step(2);

		// The zap damage of one lands after the button is released, and the beam and glow turn
		// off.
		Assert.Equal(3, enemy.HealthValue);
		Assert.False(zapper.Find("Beam MK3").gameObject.activeSelf);
		Assert.False(player.transform.Find("Zapper Glow").gameObject.activeSelf);
	}

	[Fact]
	public void DeadPlayerStops()
	{
		GameObject player = Stage(() => { });
		// A killed player ignores movement input and stays at x = 0.
		player.SendMessage("Kill", DamageInfo.DamageType.Water);
		EngineHost.SetAxis("Horizontal", 1.0f);
		EngineHost.Run(0.5f);
		Assert.Equal(0.0f, player.transform.position.x);
	}
}
