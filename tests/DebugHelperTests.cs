/*
 * Checks two debug helpers: logged objects take consecutive ids in creation order, and a click on
 * TimeWarpTest slows time to 0.1 for a while.
 */
using UnityEngine;
using Xunit;

public class DebugHelperTests : WorldTest
{
	[Fact]
	public void LoggedObjectsGetRisingIds()
	{
		DebugLoggedObject first = Make<DebugLoggedObject>("First");
		DebugLoggedObject second = Make<DebugLoggedObject>("Second");

		Assert.Equal(first.m_myID + 1, second.m_myID);
	}

	[Fact]
	public void ClickSlowsTimeForHalfAScaledSecond()
	{
		Make<TimeWarpTest>("Warp");
		EngineHost.Step();
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step();
		EngineHost.SetMouseButton(0, false);
		Assert.Equal(0.1f, Time.timeScale);

		// Time is still slowed after 200 steps and back to 1 after 60 more.
		EngineHost.Step(200);
		Assert.Equal(0.1f, Time.timeScale);
		EngineHost.Step(60);
		Assert.Equal(1f, Time.timeScale);
	}
}
