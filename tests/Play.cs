using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, as Unity's is: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes on the stand-in's frame loop, as the start does.</summary>
static class Play
{
	public static void Load(string scene)
	{
		Scenes.Register();
		Assert.True(Engine.Launch(scene));
		Engine.Frame();
	}

	public static void Wait(float seconds)
	{
		for (int frames = (int)System.Math.Round(seconds / Engine.FrameTime); frames > 0; frames--)
			Engine.Frame();
	}

	public static T Find<T>(string name) where T : Component => Engine.objects.First(o => o.name == name).GetComponent<T>();

	public static T[] All<T>() where T : Component => Engine.objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

	/// <summary>Holds the wheel's stick towards a segment, as a player aiming at its colour.</summary>
	public static void Aim(ColorWheel wheel, int segment)
	{
		Vector2 direction = wheel.GetSegmentDirection(segment);
		Input.SetAxis("WheelHorizontal", direction.x);
		Input.SetAxis("WheelVertical", -direction.y);
	}

	public static float Alpha(string name) => Find<SpriteRenderer>(name)?.color.a ?? Find<UnityEngine.UI.Image>(name).color.a;
}
