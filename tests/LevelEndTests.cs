using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

// The level's end (GameReset, the achievements window or panel), saved progress, and the results
// screen (LevelComplete), played as the player does. In the player's levels a standard throw banks 13
// of the 14 tokens (6200 of 6700 points); the last token lies on the narrow loop, which then hits the
// rock (or, once the rock is gone, the tree) and loses it.
public class LevelEndTests
{
	static void ToLevel(int level)
	{
		Play.ToLevel(level);
		Play.Run("send TutorialPanel ExitTutorials", "frames 10");
	}

	static void Throws(params string[][] throws)
	{
		foreach (string[] t in throws)
		{
			Play.Run(t);
			Play.Run("frames 150");
		}
	}

	// Saved progress as an earlier run left it, read at a fresh start.
	static void Saved(params (string key, object value)[] values)
	{
		Play.StartWithSaved(() =>
		{
			// The tracker reads saved scores only when there is a game score.
			PlayerPrefs.SetInt("GameScore", 1);
			foreach (var (key, value) in values)
			{
				if (value is int) PlayerPrefs.SetInt(key, (int)value);
				else PlayerPrefs.SetFloat(key, (float)value);
			}
		});
	}

	static GUIDrawing Drawn(string text)
	{
		return GUI.LastFrame.FirstOrDefault(d => d.text == text);
	}

	[Fact]
	public void LevelEndListsTheAchievementsInTheNguiWindowAndContinueGoesOn()
	{
		Play.Start();
		bool won = false, lost = false;
		GameReset.winEvent += () => won = true;
		GameReset.loseEvent += () => lost = true;
		ToLevel(1);
		// Two standard throws and a narrow one: no token is left, one boomerang is.
		Throws(Play.Standard, Play.Standard, Play.Narrow);

		string shown = Play.Screen();
		Assert.Contains("UILabel Window/AchievementText \"Token Frenzy\\nCollect 12 tokens with one throw.\\nOne To Spare\\nPass a level with one boomerang left.\\n\"", shown);
		Assert.False(AchievementTracker.GetAchievementStatus(AchievementType.EIGHT));
		Assert.Equal(92f, PlayerPrefs.GetFloat("LevelOnePercentage"));
		Assert.Equal(92f, PlayerPrefs.GetFloat("LevelOnelPercentage"));
		// The level waits for Continue while its music band fades out.
		Play.Run("frames 300");
		Assert.Equal("LevelOne", Application.loadedLevelName);
		Assert.False(GameObject.Find("AudioObject").audio.isPlaying);
		Assert.False(won);

		Play.Run("send AchievementWindow Continue");
		Assert.DoesNotContain("Window/", Play.Screen());
		Assert.False(NguiGameGUI.achievementEarned);
		Assert.Empty(AchievementTracker.GetLevelAchievements());
		Assert.True(won && !lost);
		Play.Run("frames 40");
		Assert.Equal("LevelEnd", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LevelEndListsTheAchievementsInGameGuisPanelWithOnGui()
	{
		Play.Start(ongui: true);
		ToLevel(1);
		Throws(Play.Standard, Play.Narrow);

		Play.Screen();
		Assert.NotNull(Drawn("Achievements Earned"));
		Assert.NotNull(Drawn("Token Frenzy"));
		Play.Run("frames 120");
		Assert.Equal("LevelOne", Application.loadedLevelName);

		Play.Run("press Continue", "frames 40");
		Assert.False(NguiGameGUI.achievementEarned);
		Assert.Equal("LevelEnd", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SavedProgressSurvivesQuittingAndStartingAgain()
	{
		Play.Start();
		ToLevel(1);
		Throws(Play.Standard, Play.Narrow);
		Play.Run("send AchievementWindow Continue", "frames 60", "tap 10 10", "frames 60");

		Play.Relaunch();
		Assert.Equal(7700, AchievementTracker.GetGameScore());
		Assert.Equal(3, AchievementTracker.GetStarScore());
		Assert.True(AchievementTracker.GetAchievementStatus(AchievementType.SIX));
		Assert.Equal(2, AchievementTracker.boomerangsThrown);

		Play.Run("frames 60", "press LEVEL SELECT", "frames 90");
		Assert.NotNull(Drawn("3/60"));
		Assert.Contains(GUI.LastFrame, d => d.kind == "Texture" && d.text == "Boomerang-Star3");
		Assert.Equal("ButtonLevel", Drawn("2").style);
		Assert.Equal("ButtonLevelLocked", Drawn("3").style);

		Play.Run("press BACK", "frames 120", "press HIGH SCORES", "frames 90");
		Assert.NotNull(Drawn("High Score: 7700"));

		Play.Run("press BACK", "frames 120", "press ACHIEVEMENTS", "frames 90");
		for (int i = 0; i < 5; i++)
		{
			Play.Run("press ButtonArrowRight", "frames 60");
		}
		Assert.NotNull(Drawn("Token Frenzy"));
		Assert.NotNull(Drawn("Achievement-Icon"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LevelCompleteCountsUpAndItsButtonsWaitForTheCount()
	{
		Play.Start();
		ToLevel(1);
		Throws(Play.Standard, Play.Narrow);
		Play.Run("send AchievementWindow Continue", "frames 60");

		// Counting up: NEXT does nothing yet, and its touch skips the rest of the count.
		Assert.Equal(0f, Drawn("NEXT").alpha);
		Play.Run("press NEXT", "frames 300");
		Assert.Equal("LevelEnd", Application.loadedLevelName);
		Assert.NotNull(Drawn("LEVEL COMPLETE"));
		Assert.NotNull(Drawn("TOKENS COLLECTED: 92 %"));
		Assert.NotNull(Drawn("TRIAL SCORE: 6200"));
		// Three boomerangs left unthrown.
		Assert.NotNull(Drawn("BOOMERANG BONUS: 1500"));
		Assert.Equal(3, GUI.LastFrame.Count(d => d.text == "Boomerang-Star2_single_Big"));
		Assert.Equal(3, AchievementTracker.GetStarScore());
		Assert.Equal(7700, AchievementTracker.GetGameScore());

		string posted = Play.Run("press SHARE", "frames 200");
		Assert.Contains("[facebook] New high score!: \nI scored 6200!", posted);
		Assert.True(AchievementTracker.GetAchievementStatus(AchievementType.SEVEN));

		Play.Run("press BACK", "frames 200", "press NEXT", "frames 120");
		Assert.NotNull(Drawn("LOADING..."));
		Play.Run("frames 150");
		Assert.Equal("LevelTwo", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void FailedLevelShowsLevelFailedAndReplayPlaysItAgain()
	{
		Play.Start();
		bool won = false, lost = false;
		GameReset.winEvent += () => won = true;
		GameReset.loseEvent += () => lost = true;
		ToLevel(1);
		// Five narrow throws lose their token on the rock: nothing banked, no achievement to show.
		Throws(Play.Narrow, Play.Narrow, Play.Narrow, Play.Narrow, Play.Narrow);
		Assert.True(lost && !won);
		Play.Run("frames 40", "tap 10 10", "frames 60");

		Assert.Equal("LevelEnd", Application.loadedLevelName);
		Assert.NotNull(Drawn("LEVEL FAILED"));
		Assert.NotNull(Drawn("TOKENS COLLECTED: 0 %"));
		Assert.NotNull(Drawn("HELP"));
		Assert.Null(Drawn("NEXT"));
		Assert.Equal(0, AchievementTracker.GetStarScore());
		Assert.False(PlayerPrefs.HasKey("LevelOneStarScore"));

		Play.Run("press REPLAY", "frames 300");
		Assert.Equal("LevelOne", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ReplayScoringBelowTheBestKeepsTheBest()
	{
		Saved(("LevelOnePercentage", 100f), ("LevelOnelPercentage", 100f), ("LevelOneStarScore", 3), ("StarScore", 3),
			("GoldStarScore", 3), ("1Score", 9000), ("GameScore", 9000));
		ToLevel(1);
		Throws(Play.Standard, Play.Narrow);
		Play.Run("send AchievementWindow Continue", "frames 60", "tap 10 10", "frames 60");

		Assert.NotNull(Drawn("TOKENS COLLECTED: 92 %"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("LevelOnePercentage"));
		Assert.Equal(92f, PlayerPrefs.GetFloat("LevelOnelPercentage"));
		Assert.Equal(3, AchievementTracker.GetStarScore());
		Assert.Equal(3, AchievementTracker.GetGoldStarScore());
		Assert.Equal(9000, PlayerPrefs.GetInt("1Score"));
		Assert.Equal(9000, AchievementTracker.GetGameScore());

		Play.Run("press EXIT", "frames 2");
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void EveryTokenBankedEndsTheLevelWithGoldStars()
	{
		Saved(("LevelFourPercentage", 80f));
		ToLevel(5);
		// Level five (N E N E N): the first explosive one blasts the rock, the second (swapped to the
		// front) the tree, and the last normal one banks the last token with the last boomerang.
		Throws(Play.Standard, Play.Narrow);
		Play.Run("send BoomTwo SwitchBoomerang", "frames 30");
		// The last one flies the whole loop.
		Throws(Play.Narrow, Play.Narrow);
		Play.Run("frames 150");

		Assert.Contains("Down To The Wire", Play.Screen());
		Assert.Equal(100f, PlayerPrefs.GetFloat("LevelFivePercentage"));
		Play.Run("send AchievementWindow Continue", "frames 60", "tap 10 10", "frames 60");
		Assert.NotNull(Drawn("TOKENS COLLECTED: 100 %"));
		Assert.Equal(3, GUI.LastFrame.Count(d => d.text == "epic_star"));
		Assert.Equal(3, AchievementTracker.GetGoldStarScore());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LastLevelEarnsWalkaboutAndEndsWithCongratulations()
	{
		Saved(("LevelNineteenPercentage", 80f), ("StarScore", 57));
		ToLevel(20);
		Throws(Play.Standard, Play.Standard, Play.Narrow);

		Assert.Contains("Walkabout", Play.Screen());
		Play.Run("send AchievementWindow Continue", "frames 60", "tap 10 10", "frames 60");
		// Its three stars make all sixty.
		Assert.True(AchievementTracker.GetAchievementStatus(AchievementType.TWO));

		Play.Run("press NEXT", "frames 300");
		Assert.Equal("LevelEnd", Application.loadedLevelName);
		Assert.NotNull(Drawn("CONGRATULATIONS!\nYou have finished every level!"));
		Play.Run("press MAIN MENU", "frames 2");
		Assert.Equal("TitleScreen", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}
}
