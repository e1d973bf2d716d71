/*
 * Drives the menu screens through the Play script runner and checks what is drawn, where the cloud
 * camera ends up and what is saved. Each test starts its own game with Play.Start or
 * StartWithSaved, so no test relies on another's state, and tests run one at a time for the whole
 * assembly. Open, Drawn and CloudX are shared helpers: Open waits long enough for a full screen
 * change, Drawn searches the last drawn GUI frame, and CloudX reads the cloud camera's x position,
 * which is 0 at the title.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Prefs = PreviewLabs.PlayerPrefs;

// The menu screens as the player uses them: intro, title, level select, options, achievements,
// high scores, store and help.
public class MenuTests
{
	// Starts on saved progress written by save, at the title.
	static void StartWithSaved(Action save)
	{
		// The 60 frames let the intro finish, so tests begin at the title.
		Play.StartWithSaved(save);
		Play.Run("frames 60");
	}

	// Presses a button and waits for the fade out, the cloud slide and the fade in; returns the screen.
	static string Open(string button)
	{
		return Play.Run("press " + button, "frames 150", "screen");
	}

	static GUIDrawing Drawn(string kind, string text)
	{
		// Returns null when nothing in the last frame matches both kind and text, so a missing
		// drawing shows up as a null reference in the caller's assertion.
		return GUI.LastFrame.FirstOrDefault(d => d.kind == kind && d.text == text);
	}

	static float CloudX()
	{
		return GameObject.Find("CloudCamera").transform.position.x;
	}

	[Fact]
	public void IntroPlaysTheMovieForTheScreenWidthThenTheTitle()
	{
		Play.Start();
		// The screen is set after Start, and the first 60 frames play the intro movie chosen by
		// this width.
		Host.SetScreen(640, 960);
		string shown = Play.Run("frames 60", "screen");
		Assert.Equal(new[] { "640_960.mp4" }, iPhoneUtils.moviesPlayed);
		Assert.Contains("scene TitleScreen", shown);

		// A second fresh start with no screen set expects exactly one movie, the 768_1024 one.
		Play.Start();
		Play.Run("frames 60");
		Assert.Equal(new[] { "768_1024.mp4" }, iPhoneUtils.moviesPlayed);
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TitleButtonsOpenTheirScreensAndBackReturns()
	{
		Play.Start();
		Play.Run("frames 60");
		// Button, what its screen shows, where the cloud camera slides to.
		var screens = new (string button, string shows, float cloudX)[] {
			("LEVEL SELECT", "Button \"20\"", 3.8f), ("STORE", "STAR SHOT", 3.8f), ("OPTIONS", "CREDITS", -3.8f),
			("ACHIEVEMENTS", "Achievement-Icon-No", -3.8f), ("HIGH SCORES", "High Score: 0", -3.8f),
			("HELP", LanguageManager.GetText("Tut01_01"), -3.8f) };
		foreach (var s in screens)
		{
			// Five frames in, the pressed title button is still drawn and something carries an
			// alpha of 0.x, which shows the fade out has begun.
			string fading = Play.Run("press " + s.button, "frames 5", "screen");
			Assert.Contains("Button \"" + s.button + "\" at", fading);
			Assert.Contains("alpha 0.", fading);

			// Together with the 5 frames above, this makes the same 150 frames that Open waits.
			string shown = Play.Run("frames 145", "screen");
			Assert.Contains(s.shows, shown);
			Assert.DoesNotContain("Button \"LEVEL SELECT\"", shown);
			// The slide ends when both the backdrop and the camera have arrived.
			Assert.Equal(s.cloudX, CloudX(), 2);
			// The screen accepts touches only after its fade in has reached full alpha.
			Assert.True(Menu.alphaAmount >= 1 && Menu.canTouch);

			shown = Open("BACK");
			Assert.Contains("Button \"LEVEL SELECT\"", shown);
			// Back at the title, nothing is drawn with an alpha value, so the fade has ended; the
			// cloud camera is back at 0.
			Assert.DoesNotContain("alpha", shown);
			Assert.Equal(0f, CloudX(), 2);
		}
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LevelSelectFollowsSavedPercentagesAndLoadsOnlyOpenLevels()
	{
		StartWithSaved(() =>
		{
			Prefs.SetInt("GameScore", 0);
			Prefs.SetInt("StarScore", 2);
			Prefs.SetFloat("LevelOnePercentage", 85);
			Prefs.SetFloat("LevelTwoPercentage", 60);
		});
		string shown = Open("LEVEL SELECT");
		// The saved StarScore of 2 is shown out of 60.
		Assert.Contains("Label \"2/60\"", shown);
		// Only two star textures are drawn, in level order: level one at 85 percent gets Star2,
		// and level two at 60 percent gets Star0.
		Assert.Equal(new[] { "Boomerang-Star2", "Boomerang-Star0" },
			GUI.LastFrame.Where(d => d.kind == "Texture").Select(d => d.text));
		Assert.Equal("ButtonLevel", Drawn("Button", "2").style);
		Assert.Equal("ButtonLevelLocked", Drawn("Button", "3").style);
		Assert.Equal("ButtonLevelLocked", Drawn("Button", "20").style);

		// A locked level does nothing.
		shown = Play.Run("press 3", "frames 300", "screen");
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.DoesNotContain("LOADING", shown);
		Assert.Contains("Button \"3\"", shown);

		// An open one shows the loading view and loads after the wait.
		shown = Play.Run("press 2", "frames 120", "screen");
		Assert.Contains("LOADING...", shown);
		// After 120 frames the loading view is up but the scene has not changed yet.
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Play.Run("frames 180");
		Assert.Equal("LevelTwo", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void OptionsSlidersSetTheVolumesAndCreditsShow()
	{
		Play.Start();
		Play.Run("frames 60");
		Open("OPTIONS");
		string shown = Open("SOUND");
		// Both sliders start at x 234 and are 400 wide; effects start at 1 and music at 0.4.
		Assert.Contains("Slider \"\" value 1 at 234,420.22 400x40", shown);
		Assert.Contains("Slider \"\" value 0.4 at 234,657.67 400x40", shown);

		// Drag the effects slider to a quarter and the music slider to three quarters.
		Play.Run("down 534 440", "move 334 440", "up", "down 300 677", "move 534 677", "up");
		Assert.Equal(0.25f, AudioManager.GetSoundVolume(), 3);
		// For a music slider at three quarters the test expects an audio source volume of 0.3, not
		// 0.75.
		Assert.Equal(0.3f, GameObject.Find("AudioObject").audio.volume, 3);

		Open("BACK");
		shown = Open("CREDITS");
		Assert.Contains("Label \"" + LanguageManager.GetText("creStr01") + "\"", shown);
		Assert.Contains(LanguageManager.GetText("creStr06"), shown);
		Assert.Contains("Button \"SOUND\"", Open("BACK"));
		Assert.Contains("Button \"LEVEL SELECT\"", Open("BACK"));
		// The effects volume set earlier is still 0.25 after the options screens are left.
		Assert.Equal(0.25f, AudioManager.GetSoundVolume(), 3);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void AchievementsPageAndShareOnlyUnlockedOnes()
	{
		StartWithSaved(() =>
		{
			Prefs.SetInt("GameScore", 0);
			// A saved bool under the achievement's number followed by "A" marks achievement TWO as
			// unlocked.
			Prefs.SetBool((int)AchievementType.TWO + "A", true);
		});
		string first = AchievementTracker.GetAchievementName(AchievementType.ONE);
		string second = AchievementTracker.GetAchievementName(AchievementType.TWO);
		string shown = Open("ACHIEVEMENTS");
		Assert.Contains("Label \"" + first + "\"", shown);
		Assert.Contains("Label \"" + AchievementTracker.GetAchievementDes(AchievementType.ONE) + "\"", shown);
		// Page one holds achievement ONE, which is still locked, so its icon, Share and the left
		// arrow are all drawn disabled.
		Assert.False(Drawn("Texture", "Achievement-Icon-No").enabled);
		Assert.False(Drawn("Button", "Share").enabled);
		Assert.False(GUI.LastFrame.First(d => d.style == "ButtonArrowLeft").enabled);

		// Still locked: sharing does nothing.
		Assert.DoesNotContain("[facebook]", Play.Run("press Share", "frames 5"));
		Assert.False(FacebookAndroid.isSessionValid());

		shown = Play.Run("press ButtonArrowRight", "frames 90", "screen");
		Assert.Contains("Label \"" + second + "\"", shown);
		Assert.DoesNotContain("Label \"" + first + "\"", shown);
		Assert.Contains("Texture \"Achievement-Icon\" at", shown);

		string posted = Play.Run("press Share", "frames 5");
		Assert.Contains("[facebook] login", posted);
		Assert.Contains("[facebook] " + LanguageManager.GetText("fbMessage01") + second, posted);
		// The login leads to the sharing screen, which shows the post's result.
		Assert.Contains(LanguageManager.GetText("fbMessageSuccess"), Play.Run("frames 150", "screen"));
		// BACK from the sharing screen returns to the achievements, still on page two.
		Open("BACK");

		shown = Play.Run("press ButtonArrowLeft", "frames 90", "screen");
		Assert.Contains("Label \"" + first + "\"", shown);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HighScoresShowSavedScoresAndSharingEarnsSeven()
	{
		StartWithSaved(() =>
		{
			// GameScore feeds the overall high score, and each numbered key gives the score of
			// that level's page.
			Prefs.SetInt("GameScore", 900);
			Prefs.SetInt("1Score", 500);
			Prefs.SetInt("2Score", 400);
		});
		string shown = Open("HIGH SCORES");
		Assert.Contains("High Score: 900", shown);
		Assert.Contains("LEVEL 1", shown);
		Assert.Contains("Score: 500", shown);

		shown = Play.Run("press ButtonArrowRight", "frames 90", "screen");
		Assert.Contains("LEVEL 2", shown);
		Assert.Contains("Score: 400", shown);
		// The closing quote matches only the level label, so this does not also match "LEVEL 10"
		// through "LEVEL 19".
		Assert.DoesNotContain("LEVEL 1\"", shown);

		Assert.False(AchievementTracker.GetAchievementStatus(AchievementType.SEVEN));
		string posted = Play.Run("press Share", "frames 5");
		Assert.Contains("[facebook] " + LanguageManager.GetText("fbMessage03"), posted);
		Assert.Contains("900!", posted);
		Assert.True(AchievementTracker.GetAchievementStatus(AchievementType.SEVEN));

		Play.Relaunch();
		Assert.True(AchievementTracker.GetAchievementStatus(AchievementType.SEVEN));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void StorePacksAreRefusedUnpaidAndAddStarShotsWhenPaid()
	{
		Play.Start();
		Play.Run("frames 60");
		Open("STORE");
		foreach (string pack in new[] { "10 Star Shot", "25 Star Shots", "50 Star Shots" })
		{
			string shown = Play.Run("press " + pack, "frames 5", "screen");
			// The product id takes the pack's count from the first word of the button text.
			Assert.Contains("[store] purchase starshot" + pack.Split(' ')[0], shown);
			// The screen dump writes newlines as \n, so the expected status text is escaped to
			// match.
			Assert.Contains(LanguageManager.GetText("storeStatus03").Replace("\n", "\\n"), shown);
			Assert.Equal(0, StarShotManager.GetStarShots());
			Assert.Contains("STAR SHOT", Open("BACK"));
		}

		// answerPaid is a static field that outlives this test, so the finally block turns it back
		// off even when an assertion fails.
		StoreBilling.answerPaid = true;
		try
		{
			string shown = Play.Run("press 25 Star Shots", "frames 5", "screen");
			Assert.Contains(LanguageManager.GetText("storeStatus02").Replace("\n", "\\n"), shown);
			Assert.Equal(25, StarShotManager.GetStarShots());
		}
		finally
		{
			StoreBilling.answerPaid = false;
		}
		// The 25 star shots must survive a relaunch, so the purchase has been saved.
		Play.Relaunch();
		Assert.Equal(25, StarShotManager.GetStarShots());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void HelpPagesTurnAndBackReturnsWhereItWasOpened()
	{
		Play.Start();
		Play.Run("frames 60");
		string shown = Open("HELP");
		Assert.Contains(LanguageManager.GetText("Tut01_01"), shown);
		// The first page has no left arrow and the last page has no right arrow.
		Assert.DoesNotContain("ButtonTutorialLeft", shown);

		shown = Play.Run("press ButtonTutorialRight", "frames 2", "screen");
		Assert.Contains(LanguageManager.GetText("Tut01_02"), shown);
		Assert.Contains("Texture \"Kang4\"", shown);
		// These presses run with no frames between them; after 14 more presses the test expects
		// the last page, Tut03_04.
		for (int i = 0; i < 14; i++) Play.Run("press ButtonTutorialRight");
		shown = Play.Run("frames 2", "screen");
		Assert.Contains(LanguageManager.GetText("Tut03_04"), shown);
		Assert.DoesNotContain("ButtonTutorialRight", shown);
		shown = Play.Run("press ButtonTutorialLeft", "frames 2", "screen");
		Assert.Contains(LanguageManager.GetText("Tut03_03"), shown);
		Assert.Contains("Button \"LEVEL SELECT\"", Open("BACK"));

		// From a failed level's results: five narrow throws, then HELP and BACK.
		Play.Run("press LEVEL SELECT", "frames 90", "press 1", "frames 300", "send TutorialPanel ExitTutorials");
		// Each drag pulls only 25 px down from the boomerang before release; after five such
		// throws the level has failed.
		for (int i = 0; i < 5; i++) Play.Run("down 384 870", "move 384 895", "frames 2", "up", "frames 200");
		Play.Run("frames 300");
		Assert.Equal("LevelEnd", Application.loadedLevelName);
		shown = Open("HELP");
		Assert.Contains(LanguageManager.GetText("Tut01_01"), shown);
		shown = Open("BACK");
		// HELP opened from the results screen returns to the failed results, not to the title, and
		// the scene stays LevelEnd.
		Assert.Contains("LEVEL FAILED", shown);
		Assert.Equal("LevelEnd", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}
}
