/*
 * Exercises the static MathsHelper functions, the random range types, SmoothRandom, CountdownTimer
 * and ReferenceCounter against hand-worked values. Only the SmoothRandom and CountdownTimer tests
 * advance game time through EngineHost; the rest are direct calls.
 */
using UnityEngine;
using Xunit;

public class MathsTests : WorldTest
{
	const float Pi = Mathf.PI;

	[Fact]
	public void MapClampsToTheOutputRangeEitherWay()
	{
		// Map interpolates linearly: 5 is halfway from 0 to 10, so it lands halfway from 100 to
		// 200, at 150.
		Assert.Equal(150f, MathsHelper.Map(5, 0, 10, 100, 200));
		Assert.Equal(200f, MathsHelper.Map(15, 0, 10, 100, 200));
		Assert.Equal(100f, MathsHelper.Map(-5, 0, 10, 100, 200));
		// With a reversed output range the clamp still holds: 15 lies past the input end, so the
		// result is the end value 100, not an extrapolation.
		Assert.Equal(100f, MathsHelper.Map(15, 0, 10, 200, 100));
		Assert.Equal(200f, MathsHelper.Map(-5, 0, 10, 200, 100));
		// An empty input span, 4 to 4, is expected to give the output end value 7 for any input.
		Assert.Equal(7f, MathsHelper.Map(123, 4, 4, 1, 7));
	}

	[Fact]
	public void RangeTestsAreHalfOpen()
	{
		// Boxes include their min corner but exclude the max, so y equal to the max of 1 fails the
		// next check.
		Assert.True(MathsHelper.IsWithinAABB(Vector3.zero, Vector3.zero, Vector3.one));
		Assert.False(MathsHelper.IsWithinAABB(new Vector3(0.5f, 1f, 0.5f), Vector3.zero, Vector3.one));
		// Bounds may be given in either order and the upper one is exclusive, yet when both bounds
		// equal the value the test passes.
		Assert.True(MathsHelper.IsBetween(5f, 10f, 0f));
		Assert.False(MathsHelper.IsBetween(10, 10, 0));
		Assert.True(MathsHelper.IsBetween(10, 10, 10));
		// Per axis the vector form gives no such allowance: y sits on the zero-width 5 to 5 span,
		// so the point is rejected.
		Assert.False(MathsHelper.IsBetween(new Vector3(1, 5, 1), Vector3.zero, new Vector3(2, 5, 2)));
		// Only x and y are tested against the Rect, so z = 99 is ignored, while x = 2 on the
		// rect's far edge is outside.
		Assert.True(MathsHelper.IsWithinRect(new Vector3(1, 1, 99), new Rect(0, 0, 2, 2)));
		Assert.False(MathsHelper.IsWithinRect(new Vector3(2, 1, 0), new Rect(0, 0, 2, 2)));
		Assert.True(MathsHelper.IsClose(1f, 1.5f, 0.5f));
		// A distance of exactly 5 is accepted even with the limit given as -5.
		Assert.True(MathsHelper.IsClose(Vector3.zero, new Vector3(3, 4, 0), -5f));
		// The XZ distance is sqrt(3² + 4.1²) ≈ 5.08, just over 5; y plays no part.
		Assert.False(MathsHelper.IsCloseXZ(Vector3.zero, new Vector3(3, 0, 4.1f), 5f));
		Assert.Equal(5f, MathsHelper.DistanceXZ(new Vector3(0, 5, 0), new Vector3(3, -2, 4)));
		Assert.Equal(new Vector3(2, 0, 1), MathsHelper.ClampVector(new Vector3(3, -1, 1), Vector3.zero, new Vector3(2, 2, 2)));
	}

	[Fact]
	public void AnglesAndRotations()
	{
		// Results are in radians: (1,0,1) gives yaw π/4 from +z toward +x, (0,1,1) gives pitch
		// π/4, and straight up gives pitch π/2 with yaw 0.
		Near(new Vector3(0, Pi / 4, 0), MathsHelper.VectorToPitchYaw(new Vector3(1, 0, 1)));
		Near(new Vector3(Pi / 4, 0, 0), MathsHelper.VectorToPitchYaw(new Vector3(0, 1, 1)));
		Near(new Vector3(Pi / 2, 0, 0), MathsHelper.VectorToPitchYaw(Vector3.up));
		Assert.Equal(45f, MathsHelper.ConvertToAngle(0.5f, 0f), 3);
		Assert.Equal(180f, MathsHelper.ConvertToAngle(0f, 1f), 3);
		Near(new Vector3(-45, -90, 0), MathsHelper.ConvertAccelerometerToPitchYaw(new Vector3(0.5f, 1f, 0f)));
		// The third argument turns forward to +x and the second turns it to -y.
		Near(new Vector3(1, 0, 0), MathsHelper.Vector3Rotate(Vector3.forward, 0f, Pi / 2));
		Near(new Vector3(0, -1, 0), MathsHelper.Vector3Rotate(Vector3.forward, Pi / 2, 0f));
		// The offset from the pivot (1,1) is (1,0); a quarter turn in XY makes it (0,1), so the
		// point ends at (1,2) and keeps z = 3.
		Near(new Vector3(1, 2, 3), MathsHelper.Vector3RotateAroundPointXY(new Vector3(2, 1, 3), new Vector3(1, 1, 0), Pi / 2));
	}

	[Fact]
	public void RangesDrawInsideAndTestHalfOpen()
	{
		RangeFloat floats = new RangeFloat { min = 1, max = 2 };
		RangeInt ints = new RangeInt { min = 1, max = 3 };
		RangeVector3 vectors = new RangeVector3 { min = Vector3.zero, max = Vector3.one };
		// 200 unseeded draws check the bounds: floats and vectors may reach both ends, while ints
		// stay below max, so only 1 and 2 appear.
		for (int i = 0; i < 200; ++i)
		{
			Assert.InRange(floats.GetRandom(), 1f, 2f);
			Assert.InRange(ints.GetRandom(), 1, 2);
			Vector3 v = vectors.GetRandom();
			Assert.True(v.x >= 0 && v.x <= 1 && v.y >= 0 && v.y <= 1 && v.z >= 0 && v.z <= 1);
		}
		// When min equals max the only possible draw is that value.
		Assert.Equal(4, new RangeInt { min = 4, max = 4 }.GetRandom());
		Assert.False(floats.InRange(2f));
		Assert.True(ints.InRange(1));
		Assert.False(ints.InRange(3));
		Assert.False(vectors.InRange(new Vector3(0.5f, 1f, 0.5f)));
	}

	[Fact]
	public void SmoothRandomFollowsGameTime()
	{
		// Stepping 100 frames first moves game time away from its start before sampling.
		EngineHost.Step(100);
		Vector3 first = SmoothRandom.GetVector3(50f);
		float value = SmoothRandom.Get(50f);

		// Repeated calls in the same frame return identical values, so the noise depends on game
		// time, not on call count.
		Assert.Equal(first, SmoothRandom.GetVector3(50f));
		Assert.Equal(value, SmoothRandom.Get(50f));
		Assert.NotEqual(first.x, first.y);
		EngineHost.Step();
		Vector3 next = SmoothRandom.GetVector3(50f);
		Assert.NotEqual(first, next);
		// One frame later the vector has changed, but by less than 0.2, which is the smoothness
		// the test relies on.
		Assert.True((next - first).magnitude < 0.2f);
	}

	[Fact]
	public void CountdownReportsOnlyTheExpiryFrame()
	{
		CountdownTimer timer = new CountdownTimer(0.05f);
		// A default-constructed timer counts as already expired.
		Assert.True(new CountdownTimer().IsExpired());
		Assert.False(timer.IsExpired());

		EngineHost.Step();
		Assert.False(timer.Run());
		EngineHost.Step();
		Assert.False(timer.Run());
		EngineHost.Step();
		// Run is true only on the step that crosses the 0.05 s duration; on the next call it is
		// false again while IsExpired stays true.
		Assert.True(timer.Run());
		Assert.True(timer.IsExpired());
		Assert.False(timer.Run());
	}

	[Fact]
	public void ReferencesCountOwnersOnce()
	{
		ReferenceCounter counter = new ReferenceCounter();
		object owner = new object();
		// Adding the same owner twice counts it once, so a single removal leaves no references.
		counter.AddReference(owner);
		counter.AddReference(owner);
		counter.RemoveReference(owner);

		Assert.False(counter.HasReferences());
	}
}
