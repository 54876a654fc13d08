/*
 * Builds each of the game's scenes in code and registers the builders with the engine under the
 * names the host and the scripts load. The level and the tutorial share one builder, which differs
 * only in the level object's name and whether obstacles get their groups here. Each builder
 * creates game objects, adds components and wires the scripts' references before any frame runs,
 * because Engine.Frame sends Start in component creation order.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code as their scene files would hold them, under the names the
/// scripts load.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// The dictionary indexer overwrites, so calling Register again replaces the builders
		// instead of throwing.
		Engine.scenes["MainMenu"] = MainMenu;
		Engine.scenes["level"] = () => Level("Level", false);
		Engine.scenes["tutorial"] = () => Level("Tutorial", true);
		Engine.scenes["PlayerControls"] = PlayerControls;
	}

	static void MainMenu()
	{
		Menu menu = new GameObject("Menu").AddComponent<Menu>();
		menu.playButton = new GameObject("Play").AddComponent<Button>();
		menu.playTutorialButton = new GameObject("Tutorial").AddComponent<Button>();
		menu.quitButton = new GameObject("Quit").AddComponent<Button>();
	}

	static void Level(string levelName, bool preconfigured)
	{
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.transform.position = new Vector3(512f, 384f, -10f);
		ColorWheelDrawer drawer = camera.gameObject.AddComponent<ColorWheelDrawer>();

		ColorWheel colorWheel = new GameObject("ColorWheel").AddComponent<ColorWheel>();
		// The parent is set before localPosition, so the wheel ends 250 below the camera, at world
		// (512, 134, 0).
		colorWheel.transform.parent = camera.transform;
		colorWheel.transform.localPosition = new Vector3(0f, -250f, 10f);
		colorWheel.material = new Material();
		drawer.colorWheel = colorWheel;

		Heart[] hearts = new Heart[3];
		for (int i = 0; i < hearts.Length; i++)
		{
			GameObject heart = new GameObject("Heart" + (i + 1));
			// Hearts at x 40, 90 and 140, all at y 730.
			heart.transform.position = new Vector3(40f + 50f * i, 730f);
			heart.AddComponent<Image>();
			hearts[i] = heart.AddComponent<Heart>();
		}

		Text scoreLabel = new GameObject("Score").AddComponent<Text>();
		scoreLabel.transform.position = new Vector3(980f, 730f);

		// The player before the game: Game.Start needs the hearts list that Player.Start builds.
		GameObject gameObject = new GameObject("Game");
		Player player = new GameObject("Player").AddComponent<Player>();
		player.transform.parent = gameObject.transform;
		player.gameObject.AddComponent<SpriteRenderer>();
		player.gameObject.AddComponent<CircleCollider2D>().radius = 20f;
		player.heartList = hearts;

		// Obstacles one a row over the level's height, left and right of the centre, with every
		// fourth of the first twelve rows on the player's starting line.
		Level level = new GameObject(levelName).AddComponent<Level>();
		// One obstacle per 250 units for as long as row * 250 stays below the level's height, each
		// placed 250 * row below the level object.
		for (int row = 1; row * 250f < level.height; row++)
		{
			GameObject obstacle = new GameObject("Obstacle" + row);
			obstacle.transform.parent = level.transform;
			// Row 4 gives x 0, row 5 gives 0.36 * width, row 6 gives -0.36 * width, and row 16
			// gives -0.36 * width because it is past row 12.
			float x = row % 4 == 0 && row <= 12 ? 0f : (row % 2 == 0 ? -0.36f : 0.36f) * level.width;
			obstacle.transform.localPosition = new Vector3(x, -250f * row);
			obstacle.AddComponent<SpriteRenderer>();
			obstacle.AddComponent<CircleCollider2D>().radius = 40f;
			Obstacle o = obstacle.AddComponent<Obstacle>();
			o.isPreconfigured = preconfigured;
			// Groups run 1, 2, 0, 1, ... by row; without preconfiguration the group is not set
			// here.
			if (preconfigured)
				o.group = row % 3;
		}

		TreeScroller trees = new GameObject("Trees").AddComponent<TreeScroller>();
		trees.transform.parent = camera.transform;
		// Local z 20 under the camera at z -10 gives world z 10.
		trees.transform.localPosition = new Vector3(0f, 0f, 20f);
		trees.objects = new GameObject[3];
		for (int i = 0; i < trees.objects.Length; i++)
		{
			trees.objects[i] = new GameObject("Tree" + (i + 1));
			trees.objects[i].transform.parent = trees.transform;
			// With i - 1 the three trees sit at -1, 0 and 1 times objectHeight around the
			// scroller.
			trees.objects[i].transform.localPosition = new Vector3(-450f, trees.objectHeight * (i - 1));
			trees.objects[i].AddComponent<SpriteRenderer>();
		}

		// Game's references are all set here, before the first frame sends Start.
		Game game = gameObject.AddComponent<Game>();
		game.mainCamera = camera;
		game.colorWheel = colorWheel;
		game.player = player;
		game.level = level;
		game.scoreLabel = scoreLabel;
	}

	/// <summary>
	/// A scene holding only a body with the controls script, bound to the arrow keys.
	/// </summary>
	static void PlayerControls()
	{
		GameObject body = new GameObject("Body");
		body.AddComponent<Rigidbody2D>();
		PlayerControls controls = body.AddComponent<PlayerControls>();
		controls.moveLeft = KeyCode.LeftArrow;
		controls.moveRight = KeyCode.RightArrow;
	}
}
