/*
 * Each scene test loads "level" through Play, waits some seconds of frames, then acts on
 * components found by name and asserts their state or sprite alpha. The last two tests call the
 * colour and easing functions directly, with no scene. Engine state is static, so the tests run
 * one at a time.
 */
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules and branches that the jobs rest on, where a job's test does not take them.</summary>
public class RuleTests
{
	[Fact]
	public void AnObstacleBreaksOnceAndABrokenOneIgnoresEnable()
	{
		Load("level");
		Wait(1f);
		Obstacle obstacle = Find<Obstacle>("Obstacle1");
		obstacle.Break();
		Wait(0.2f);
		// Break is called a second time, and then Enable, after 0.2 s; the obstacle must stay
		// disabled.
		obstacle.Break();
		obstacle.Enable(true);
		Assert.False(obstacle.IsEnabled);
		// A restarted blink would be half way through.
		Wait(0.22f);
		Assert.Equal(0f, Alpha("Obstacle1"));

		// One frame after Reset, the obstacle is enabled again at full alpha.
		obstacle.Reset();
		Engine.Frame();
		Assert.True(obstacle.IsEnabled);
		Assert.Equal(1f, Alpha("Obstacle1"));
	}

	[Fact]
	public void ADisabledObstacleCostsNothing()
	{
		Load("level");
		Wait(1.2f);
		ColorWheel wheel = Find<ColorWheel>("ColorWheel");
		// The loop runs 252 frames, since 4.2 × 60 = 252. Each frame it aims again at Obstacle4's
		// group.
		for (int frame = 0; frame < 4.2f * 60; frame++)
		{
			Aim(wheel, Find<Obstacle>("Obstacle4").group);
			Engine.Frame();
		}
		// The stick is centred here so that no segment is aimed at during the wait.
		Input.SetAxis("WheelHorizontal", 0f);
		Input.SetAxis("WheelVertical", 0f);
		Wait(0.25f);
		Assert.True(Find<Obstacle>("Obstacle4").IsEnabled);
		Assert.Equal(1f, Alpha("Obstacle4"));
		Assert.Equal(1f, Alpha("Heart3"));
	}

	[Fact]
	public void TheWheelIgnoresATinyStickAndColoursNoSegmentWhite()
	{
		Load("level");
		Wait(1.2f);
		ColorWheel wheel = Find<ColorWheel>("ColorWheel");
		// A stick of 0.009 on one axis must give no hit, and HitSegment must be -1.
		Input.SetAxis("WheelHorizontal", 0.009f);
		Engine.Frame();
		Assert.False(wheel.HasHit);
		Assert.Equal(-1, wheel.HitSegment);
		Assert.Equal(4 * 40, GL.vertices.Count);
		Assert.Equal(Color.white, wheel.GetSegmentColor(-1));
		Assert.Equal(Color.white, wheel.GetSegmentColor(3));
	}

	[Fact]
	public void AFifthColourIsTheLast()
	{
		Load("level");
		Input.SetAxis("Horizontal", 1f);
		Wait(1f);
		ColorWheel wheel = Find<ColorWheel>("ColorWheel");
		wheel.dividers = 5;
		// This waits 1.2 + 4 × 14.42 = 58.88 s. The dividers must still be 5 afterwards.
		Wait(1.2f + 4 * 14.42f);
		Assert.Equal(5, wheel.dividers);
		Assert.Equal(0.95f, wheel.tolerance);
	}

	[Fact]
	public void HSVAndRGBConvertAtTheirEdges()
	{
		// A saturation of 0 gives grey at the given value. A value of 0 gives black, whatever the
		// hue.
		Assert.Equal(new Color(0.3f, 0.3f, 0.3f), UtilsColor.HSVToRGB(0.7f, 0f, 0.3f));
		Assert.Equal(new Color(0f, 0f, 0f), UtilsColor.HSVToRGB(0.5f, 1f, 0f));
		Assert.Equal(new Color(0f, 1f, 1f), UtilsColor.HSVToRGB(0.5f, 1f, 1f));

		UtilsColor.RGBToHSV(new Color(1f, 0f, 0.5f), out float h, out float s, out float v);
		Assert.Equal(11f / 12f, h, 5);
		UtilsColor.RGBToHSV(new Color(0f, 0f, 0f), out h, out s, out v);
		Assert.Equal((0f, 0f, 0f), (h, s, v));
	}

	[Fact]
	public void EasingCurvesRunFromStartToEndAndHoldThere()
	{
		// Inputs past 1 (1.02, 1.5, 1.6) must hold at the end value.
		Assert.Equal((2f, 4f, 6f), (Mathfx.Hermite(2f, 6f, 0f), Mathfx.Hermite(2f, 6f, 0.5f), Mathfx.Hermite(2f, 6f, 1f)));
		Assert.Equal((5f, 0f, 0f), (Mathfx.Sinerp(5f, 0f, 0f), Mathfx.Sinerp(5f, 0f, 1f), Mathfx.Sinerp(5f, 0f, 1.02f)));
		Assert.Equal((0f, 4f, 4f), (Mathfx.Coserp(0f, 4f, 0f), Mathfx.Coserp(0f, 4f, 1f), Mathfx.Coserp(0f, 4f, 1.5f)));
		Assert.Equal(6f, Mathfx.Hermite(2f, 6f, 1.6f));
	}
}
