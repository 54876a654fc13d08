using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test a job of the game, played through the example's scenes.</summary>
public class JobTests
{
	[Fact]
	public void MainMenuButtonsLoadTheLevelsAndQuit()
	{
		// Each button is clicked on a freshly loaded menu; its LoadLevel takes effect only at the
		// end of the following frame.
		foreach ((string button, string scene) in new[] { ("Play", "level"), ("Tutorial", "tutorial") })
		{
			Load("MainMenu");
			Find<UnityEngine.UI.Button>(button).onClick.Invoke();
			Engine.Frame();
			Assert.Equal(scene, Application.loadedLevelName);
		}
		Load("MainMenu");
		Find<UnityEngine.UI.Button>("Quit").onClick.Invoke();
		Engine.Frame();
		Assert.True(Engine.hasQuit);
	}

	[Fact]
	public void ARunSlidesInThePlayerAndWheelThenPlays()
	{
		Load("level");
		Player player = Find<Player>("Player");
		ColorWheel wheel = Find<ColorWheel>("ColorWheel");
		// Just after loading, the player is still above the screen, the wheel is 300 units off,
		// and steering is off until the slide-in ends.
		Assert.True(player.transform.localPosition.y > 1500f);
		Assert.Equal(300f, wheel.screenOffset);
		Assert.False(player.enableControl);

		Wait(0.85f);
		Assert.Equal(new Vector3(512f, 600f), player.transform.localPosition);
		Assert.Equal(0f, wheel.screenOffset);
		Assert.True(player.enableControl);
		Assert.All(new[] { "Heart1", "Heart2", "Heart3" }, heart => Assert.Equal(1f, Alpha(heart)));
		foreach (Obstacle obstacle in All<Obstacle>())
		{
			Assert.InRange(obstacle.group, 0, 2);
			// Each obstacle takes the colour of the wheel segment of its group.
			Assert.Equal(wheel.GetSegmentColor(obstacle.group), obstacle.GetComponent<SpriteRenderer>().color);
		}
	}

	[Fact]
	public void PlayScrollsTheLevelAndCountsTheScore()
	{
		Load("level");
		Wait(2f);
		Transform game = Find<Transform>("Game");
		float y = game.position.y;
		int score = int.Parse(Find<UnityEngine.UI.Text>("Score").text);

		Wait(1f);
		// Over one second the game object drops by 400 units, and the camera stays 384 above it.
		Assert.Equal(y - 400f, game.position.y, 2);
		Assert.Equal(384f + game.position.y, Find<Camera>("Main Camera").transform.position.y, 2);
		// Between 51 and 53 points per second.
		Assert.InRange(int.Parse(Find<UnityEngine.UI.Text>("Score").text) - score, 51, 53);
	}

	[Fact]
	public void SteeringMovesThePlayerInsideItsArea()
	{
		Load("level");
		Wait(1f);
		Player player = Find<Player>("Player");
		Input.SetAxis("Horizontal", 1f);
		Input.SetAxis("Vertical", -1f);
		Wait(0.1f);
		// In 0.1 s the player moves from (512, 600) by +60 in x and -60 in y.
		Assert.Equal(new Vector3(572f, 540f), player.transform.localPosition);

		// After a further second both axes are held against the area's edges.
		Wait(1f);
		// The area less the collider's radius of 20.
		Assert.Equal(new Vector3(892f, 520f), player.transform.localPosition);
	}

	[Fact]
	public void TheStickOnASegmentFadesItsObstaclesUntilLetGo()
	{
		Load("level");
		Wait(1.2f);
		ColorWheel wheel = Find<ColorWheel>("ColorWheel");
		int group = Find<Obstacle>("Obstacle1").group;
		Aim(wheel, group);
		Wait(0.25f);
		Assert.True(wheel.HasHit);
		Assert.Equal(group, wheel.HitSegment);
		foreach (Obstacle obstacle in All<Obstacle>())
		{
			Assert.Equal(obstacle.group != group, obstacle.IsEnabled);
			// The aimed group fades to alpha 0.2, compared to three decimals; the others stay
			// opaque.
			Assert.Equal(obstacle.group == group ? 0.2f : 1f, Alpha(obstacle.name), 3);
		}

		// Straight on to the next segment: the first group comes back.
		Aim(wheel, (group + 1) % 3);
		Wait(0.25f);
		Assert.All(All<Obstacle>(), obstacle => Assert.Equal(obstacle.group != (group + 1) % 3, obstacle.IsEnabled));

		// Setting both wheel axes to zero lets go of the stick.
		Input.SetAxis("WheelHorizontal", 0f);
		Input.SetAxis("WheelVertical", 0f);
		Wait(0.25f);
		Assert.All(All<Obstacle>(), obstacle => Assert.True(obstacle.IsEnabled));
		Assert.All(All<Obstacle>(), obstacle => Assert.Equal(1f, Alpha(obstacle.name)));
	}

	[Fact]
	public void FlyingIntoAnObstacleBreaksItAndTheLastHeartAndSpinsTheWheel()
	{
		Load("level");
		// Obstacle4 is one of the rows Scenes puts on the centre line, so the unsteered player
		// runs into it.
		Wait(5.4f);
		Obstacle obstacle = Find<Obstacle>("Obstacle4");
		Assert.False(obstacle.IsEnabled);
		Assert.Equal(0f, Alpha("Obstacle4"));
		Assert.Equal(new[] { 1f, 1f, 0f }, new[] { Alpha("Heart1"), Alpha("Heart2"), Alpha("Heart3") });
		Assert.False(Find<Player>("Player").IsDead);
		// Only a spin moves the wheel's own rotation.
		Assert.NotEqual(0f, (float)typeof(ColorWheel).GetField("localStart", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Find<ColorWheel>("ColorWheel")));
	}

	[Fact]
	public void WithNoHeartsLeftTheRunLeavesAndANewOneStarts()
	{
		Load("level");
		// Unsteered for 10.5 s, the player meets the rows Scenes places on the centre line.
		Wait(10.5f);
		Player player = Find<Player>("Player");
		Assert.True(player.IsDead);
		Assert.False(player.enableControl);
		Assert.Equal(300f, Find<ColorWheel>("ColorWheel").screenOffset);

		Wait(2f);
		Assert.False(player.gameObject.activeSelf);

		Wait(2.5f);
		Assert.True(player.enableControl);
		Assert.All(new[] { "Heart1", "Heart2", "Heart3" }, heart => Assert.Equal(1f, Alpha(heart)));
		Assert.InRange(int.Parse(Find<UnityEngine.UI.Text>("Score").text), 0, 60);
	}

	[Fact]
	public void EachPassTrimsTheWheelAndTheFourthAddsAColour()
	{
		Load("level");
		// Horizontal is held at 1 for the whole test, and the run must still be alive after four
		// passes.
		Input.SetAxis("Horizontal", 1f);
		ColorWheel wheel = Find<ColorWheel>("ColorWheel");
		Wait(2.2f);
		Assert.Equal(0.95f, wheel.tolerance);
		foreach ((float tolerance, int dividers) in new[] { (0.75f, 3), (0.65f, 3), (0.55f, 3), (0.95f, 4) })
		{
			// Each pass takes about 14.42 s: tolerance steps down by 0.1, and the fourth pass
			// resets it to 0.95 with a fourth divider.
			Wait(14.42f);
			Assert.Equal(tolerance, wheel.tolerance);
			Assert.Equal(dividers, wheel.dividers);
		}
		Assert.False(Find<Player>("Player").IsDead);
	}

	[Fact]
	public void TheTutorialEndsAfterItsFirstPassAndStartsOver()
	{
		Load("tutorial");
		Input.SetAxis("Horizontal", 1f);
		Player player = Find<Player>("Player");
		Wait(15.7f);
		Assert.False(player.IsDead);
		Assert.False(player.enableControl);
		Assert.Equal(300f, Find<ColorWheel>("ColorWheel").screenOffset);

		Wait(4.7f);
		Assert.True(player.enableControl);
		Assert.InRange(int.Parse(Find<UnityEngine.UI.Text>("Score").text), 0, 60);
	}

	[Fact]
	public void CancelLeavesTheRunForTheMainMenu()
	{
		Load("level");
		Wait(1f);
		// The button counts as up for the next frame only.
		Input.ReleaseButton("Cancel");
		// The run leaves for 1.6 s, then the hearts fade out.
		Wait(1.65f);
		Assert.InRange(Alpha("Heart1"), 0.5f, 0.99f);
		Wait(1.35f);
		Assert.Equal(0f, Alpha("Heart1"));
		Assert.Equal("level", Application.loadedLevelName);
		Wait(0.5f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheCameraDrawsTheWheelsSegmentsHubAndArrow()
	{
		Load("level");
		Wait(1.5f);
		ColorWheel wheel = Find<ColorWheel>("ColorWheel");
		Color hub = new Color(0.15f, 0.15f, 0.15f);
		// 160 vertices in four colours, in the order they were first drawn: three segments, then
		// the hub.
		Assert.Equal(4 * 40, GL.vertices.Count);
		Assert.Equal(new[] { wheel.GetSegmentColor(0), wheel.GetSegmentColor(1), wheel.GetSegmentColor(2), hub }, GL.vertices.Select(v => v.color).Distinct());

		Aim(wheel, 0);
		Engine.Frame();
		// Aiming adds 4 more vertices and 3 more.
		Assert.Equal(4 * 40 + 4 + 3, GL.vertices.Count);
	}

	[Fact]
	public void TheBackgroundLoopsUpwardWithTheGame()
	{
		Load("level");
		Wait(1f);
		GameObject[] trees = Find<TreeScroller>("Trees").objects;
		float[] before = trees.Select(t => t.transform.localPosition.y).ToArray();
		Engine.Frame();
		for (int i = 0; i < trees.Length; i++)
			Assert.Contains(trees[i].transform.localPosition.y - before[i], new[] { 10f, 10f - 300f });

		Wait(3f);
		Assert.All(trees, t => Assert.InRange(t.transform.localPosition.y, -200f, 110f));
	}

	[Fact]
	public void TheWheelsColoursComeFromHSVAndGoBack()
	{
		Load("level");
		ColorWheel wheel = Find<ColorWheel>("ColorWheel");
		Color green = wheel.GetSegmentColor(1);
		// The components are compared with a tolerance of 1e-5.
		Assert.Equal(new[] { 0.4f, 1f, 0.4f, 1f }, new[] { green.r, green.g, green.b, green.a }, (a, b) => System.Math.Abs(a - b) < 1e-5f);
		wheel.dividers = 5;
		for (int segment = 0; segment < 5; segment++)
		{
			UtilsColor.RGBToHSV(wheel.GetSegmentColor(segment), out float h, out float s, out float v);
			// With five dividers, segment n has hue n/5, saturation 0.6 and value 1.
			Assert.Equal(segment / 5f, h, 5);
			Assert.Equal(0.6f, s, 5);
			Assert.Equal(1f, v);
		}
	}

	[Fact]
	public void TwoKeysSetTheBodysXVelocity()
	{
		Load("PlayerControls");
		Rigidbody2D body = Find<Rigidbody2D>("Body");
		body.velocity = new Vector2(0f, 3f);
		// With both keys down the velocity is -10, so left wins; only x changes and y keeps its 3.
		foreach ((bool left, bool right, float x) in new[] { (true, false, -10f), (false, true, 10f), (false, false, 0f), (true, true, -10f) })
		{
			Input.SetKey(KeyCode.LeftArrow, left);
			Input.SetKey(KeyCode.RightArrow, right);
			Engine.Frame();
			Assert.Equal(new Vector2(x, 3f), body.velocity);
		}
	}

	[Fact]
	public void GizmosShowTheAreasBoundsAndWheel()
	{
		Load("level");
		Wait(1f);
		Engine.DrawGizmos();
		Assert.Equal(4, Gizmos.lines.Count(l => l.color.Equals(Color.green)));
		Assert.Equal(4, Gizmos.lines.Count(l => l.color.Equals(Color.blue)));
		Assert.Equal(4, Gizmos.lines.Count(l => l.color.Equals(Color.yellow)));
		Assert.Equal(64 + 3, Gizmos.lines.Count(l => l.color.Equals(Color.magenta)));
		// A yellow line from x 262 to 762 at y -5000, 250 on each side of x 512.
		Assert.Contains((new Vector3(262f, -5000f), new Vector3(762f, -5000f), Color.yellow), Gizmos.lines);

		Aim(Find<ColorWheel>("ColorWheel"), 0);
		Engine.Frame();
		Engine.DrawGizmos();
		// Aiming adds seven yellow lines.
		Assert.Equal(4 + 7, Gizmos.lines.Count(l => l.color.Equals(Color.yellow)));
	}
}
