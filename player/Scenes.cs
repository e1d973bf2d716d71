using UnityEngine;
using N = BoomerangType.BoomType;

/// <summary>
/// The game's scenes as the engine's build settings hold them: each builder creates the objects, names,
/// tags, layers, components and inspector values the scripts look up. No game logic.
/// Level layout (world units, seen from above: x to the right, z up the screen; BoomCam shows
/// x -7.5..7.5, z -3..17, 51.2 pixels a unit): the launch spot at (0, 0, 0), screen (384, 870).
/// A throw from there dragged 50 pixels straight down flies a loop 10 units up and 10.2 across,
/// through twelve tokens; a 25 pixel drag flies a narrower loop (4.8 across) through one more token
/// into the rock on its right (the tree stands on its left).
/// </summary>
public static class Scenes
{
	public static readonly string[] LevelNames = { "LevelOne", "LevelTwo", "LevelThree", "LevelFour", "LevelFive",
		"LevelSix", "LevelSeven", "LevelEight", "LevelNine", "LevelTen", "LevelEleven", "LevelTwelve", "LevelThirteen",
		"LevelFourteen", "LevelFifteen", "LevelSixteen", "LevelSeventeen", "LevelEighteen", "LevelNineteen", "LevelTwenty" };

	/// <summary>Where the input camera centres its view, so the launch spot sits near the bottom.</summary>
	public static readonly Vector3 CameraPosition = new Vector3(0, 20, 7);
	public const float CameraSize = 10f;
	public const float MaxZoom = 20f;

	public static void RegisterAll(bool ongui)
	{
		Host.RegisterScene(0, "Intro", BuildIntro);
		Host.RegisterScene(1, "TitleScreen", BuildTitle);
		for (int i = 0; i < LevelNames.Length; i++)
		{
			int level = i + 1;
			Host.RegisterScene(i + 2, LevelNames[i], () => BuildLevel(level, ongui));
		}
		Host.RegisterScene(22, "LevelEnd", BuildLevelEnd);
		Prefabs.RegisterAll();
	}

	/// <summary>The level's five boomerangs in throw order: split ones from level 4, explosive ones from 5.</summary>
	public static BoomerangType.BoomType[] LevelBoomerangs(int level)
	{
		if (level <= 3) return new[] { N.NORMAL, N.NORMAL, N.NORMAL, N.NORMAL, N.NORMAL };
		if (level == 4) return new[] { N.NORMAL, N.SPLIT, N.NORMAL, N.SPLIT, N.NORMAL };
		if (level == 5) return new[] { N.NORMAL, N.EXPLODE, N.NORMAL, N.EXPLODE, N.NORMAL };
		if (level <= 10) return new[] { N.NORMAL, N.SPLIT, N.EXPLODE, N.NORMAL, N.NORMAL };
		if (level <= 15) return new[] { N.NORMAL, N.EXPLODE, N.SPLIT, N.NORMAL, N.SPLIT };
		return new[] { N.SPLIT, N.EXPLODE, N.NORMAL, N.SPLIT, N.EXPLODE };
	}

	// ---- helpers ----

	public static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		// Local values, as the editor's hierarchy holds them (setting the parent kept the world ones).
		g.transform.localPosition = new Vector3(x, y, z);
		g.transform.localRotation = Quaternion.identity;
		g.transform.localScale = Vector3.one;
		return g;
	}

	public static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();

	public static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(x, y, z);
		b.isTrigger = trigger;
		return b;
	}

	/// <summary>A sprite-sheet animation's inspector values: a row x col sheet played from cell 0 to endFrame.</summary>
	public static void Sheet(dynamic anim, int row, int col, int endFrame, float speed, string name)
	{
		anim.row = row;
		anim.col = col;
		anim.maxFrames = row * col;
		anim.startFrame = 0;
		anim.endFrame = endFrame;
		anim.speed = speed;
		anim.shimmerName = name;
	}

	public static Material Mat(string path) => Resources.Load(path, typeof(Material)) as Material;

	static Camera TopCamera(GameObject g, float size)
	{
		Camera c = g.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = size;
		g.transform.position = CameraPosition;
		g.transform.rotation = Quaternion.Euler(90, 0, 0);
		return c;
	}

	/// <summary>What every scene holds: the custom clock, the music and the two effect sources.</summary>
	static void Common(string track)
	{
		Add<CustomDeltaTime>(Make("CustomDeltaTime"));
		AudioSource music = Add<AudioSource>(Make("AudioObject"));
		music.loop = true;
		if (track != null)
		{
			music.clip = Resources.Load("Music/" + track, typeof(AudioClip)) as AudioClip;
			music.Play();
		}
		Add<AudioSource>(Make("EffectSoundObject"));
		Add<AudioSource>(Make("EffectSoundObjectTwo"));
	}

	/// <summary>MenuTransition's objects: the sliding cloud camera and the two scrolling backdrops.</summary>
	static void TransitionObjects(GameObject parent)
	{
		GameObject cloud = Make("CloudCamera", parent);
		Add<Camera>(cloud).orthographic = false;
		cloud.transform.position = new Vector3(0, 0, -34);
		Add<Renderer>(Make("BackImage", parent, 0, 0, -20)).material = Mat("MenuItems/TitleScreen/BackImage");
		Add<Renderer>(Make("Rocks", parent, 0, -2, -22)).material = Mat("MenuItems/TitleScreen/Rocks");
	}

	static GameObject MenuCamera(string name)
	{
		GameObject cam = Make(name, null, 0, 0, -10);
		cam.tag = "MainCamera";
		Camera c = Add<Camera>(cam);
		c.orthographic = true;
		c.orthographicSize = 5;
		return cam;
	}

	// ---- scenes ----

	static void BuildIntro()
	{
		Common(null);
		Add<PlayMovie>(MenuCamera("Main Camera"));
	}

	static void BuildTitle()
	{
		Common("main_title");
		GameObject cam = MenuCamera("Main Camera");
		Add<TitleScreen>(cam);
		Add<OptionsScreen>(cam).enabled = false;
		Add<AchievementScreen>(cam).enabled = false;
		Add<FacebookScreen>(cam).enabled = false;
		Add<StoreScreen>(cam).enabled = false;
		Add<TutorialScreen>(cam).enabled = false;
		Add<MenuTransition>(cam);
		TransitionObjects(null);
	}

	static void BuildLevelEnd()
	{
		Common("main_title");
		GameObject cam = MenuCamera("Main Camera");
		Add<LevelComplete>(cam);
		Add<TutorialScreen>(cam).enabled = false;
		Add<MenuTransition>(cam);
		TransitionObjects(null);
	}

	static string LevelTrack(int level)
	{
		if (level <= 5) return "level_1";
		if (level <= 10) return "level_5";
		if (level <= 15) return "level_10";
		return "level_15";
	}

	static void BuildLevel(int level, bool ongui)
	{
		Common(LevelTrack(level));

		// The pause menu: inactive until PauseMenu shows it.
		GameObject menu = MenuCamera("InGameMenu");
		Add<InGameScreen>(menu);
		Add<OptionsScreen>(menu).enabled = false;
		Add<AchievementScreen>(menu).enabled = false;
		Add<StoreScreen>(menu).enabled = false;
		Add<MenuTransition>(menu);
		TransitionObjects(menu);
		menu.active = false;

		LevelSettings settings = Add<LevelSettings>(Make("GameSettings"));
		settings.boomerangSpeed = 20f;
		settings.boomerangs = LevelBoomerangs(level);
		settings.inGameMenu = menu;

		// Cameras looking down: the main one zooms, BoomCam reads the touches, Camera draws the scenery.
		GameObject main = Make("InputCamera2");
		main.tag = "MainCamera";
		TopCamera(main, CameraSize);
		Add<CameraControl>(main).maxZoom = MaxZoom;
		Camera boomCam = TopCamera(Make("BoomCam"), CameraSize);
		TopCamera(Make("Camera"), CameraSize);

		// The launch spot.
		GameObject trigger = Make("BoomerangTrigger");
		trigger.layer = LayerMask.NameToLayer("BoomerangTrigger");
		Box(trigger, 3, 2, 3, true);
		Add<BoomTriggerShow>(trigger);
		GUIText triggerText = Add<GUIText>(Make("BoomTriggerText", null, 0.05f, 0.05f, 0));
		triggerText.font = Resources.Load("Fonts/Arial", typeof(Font)) as Font;
		Add<Renderer>(Make("LaunchCircle", null, 0, -0.5f, 0)).material = Mat("Levels/Materials/LaunchCircle");

		// The flight path and its markers.
		GameObject curve = Make("CurveGroup");
		Add<Curve>(curve);
		Add<CurveGuide>(curve);
		Add<CurvePoints>(curve);
		for (int i = 1; i <= 8; i++)
			Add<Renderer>(Make("CurveMarker" + i, curve)).material = Mat("Levels/Materials/CurveMarker");

		// What the pause hides.
		GameObject levelBase = Make("DONOTNEEDTOTOUCH :)");
		GameObject ground = Make("Ground", levelBase, 0, -1, 7);
		ground.transform.localScale = new Vector3(3, 1, 4);
		Add<Renderer>(ground).material = Mat("Levels/Materials/Ground");
		Coins(Make("Coin Objects"));
		Scenery(Make("Scenery Objects"));

		GameObject gui = Make("GUI");
		Add<ScoreGUI>(gui);
		Add<GameGUI>(gui).enabled = ongui;
		Add<CoinBank>(gui);
		Add<BoomerangSwitch>(Make("BoomerangSwitch"));
		Add<GameReset>(Make("GameReset"));

		GameObject tutorialCam = Make("TutorialCam");
		Add<Camera>(tutorialCam);
		Add<InGameTutorials>(tutorialCam).enabled = false;

		if (!ongui) NguiHud(boomCam);
	}

	// ---- level contents ----

	/// <summary>
	/// Eleven normal tokens, a fading and a moving one on the 50 pixel throw's loop (every 20 degrees
	/// of it, leaving out the launch spot), and one more on the narrow loop, before the rock.
	/// </summary>
	static void Coins(GameObject parent)
	{
		float[,] normal = {
			{ -3.27f, 0.2f }, { -4.41f, 1.53f }, { -5.02f, 3.16f }, { -1.74f, 8.73f }, { 0f, 9.03f }, { 1.74f, 8.73f },
			{ 4.41f, 6.53f }, { 5.02f, 4.9f }, { 5.02f, 3.16f }, { 4.41f, 1.53f }, { 3.27f, 0.2f }, { 2.53f, 1.92f } };
		for (int i = 0; i < normal.GetLength(0); i++)
			Add<NormalCoin>(Token("nCoin" + (i + 1), parent, normal[i, 0], normal[i, 1]));

		FadingCoin fading = Add<FadingCoin>(Token("fCoin1", parent, 3.27f, 7.86f));
		fading.fadeSpeed = 1f;
		fading.timeDelay = 1f;

		// The moving token: child 0 of its group, then its waypoints.
		GameObject group = Make("MovingCoinGroup1", parent);
		MovingCoin moving = Add<MovingCoin>(Token("mCoin1", group, -5.02f, 4.9f));
		moving.cSpeed = 1.5f;
		moving.movePoints = 2;
		Add<DrawGizmo>(Make("Point1", group, -5.02f, 0, 4.9f));
		Add<DrawGizmo>(Make("Point2", group, -3.27f, 0, 7.86f));
	}

	static GameObject Token(string name, GameObject parent, float x, float z)
	{
		GameObject g = Make(name, parent, x, 0, z);
		Box(g, 0.8f, 2f, 0.8f, true);
		Add<Renderer>(g);
		TokenAnim anim = Add<TokenAnim>(g);
		Sheet(anim, 4, 4, 15, 0.06f, name);
		anim.loopable = true;
		anim.randomEnd = 100;
		anim.randomChance = 2;
		return g;
	}

	/// <summary>A rock on the narrow loop's right, a tree on its left, and a shimmering star.</summary>
	static void Scenery(GameObject parent)
	{
		GameObject rock = Make("Rock1", parent, 2.7f, 0, 4.42f);
		Add<Renderer>(rock).material = Mat("Levels/Materials/Rock");
		RockExplode blast = Add<RockExplode>(rock);
		Sheet(blast, 4, 4, 15, 0.04f, "RockExplode");
		blast.spriteTexture = Mat("Spritesheets/Materials/rock_explode");
		blast.oldMaterial = Mat("Levels/Materials/Rock");
		GameObject rockCollider = Make("RockCollider", rock);
		Box(rockCollider, 1.2f, 2f, 1.2f, false);
		Add<Collidable>(rockCollider);

		GameObject trees = Make("Trees", parent);
		GameObject tree = Make("Tree1", trees, -2.7f, 0, 4.42f);
		tree.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);
		Add<Renderer>(tree).material = Mat("Levels/Materials/Tree");
		Box(tree, 3f, 5f, 3f, true);
		Add<Collidable>(tree);
		Add<TreeState>(tree);
		FireExplode fire = Add<FireExplode>(tree);
		Sheet(fire, 4, 4, 15, 0.04f, "TreeExplode");
		fire.spriteTexture = Mat("Spritesheets/Materials/tree_explode");
		fire.oldMaterial = Mat("Spritesheets/Materials/tree_fire");
		Add<FireManager>(tree);

		GameObject star = Make("Star1", parent, -6f, 0, 14f);
		Add<Renderer>(star);
		StarAnim shimmer = Add<StarAnim>(star);
		Sheet(shimmer, 2, 4, 7, 0.08f, "StarShimmer");
		shimmer.spriteTexture = Mat("Spritesheets/Materials/star_shimmer");
	}

	// ---- the NGUI HUD ----

	static T Widget<T>(string name, GameObject parent, float x, float y, string sprite) where T : UISprite
	{
		T s = Add<T>(Make(name, parent, x, y, 0));
		s.spriteName = sprite;
		return s;
	}

	static UILabel Label(string name, GameObject parent, float x, float y, string text)
	{
		UILabel l = Add<UILabel>(Make(name, parent, x, y, 0));
		l.text = text;
		return l;
	}

	/// <summary>
	/// The HUD camera (kept between two markers at the corners of BoomCam's view) and, far from the level,
	/// the three panels NguiGameGUI chooses from by aspect, and the tutorial panel.
	/// </summary>
	static void NguiHud(Camera boomCam)
	{
		GameObject topLeft = Make("ViewportTopLeft", null, -7.5f, 0, 17f);
		GameObject bottomRight = Make("ViewportBottomRight", null, 7.5f, 0, -3f);

		GameObject root = Make("UI Root (2D)", null, 1000, 0, 0);
		root.transform.localScale = new Vector3(2f / 1024f, 2f / 1024f, 2f / 1024f);
		GameObject uiCamera = Make("NGUICamera", root);
		Camera c = Add<Camera>(uiCamera);
		c.orthographic = true;
		c.orthographicSize = 1;
		UIViewport viewport = Add<UIViewport>(uiCamera);
		viewport.sourceCamera = boomCam;
		viewport.topLeft = topLeft.transform;
		viewport.bottomRight = bottomRight.transform;
		viewport.fullSize = 1f;

		GameObject anchor = Make("Anchor", uiCamera);
		Panel("PanelIpad", anchor);
		Panel("Panel", anchor);
		Panel("PanelIphone5", anchor);

		// NguiTutorials indexes its six children: 0 back arrow, 1 text, 2 kangaroo, 3 text box,
		// 4 close button, 5 next arrow.
		GameObject tutorial = Make("TutorialPanel", anchor);
		Add<NguiTutorials>(tutorial);
		GameObject back = Make("BackArrow", tutorial, -150, -200, 0);
		Widget<UISlicedSprite>("Background", back, 0, 0, "ArrowLeft");
		Label("TutorialText", tutorial, -120, 60, "");
		Widget<UISprite>("Kangaroo", tutorial, 200, 0, "Kang1");
		Widget<UISlicedSprite>("TextBox", tutorial, 0, 40, "textbox");
		Widget<UISlicedSprite>("Background", Make("CloseButton", tutorial, 150, -200, 0), 0, 0, "Tick");
		Widget<UISlicedSprite>("Background", Make("NextArrow", tutorial, 150, -200, 0), 0, 0, "ArrowRight");
	}

	static void Panel(string name, GameObject anchor)
	{
		GameObject panel = Make(name, anchor);
		Add<NguiGameGUI>(panel);

		Widget<UISlicedSprite>("Background", Make("MenuButton", panel, 300, -440, 0), 0, 0, "MenuButton");
		Widget<UISlicedSprite>("Background", Make("RestartButton", panel, -300, 440, 0), 0, 0, "RestartButton");
		GameObject help = Make("HelpButton", panel, 300, 440, 0);
		Box(help, 100, 100, 1, false);
		Widget<UISlicedSprite>("Background", help, 0, 0, "HelpButton");

		GameObject highlight = Make("StarShotHighlight", panel, -320, -300, 0);
		UISlicedSprite glow = Add<UISlicedSprite>(highlight);
		glow.spriteName = "StarShotGlow";
		glow.enabled = false;
		UILabel glowText = Add<UILabel>(highlight);
		glowText.text = "STAR SHOT";
		glowText.enabled = false;
		TweenScale tween = Add<TweenScale>(highlight);
		tween.duration = 0.5f;
		tween.enabled = false;
		GameObject button = Make("StarShotButton", panel, -320, -300, 0);
		Add<UISlicedSprite>(button).spriteName = "StarShotButton";
		Add<UILabel>(button).text = "0";
		Add<StarShotUpdate>(button);

		// The queue: the front icon, the four behind it, and the hidden icon a swap or a throw uses.
		string[] icons = { "Boom", "BoomOne", "BoomTwo", "BoomThree", "BoomFour" };
		for (int i = 0; i < icons.Length; i++)
			QueueIcon(icons[i], panel, -300 + 75 * i, -440 - 10 * i);
		QueueIcon("Boom(Temp)", panel, -380, -300);

		GameObject achievements = Make("AchievementWindow", panel);
		AchievementWindow window = Add<AchievementWindow>(achievements);
		GameObject box = Make("Window", achievements);
		Widget<UISlicedSprite>("Background", box, 0, 0, "textbox");
		Label("Title", box, 0, 150, "Achievements Earned");
		window.achievementText = Label("AchievementText", box, 0, 0, "");
		GameObject cont = Make("ContinueButton", box, 0, -150, 0);
		Widget<UISlicedSprite>("Background", cont, 0, 0, "ButtonBlank");
		Label("Label", cont, 0, 0, "Continue");
		window.window = box;
		box.active = false;
	}

	static void QueueIcon(string name, GameObject panel, float x, float y)
	{
		UISprite icon = Widget<UISprite>(name, panel, x, y, "NorBoomButton");
		icon.transform.localScale = new Vector3(68.76f, 61.28f, 1);
		Add<GUIBoomerang>(icon.gameObject);
	}
}
