/*
 * Builds small scenes from boxes and patrol routes and checks moving, conveyor, water and bending
 * platforms, checkpoints, path following and patrol-route stepping. Route parents one PatrolPoint
 * child per position under a new PatrolRoute, and Platform places a box whose top face sits at the
 * given point. Most tests build inside Stage, which returns the player, then advance time with
 * EngineHost.Run or Step and assert positions.
 */
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest
{
	static PatrolRoute Route(params Vector3[] points)
	{
		PatrolRoute route = new GameObject("Route").AddComponent<PatrolRoute>();
		foreach (Vector3 point in points)
		{
			PatrolPoint patrolPoint = GamePrefabs.Child<PatrolPoint>(route.gameObject, "Point");
			patrolPoint.transform.position = point;
			route.patrolPoints.Add(patrolPoint);
		}
		return route;
	}

	static T Platform<T>(Vector3 top, float width) where T : Component
	{
		// The box is 1 unit tall with its centre half a unit below top, so its upper face lies
		// exactly at top.y; it is 4 units deep.
		return GamePrefabs.Box(typeof(T).Name, top - new Vector3(0, 0.5f, 0), new Vector3(width, 1, 4)).gameObject.AddComponent<T>();
	}

	[Fact]
	public void TriggeredPlatformRunsOnceLandedAndResetsAfterBeingLeft()
	{
		// Declared outside the build lambda so the test can reach the platform once Stage has run
		// it.
		PlayerTriggeredPlatform platform = null;
		GameObject player = Stage(() =>
		{
			platform = Platform<PlayerTriggeredPlatform>(new Vector3(10, 0, 0), 4);
			// The first route point is the box centre, so a platform resting at the start of its
			// route sits exactly there.
			platform.m_patrolRoute = Route(new Vector3(10, -0.5f, 0), new Vector3(10, 9.5f, 0));
			platform.m_movementSpeed = 2.0f;
			platform.m_playerOffTimeout = 1.0f;
		});
		// With the player elsewhere the platform must not leave its first point.
		EngineHost.Run(0.5f);
		Assert.Equal(new Vector3(10, -0.5f, 0), platform.transform.position);

		player.transform.position = new Vector3(10, 1, 0);
		// At speed 2, one second of standing on it could raise it by up to 2 units; the test only
		// needs it past 0.5.
		EngineHost.Run(1.0f);
		Assert.True(platform.transform.position.y > 0.5f);
		player.transform.position = new Vector3(0, 1, 0);
		// Half a second after the player leaves, still inside the 1 s timeout, the platform has
		// not gone back down.
		EngineHost.Run(0.5f);
		Assert.True(platform.transform.position.y > 1.0f);
		// After 1.1 s off, past the timeout, it is back exactly at the first point.
		EngineHost.Run(0.6f);
		Assert.Equal(new Vector3(10, -0.5f, 0), platform.transform.position);
	}

	[Fact]
	public void ConveyorCarriesThePlayer()
	{
		// The 30-wide belt centred on x = 20 spans x 5 to 35; at speed 5 for one second it carries
		// the player from x 10 to about 15.
		GameObject player = Stage(() => Platform<ConveyorBeltPlatform>(new Vector3(20, 0, 0), 30).m_speed = 5.0f);
		player.transform.position = new Vector3(10, 1, 0);
		EngineHost.Run(1.0f);
		Assert.InRange(player.transform.position.x, 14.8f, 15.1f);
	}

	[Fact]
	public void WaterHoldsSoftLandingsAndGivesWayToHardOnes()
	{
		GameObject player = Stage(() => Platform<WaterPlatform>(new Vector3(20, 0, 0), 10));
		// A 2-unit drop onto water at top y = 0 lets the player stand at y = 1 and live, while an
		// 11-unit drop kills.
		player.transform.position = new Vector3(20, 3, 0);
		EngineHost.Run(1.0f);
		Assert.True(player.GetComponent<Health>().IsAlive);
		Assert.Equal(1.0f, player.transform.position.y, 2);
		player.transform.position = new Vector3(20, 12, 0);
		EngineHost.Run(2.0f);
		Assert.False(player.GetComponent<Health>().IsAlive);

		// With m_canBeWalkedOn off even a half-unit drop is fatal.
		player = Stage(() => Platform<WaterPlatform>(new Vector3(20, 0, 0), 10).m_canBeWalkedOn = false);
		player.transform.position = new Vector3(20, 1.5f, 0);
		EngineHost.Run(0.5f);
		Assert.False(player.GetComponent<Health>().IsAlive);
	}

	[Fact]
	public void PlantBendsTowardThePlayerOnIt()
	{
		AnimationState bend = null;
		GameObject player = Stage(() =>
		{
			// The plant is an Animation holding a clip named BendAnimation, with the PlantBender
			// on a child stem collider; the test reads the clip state's normalizedTime.
			Animation plant = new GameObject("Plant").AddComponent<Animation>();
			plant.AddClip(new AnimationClip(), "BendAnimation");
			bend = plant["BendAnimation"];
			BoxCollider stem = GamePrefabs.Child<BoxCollider>(plant.gameObject, "Stem");
			stem.transform.position = new Vector3(30, -0.5f, 0);
			stem.size = new Vector3(4, 1, 4);
			stem.gameObject.AddComponent<PlantBender>();
		});
		EngineHost.Run(6.0f);
		// With nobody on it the bend settles at 0.5; the player one unit right of the stem centre
		// moves it to 0.75, and leaving brings it back to 0.5.
		Assert.Equal(0.5f, bend.normalizedTime, 2);

		player.transform.position = new Vector3(31, 1, 0);
		EngineHost.Run(6.0f);
		Assert.Equal(0.75f, bend.normalizedTime, 2);
		player.transform.position = new Vector3(0, 1, 0);
		EngineHost.Run(6.0f);
		Assert.Equal(0.5f, bend.normalizedTime, 2);
	}

	[Fact]
	public void CheckpointTakesThePlayerBack()
	{
		Load(GamePrefabs.GardenLevel);
		GameObject player = Game.PlayerObject;
		CheckpointManager checkpoints = player.GetComponent<CheckpointManager>();
		player.transform.position = new Vector3(30, 1, 0);
		checkpoints.MoveObjectToCheckpoint();
		// Before any checkpoint is reached the player returns to (0, 1, 0).
		Assert.Equal(new Vector3(0, 1, 0), player.transform.position);

		player.transform.position = new Vector3(15, 1, 0);
		// Each position is held for a step so the move past the checkpoint at x = 15 is registered
		// before checkpoints are used.
		EngineHost.Step();
		player.transform.position = new Vector3(30, 1, 0);
		EngineHost.Step();
		checkpoints.MoveObjectToCheckpoint();

		Assert.Equal("Checkpoint", checkpoints.ActiveCheckpoint.name);
		Assert.Equal(new Vector3(15, 1, 0), player.transform.position);
	}

	[Fact]
	public void PathFollowerRestoresWhereItWas()
	{
		PathFollow tracker = null;
		// Built without a player, since only the follower's own motion matters.
		EngineHost.Build(() =>
		{
			tracker = Make<PathFollow>("Tracker");
			// Square route with sides of 10 at speed 5: after 2.6 s it has covered 13 units, 10
			// along the bottom edge and 3 up the right one, so the stored position is near (10, 3,
			// 0).
			tracker.m_patrolRoute = Route(Vector3.zero, new Vector3(10, 0, 0), new Vector3(10, 10, 0), new Vector3(0, 10, 0));
			tracker.m_speed = 5.0f;
		});
		EngineHost.Run(2.6f);
		Vector3 stored = tracker.transform.position;
		tracker.StoreCurrentState();
		EngineHost.Run(3.0f);

		// Restoring brings back the heading as well as the position, so the next 0.4 s moves 5 ×
		// 0.4 = 2 units toward (10, 10, 0).
		tracker.RestoreState();
		Assert.Equal(stored, tracker.transform.position);
		Vector3 towardCorner = (new Vector3(10, 10, 0) - stored).normalized;
		Assert.True((tracker.MovementDirection - towardCorner).magnitude < 1e-4f);
		EngineHost.Run(0.4f);
		Assert.True((stored + towardCorner * 2.0f - tracker.transform.position).magnitude < 1e-3f);
	}

	/// <summary>
	/// Records NextPatrolPointIndex after each advance, giving the order the helper visits points.
	/// </summary>
	static int[] Walk(FollowPatrolRouteHelper helper, int steps)
	{
		int[] order = new int[steps];
		for (int i = 0; i < steps; ++i)
		{
			helper.MoveToNextPatrolPoint();
			order[i] = helper.NextPatrolPointIndex;
		}
		return order;
	}

	[Fact]
	public void RoutesLoopPingPongAndReverse()
	{
		PatrolRoute route = null;
		EngineHost.Build(() => route = Route(Vector3.zero, new Vector3(2, 0, 0), new Vector3(4, 0, 0), new Vector3(6, 0, 0)));
		// From (4.9, 3) point 2 at (4,0) is about 3.13 away and point 3 at (6,0) about 3.20, so
		// index 2 wins.
		Assert.Equal(2, route.GetClosestPatrolPoint(new Vector3(4.9f, 3, 0)));

		FollowPatrolRouteHelper loop = new FollowPatrolRouteHelper(route);
		// On a looping route the closest point 0 leaves the last point, 3, as the previous one.
		loop.MoveToClosestPatrolPoint(new Vector3(0.5f, 0, 0));
		Assert.Same(route.patrolPoints[3], loop.PreviousPatrolPoint);
		Assert.Equal(new[] { 1, 2, 3, 0, 1 }, Walk(loop, 5));
		// Reverse swaps direction: after the walk next was 1, so next becomes 0 and the previous
		// point becomes point 1.
		loop.Reverse();
		Assert.Equal(0, loop.NextPatrolPointIndex);
		Assert.Same(route.patrolPoints[1], loop.PreviousPatrolPoint);
		// Walking backwards wraps from 0 to 3 just as the forward walk wrapped from 3 to 0.
		Assert.Equal(new[] { 3, 2, 1, 0, 3 }, Walk(loop, 5));
		Assert.Same(route.patrolPoints[0], loop.PreviousPatrolPoint);

		route.pingPong = true;
		FollowPatrolRouteHelper pingPong = new FollowPatrolRouteHelper(route);
		pingPong.MoveToClosestPatrolPoint(Vector3.zero);
		// Ping-pong turns at each end instead of wrapping: 3 is followed by 2 and 0 by 1.
		Assert.Equal(new[] { 1, 2, 3, 2 }, Walk(pingPong, 4));
		Assert.Same(route.patrolPoints[3], pingPong.PreviousPatrolPoint);
		Assert.Equal(new[] { 1, 0, 1 }, Walk(pingPong, 3));
		Assert.Same(route.patrolPoints[0], pingPong.PreviousPatrolPoint);
	}

	[Fact]
	public void PlatformTurnsWithinOneStepOfEachPoint()
	{
		MoveablePlatform platform = null;
		EngineHost.Build(() =>
		{
			platform = Make<MoveablePlatform>("Lift");
			platform.m_patrolRoute = Route(Vector3.zero, new Vector3(1, 0, 0));
			platform.m_movementSpeed = 1.0f;
		});
		// Starting furthest at 0 and nearest at 1 lets the first steps set real extremes.
		float furthest = 0.0f, nearest = 1.0f;
		for (int i = 0; i < 250; ++i)
		{
			EngineHost.Step();
			furthest = Mathf.Max(furthest, platform.transform.position.x);
			nearest = Mathf.Min(nearest, platform.transform.position.x);
		}
		// Over 250 steps on a 1-unit route at speed 1 the platform reaches within 0.02 of each end
		// but never overshoots, and its speed stays 1.
		Assert.InRange(furthest, 0.98f, 1.0001f);
		Assert.InRange(nearest, -0.0001f, 0.02f);
		Assert.Equal(1.0f, platform.Velocity.magnitude, 3);
	}
}
