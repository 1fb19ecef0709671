/*
 * Checks the side-scrolling camera, the camera shake and the object tracker, in the garden level
 * or on bare objects. Walk holds the horizontal axis, releases it, then waits four seconds so the
 * camera settles before Near compares positions.
 */
using UnityEngine;
using Xunit;

public class CameraTests : GameTest
{
	static void Walk(float direction, float seconds)
	{
		EngineHost.SetAxis("Horizontal", direction);
		EngineHost.Run(seconds);
		EngineHost.SetAxis("Horizontal", 0.0f);
		EngineHost.Run(4.0f);
	}

	[Fact]
	public void CameraLeadsThePlayerWithinItsWindow()
	{
		Load(GamePrefabs.GardenLevel);
		Transform player = Game.PlayerObject.transform;
		Transform view = ((SideScrollerCamera)Object.FindObjectOfType(typeof(SideScrollerCamera))).transform;

		Walk(1.0f, 2.0f);
		// After walking right the view rests at the player plus (3, 2, -10); walking left flips
		// the lead to -3 on x.
		Near(player.position + new Vector3(3, 2, -10), view.position, 0.01f);
		Walk(-1.0f, 3.0f);
		Near(player.position + new Vector3(-3, 2, -10), view.position, 0.01f);
	}

	[Fact]
	public void BiasesShiftTheViewAndTheLargestWins()
	{
		Load(GamePrefabs.GardenLevel);
		Vector3 player = Game.PlayerObject.transform.position;
		SideScrollerCamera view = (SideScrollerCamera)Object.FindObjectOfType(typeof(SideScrollerCamera));
		object door = new object(), ledge = new object(), sky = new object();

		// Each owner keeps only its latest right bias, so ledge counts 0.5, and the largest bias
		// wins, door's 1, giving x + 1. The up bias of 2 lifts y from +2 to +4, and the out bias
		// of 2 takes z from -10 to -20.
		view.AddUpBias(door, 2.0f);
		view.AddRightBias(door, 1.0f);
		view.AddRightBias(ledge, 4.0f);
		view.AddRightBias(ledge, 0.5f);
		view.AddOutBias(sky, 2.0f);
		EngineHost.Run(4.0f);
		Near(player + new Vector3(1, 4, -20), view.transform.position, 0.01f);

		// With door and sky removed, only ledge's 0.5 is left on x. With SingleJump set, the
		// height stays at player y + 4 even though no up bias remains.
		view.RemoveRightBias(door);
		view.RemoveUpBias(door);
		view.RemoveOutBias(sky);
		view.SingleJump = true;
		EngineHost.Run(4.0f);
		Near(new Vector3(player.x + 0.5f, player.y + 4, -10), view.transform.position, 0.01f);
	}

	[Fact]
	public void ShakeDiesDownAtItsDampingRate()
	{
		CameraShakeAnimation shake = null;
		EngineHost.Build(() =>
		{
			shake = Make<CameraShakeAnimation>("Chase Camera");
			shake.transform.localPosition = new Vector3(0, 5, 0);
			// A single y axis with one oscillation a second, amplitude 1, damping 2 and a 2 second
			// duration; until the shake is triggered the camera stays at rest at y 5.
			shake.m_shakeAxes = new[] { new CameraShakeAnimation.AdjustableSinWave { axis = Vector3.up, oscillationsPerSec = 1, amplitude = 1, damping = 2, duration = 2 } };
		});
		EngineHost.Step();
		Assert.Equal(new Vector3(0, 5, 0), shake.transform.localPosition);

		// At strength 1, y a quarter second in must be 0.4 to 0.5 above rest, below the full
		// amplitude, and by 0.76 s it must be back at 5 within 0.001. The trigger with no argument
		// must swing 2.5 to 3.5 above rest by 0.12 s.
		shake.OnTriggerShake(1.0f);
		EngineHost.Run(0.26f);
		Assert.InRange(shake.transform.localPosition.y, 5.4f, 5.5f);
		EngineHost.Run(0.5f);
		Assert.Equal(5.0f, shake.transform.localPosition.y, 3);

		shake.OnTriggerShake();
		EngineHost.Run(0.12f);
		Assert.InRange(shake.transform.localPosition.y, 7.5f, 8.5f);
	}

	[Fact]
	public void TrackerKeepsItsOffsetInTheTargetsAxes()
	{
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(1, 2, 3);
		target.rotation = Quaternion.Euler(0, 90, 0);
		target.localScale = new Vector3(3, 3, 3);
		ObjectTracker tracker = Make<ObjectTracker>("Sparks");
		// The offset (0, 0, 2) is taken in the target's axes: a 90° turn about y makes it (2, 0,
		// 0), and the scale of 3 is not applied. The expected position is therefore (1, 2, 3) +
		// (2, 0, 0) = (3, 2, 3).
		tracker.m_offsetRelativeToTarget = new Vector3(0, 0, 2);
		tracker.SetTarget(target);

		EngineHost.Step();

		Near(new Vector3(3, 2, 3), tracker.transform.position, 1e-4f);
	}
}
