using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Star shot, camera, the two HUDs with the pause menu, tutorials and the small level parts.
public class HudTests
{
	static readonly string[] StandardThrow = Play.Standard.Append("frames 150").ToArray();

	static void LevelOne()
	{
		Play.Start();
		Play.ToLevel(1);
		Play.Run("send TutorialPanel ExitTutorials", "frames 30");
	}

	// Opens the pause menu with the given command, buys ten star shots in its store and resumes.
	static string BuyStarShots(string pause)
	{
		StoreBilling.answerPaid = true;
		return Play.Run(pause, "frames 60", "press STORE", "frames 150", "press 10 Star Shot", "frames 30", "screen",
			"press BACK", "frames 150", "press BACK", "frames 150", "press RESUME", "frames 30");
	}

	static Transform Star() => BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider");

	[Fact]
	public void BoughtStarShotLightsTheStarsAndIsSpentByAThrow()
	{
		LevelOne();
		string bought = BuyStarShots("send PanelIpad PauseMenu");
		Assert.Contains("[store] purchase starshot10", bought);
		Assert.Contains("Purchase complete!", bought);
		Assert.Contains("UILabel PanelIpad/StarShotButton \"10\"", bought);

		string on = Play.Run("send PanelIpad EnableStarShot", "screen");
		Assert.Contains("UISprite PanelIpad/StarShotHighlight \"StarShotGlow\"", on);
		Assert.True(Star().renderer.enabled && Star().collider.enabled);
		Quaternion turned = Star().rotation;
		Play.Run("frames 10");
		Assert.NotEqual(turned, Star().rotation);

		// The button is a toggle: a second press puts the star shot away again.
		Assert.DoesNotContain("StarShotGlow", Play.Run("send PanelIpad EnableStarShot", "screen"));
		Assert.False(Star().renderer.enabled || StarShotManager.starShotActive);

		Play.Run("send PanelIpad EnableStarShot");
		Play.Run(StandardThrow);
		Assert.Equal(9, StarShotManager.GetStarShots());
		Assert.True(AchievementTracker.GetAchievementStatus(AchievementType.TEN));
		Assert.Contains("UILabel PanelIpad/StarShotButton \"9\"", Play.Screen());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StarShotWithNoneLeftDoesNothing()
	{
		LevelOne();
		string shown = Play.Run("send PanelIpad EnableStarShot", "screen");
		Assert.DoesNotContain("StarShotGlow", shown);
		Assert.Contains("UILabel PanelIpad/StarShotButton \"0\"", shown);
		Assert.False(Star().renderer.enabled || StarShotManager.starShotActive);

		Play.Run(StandardThrow);
		Assert.Equal(1, AchievementTracker.boomerangsThrown);
		Assert.Equal(0, StarShotManager.GetStarShots());
		Assert.False(AchievementTracker.GetAchievementStatus(AchievementType.TEN));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CameraZoomsByPinchAndDoubleTapWithinItsLimitsAndEasesBackAfterAThrow()
	{
		LevelOne();
		Camera cam = Camera.mainCamera;
		Assert.Equal(20f, cam.orthographicSize, 0);

		// Above the middle of 8..20 a double tap zooms in, below it out.
		Play.Run("tap 384 500", "tap 384 500", "frames 40");
		Assert.InRange(cam.orthographicSize, 8f, 8.1f);
		Play.Run("tap 384 500", "tap 384 500", "frames 40");
		Assert.InRange(cam.orthographicSize, 19.9f, 20f);

		// Fingers spreading apart zoom in, closing together zoom out; neither passes 8 or maxZoom.
		Play.Run("down 300 500 468 500");
		for (int i = 1; i <= 50; i++) Play.Run("move " + (300 - 5 * i) + " 500 " + (468 + 5 * i) + " 500");
		Play.Run("up");
		Assert.InRange(cam.orthographicSize, 8f, 8.1f);
		Play.Run("down 134 500 634 500");
		for (int i = 1; i <= 50; i++) Play.Run("move " + (134 + 5 * i) + " 500 " + (634 - 5 * i) + " 500");
		Play.Run("up");
		Assert.InRange(cam.orthographicSize, 19.9f, 20f);

		// A double tap while the boomerang flies is ignored; when the flight ends the camera eases back to 8.
		Play.Run("down 384 870", "move 384 895", "move 384 920", "frames 2", "up", "frames 20");
		float flying = cam.orthographicSize;
		Play.Run("tap 384 300", "tap 384 300", "frames 20");
		Assert.Equal(flying, cam.orthographicSize);
		Play.Run("frames 250");
		Assert.InRange(cam.orthographicSize, 8f, 8.06f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void NguiHudPausesWithTheInGameMenuAndRestartsTheLevel()
	{
		LevelOne();
		Assert.NotNull(GameObject.Find("PanelIpad"));
		Assert.Null(GameObject.Find("Panel"));
		Assert.Null(GameObject.Find("PanelIphone5"));

		int collectListeners = Collectable.startCollect.GetInvocationList().Length;
		string paused = Play.Run("send PanelIpad PauseMenu", "frames 60", "screen");
		Assert.Contains("Label \"LEVEL 1\"", paused);
		Assert.Equal(0f, Time.timeScale);
		Assert.Null(GameObject.Find("Coin Objects"));
		Assert.Contains("Button \"SOUND\"", Play.Run("press OPTIONS", "frames 150", "screen"));
		Assert.Contains("Button \"RESUME\"", Play.Run("press BACK", "frames 150", "screen"));
		Assert.Contains("Label \"Walkabout\"", Play.Run("press ACHIEVEMENTS", "frames 150", "screen"));
		Assert.Contains("Button \"RESUME\"", Play.Run("press BACK", "frames 150", "screen"));

		string resumed = Play.Run("press RESUME", "frames 30", "screen");
		Assert.DoesNotContain("RESUME", resumed);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(GameObject.Find("Coin Objects"));
		Assert.Null(GameObject.Find("InGameMenu"));
		// The fading and the moving token, hidden by the pause, listen again once and not twice.
		Assert.Equal(collectListeners, Collectable.startCollect.GetInvocationList().Length);

		// A restart from the pause menu on a taller screen reloads the level running, with the panel
		// that fits it and a new boomerang.
		GameObject settings = GameObject.Find("GameSettings");
		GameObject boom = BoomerangType.GetInstance.currentBoomerang;
		Host.SetScreen(640, 1136);
		Play.Run("send PanelIpad PauseMenu", "frames 30", "send PanelIpad RestartLevel", "frames 30");
		Assert.True(settings == null);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(BoomerangType.GetInstance.currentBoomerang != null && BoomerangType.GetInstance.currentBoomerang != boom);
		Assert.Equal("LevelOne", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("PanelIphone5"));
		Assert.Null(GameObject.Find("PanelIpad"));

		// LEVEL SELECT loads an open level; EXIT goes to the title.
		Play.Run("send TutorialPanel ExitTutorials", "send PanelIphone5 PauseMenu", "frames 60", "press LEVEL SELECT", "frames 150");
		settings = GameObject.Find("GameSettings");
		// The level's music fades out and stops while the next level loads.
		Play.Run("press 1", "frames 100");
		Assert.False(GameObject.Find("AudioObject").audio.isPlaying);
		Play.Run("frames 200");
		Assert.True(settings == null);
		Assert.Equal("LevelOne", Application.loadedLevelName);
		Play.Run("send TutorialPanel ExitTutorials", "send PanelIphone5 PauseMenu", "frames 60", "press EXIT", "frames 100");
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OnGuiHudGaugeMenuHelpSwapStarShotAndRestart()
	{
		Play.StartWithSaved(() => PreviewLabs.PlayerPrefs.SetFloat("LevelThreePercentage", 70), ongui: true);
		Play.ToLevel(4);
		Assert.Equal("LevelFour", Application.loadedLevelName);

		// The menu button is the same pause: here it also buys the star shots.
		string bought = BuyStarShots("press ButtonMenu");
		Assert.Contains("[store] purchase starshot10", bought);
		Assert.Equal(1f, Time.timeScale);

		// Swap: the split boomerang behind comes to the front (N S N S N).
		Assert.Equal(BoomerangType.BoomType.NORMAL, BoomerangType.GetInstance.currentType);
		Play.Run("press BoomNormal", "frames 5");
		Assert.Equal(BoomerangType.BoomType.SPLIT, BoomerangType.GetInstance.currentType);
		Play.Run("press BoomNormal", "frames 20");
		Assert.Equal(BoomerangType.BoomType.NORMAL, BoomerangType.GetInstance.currentType);

		Assert.Contains("Toggle \"10\" value 1", Play.Run("press 10", "frames 1", "screen"));
		Assert.True(Star().renderer.enabled && StarShotManager.starShotActive);

		// The gauge's white fill rises as the throw's tokens bank.
		float empty = GUI.LastFrame.Find(d => d.text == "white_fill").rect.y;
		// The swap button refuses a swap in flight.
		Play.Run(Play.Standard);
		GameObject flying = BoomerangType.GetInstance.currentBoomerang;
		Play.Run("frames 10", "press BoomNormal", "frames 5");
		Assert.Same(flying, BoomerangType.GetInstance.currentBoomerang);
		Play.Run("frames 335");
		Assert.Equal(9, StarShotManager.GetStarShots());
		Assert.Contains(GUI.LastFrame, d => d.text == "white_fill" && d.rect.y < empty - 30);

		string help = Play.Run("press ButtonHelp", "frames 1", "screen");
		Assert.Contains(LanguageManager.GetText("Tut02_01"), help);
		Assert.True(InGameTutorials.tutorialsEnabled);

		// Restart waits while the help is open, and from the pause menu reloads the level running.
		GameObject settings = GameObject.Find("GameSettings");
		Play.Run("press ButtonRestart", "frames 30");
		Assert.True(settings != null);
		Play.Run("press ButtonTutorialRight", "frames 1", "press ButtonTutorialRight", "frames 1", "press ButtonTutorialRight", "frames 1",
			"press ButtonTutorialClose", "frames 1", "press ButtonMenu", "frames 30", "press ButtonRestart", "frames 30");
		Assert.True(settings == null);
		Assert.Equal("LevelFour", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(InGameTutorials.tutorialsEnabled);
		Assert.NotNull(BoomerangType.GetInstance.currentBoomerang);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TutorialsTurnTheirPagesAndHoldTheAimAndPause()
	{
		Play.Start();
		Play.ToLevel(1);
		Assert.Contains(LanguageManager.GetText("Tut01_01"), Play.Screen());

		// While it is open the boomerang cannot be picked up and the pause is ignored.
		Play.Run(StandardThrow);
		Play.Run("send PanelIpad PauseMenu", "frames 5");
		Assert.Equal(0, AchievementTracker.boomerangsThrown);
		Assert.Equal(1f, Time.timeScale);

		string last = Play.Run("send TutorialPanel MoveRight", "send TutorialPanel MoveRight", "send TutorialPanel MoveRight",
			"send TutorialPanel MoveRight", "screen");
		Assert.Contains(LanguageManager.GetText("Tut01_04"), last);
		Assert.Contains("UISprite CloseButton/Background \"Tick\"", last);
		Assert.DoesNotContain("ArrowRight", last);
		Assert.Contains(LanguageManager.GetText("Tut01_03"), Play.Run("send TutorialPanel MoveLeft", "screen"));

		Assert.DoesNotContain("TutorialPanel", Play.Run("send TutorialPanel ExitTutorials", "screen"));
		Play.Run(StandardThrow);
		Assert.Equal(1, AchievementTracker.boomerangsThrown);

		// Outside the tutorial levels none opens and the help button is dimmed.
		PreviewLabs.PlayerPrefs.SetFloat("LevelTwoPercentage", 70);
		Play.Run("send PanelIpad PauseMenu", "frames 60", "press LEVEL SELECT", "frames 150", "press 3", "frames 300");
		Assert.Equal("LevelThree", Application.loadedLevelName);
		Assert.DoesNotContain("TutorialPanel", Play.Screen());
		Assert.False(InGameTutorials.tutorialsEnabled);
		Assert.Equal(0.5f, GameObject.Find("HelpButton").transform.GetChild(0).GetComponent<UISlicedSprite>().alpha);

		// The OnGUI HUD's help opens InGameTutorials, whose pages turn and close the same way.
		Play.Relaunch(ongui: true);
		Play.ToLevel(1);
		Assert.Contains(LanguageManager.GetText("Tut01_01"), Play.Run("press ButtonHelp", "frames 1", "screen"));
		string page = Play.Run("press ButtonTutorialRight", "frames 1", "press ButtonTutorialRight", "frames 1", "press ButtonTutorialLeft", "frames 1", "screen");
		Assert.Contains(LanguageManager.GetText("Tut01_02"), page);
		Play.Run("press ButtonTutorialRight", "frames 1", "press ButtonTutorialRight", "frames 1");
		Assert.Contains("style ButtonTutorialClose", Play.Screen());
		Assert.DoesNotContain("Tut", Play.Run("press ButtonTutorialClose", "frames 1", "screen"));
		Assert.False(InGameTutorials.tutorialsEnabled);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ViewportGizmosTriggerTextAndStarShimmer()
	{
		LevelOne();
		Assert.Equal("gizmos: 2.png 3.png\n", Play.Run("gizmos"));

		// The star has played its shimmer once; now and then it plays it again through its cells.
		Material star = GameObject.Find("Star1").renderer.material;
		HashSet<Vector2> cells = new HashSet<Vector2>();
		for (int i = 0; i < 1500 && cells.Count < 8; i++)
		{
			cells.Add(star.GetTextureOffset("_MainTex"));
			Play.Run("frames 1");
		}
		Assert.Equal(8, cells.Count);

		Assert.Contains("GUIText BoomTriggerText \"True\"", Play.Screen());
		Assert.Contains("GUIText BoomTriggerText \"False\"", Play.Run("down 384 870", "move 384 895", "move 384 920", "frames 2", "up", "frames 10", "screen"));
		Assert.Contains("GUIText BoomTriggerText \"True\"", Play.Run("frames 150", "screen"));

		// The HUD camera spans the markers at BoomCam's view edges: the whole screen here, wider on a taller one.
		Camera hud = GameObject.Find("NGUICamera").camera;
		Assert.Equal(0f, hud.rect.x, 2);
		Assert.Equal(1f, hud.rect.width, 2);
		Host.SetScreen(640, 1136);
		Play.Run("frames 1");
		Assert.Equal(-0.166f, hud.rect.x, 2);
		Assert.Equal(1.331f, hud.rect.width, 2);
		Assert.Equal(1f, hud.orthographicSize, 2);
		Assert.Empty(Host.Exceptions);
	}
}
