using System.Linq;
using UnityEngine;
using Xunit;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

// Aim and throw, tokens, obstacles, split and explosive boomerangs, queue and swap,
// played with the player's commands on the level layout of player/Scenes.cs.
public class ThrowTests
{
	/// <summary>Opens the level from the title, the levels before it passed; saved is more saved progress.</summary>
	static void StartLevel(int level, bool ongui = false, System.Action saved = null, bool closeTutorial = true)
	{
		Play.StartWithSaved(() =>
		{
			for (int i = 0; i < level - 1; i++)
			{
				PlayerPrefs.SetFloat(Scenes.LevelNames[i] + "Percentage", 80);
			}
			saved?.Invoke();
		}, ongui);
		Play.ToLevel(level);
		Assert.Equal(Scenes.LevelNames[level - 1], Application.loadedLevelName);
		// Levels 1, 2, 4 and 5 open their NGUI tutorial; aiming and swapping wait until it is closed.
		if (!ongui && closeTutorial)
		{
			Play.Run("send TutorialPanel ExitTutorials", "frames 30");
		}
	}

	static GameObject Boom => BoomerangType.GetInstance.currentBoomerang;

	static GameObject Find(string name) => GameObject.Find(name);

	static string Material(string name) => Find(name).renderer.material.name;

	static string Icon(string name) => Find(name).GetComponent<UISprite>().spriteName;

	[Fact]
	public void TouchSelectsDragAimsAndReleaseThrowsAlongThePath()
	{
		StartLevel(1, closeTutorial: false);
		// The tutorial is open: the touch selects nothing.
		Play.Run("down 384 870", "up");
		Assert.True(Find("BoomerangTrigger").collider.enabled);
		Play.Run("send TutorialPanel ExitTutorials", "frames 30");
		float zoom = Camera.mainCamera.orthographicSize;

		Play.Run("down 384 870");
		Transform piece = Boom.transform.GetChild(0);
		Assert.Equal(0.4f, piece.localScale.x, 3);
		Assert.False(Find("BoomerangTrigger").collider.enabled);

		// Pulled down and to the left: it follows the finger, turns to the field, the path shows and the camera zooms in.
		Play.Run("move 384 920", "move 250 920");
		Assert.True(Boom.transform.position.x < -2f && Boom.transform.position.z < -0.9f);
		Assert.InRange(Boom.transform.rotation.eulerAngles.y, 30f, 45f);
		Assert.True(Find("CurveMarker1").renderer.enabled);
		Assert.True(Camera.mainCamera.orthographicSize < zoom);

		Play.Run("frames 2", "up");
		Vector3 release = Boom.transform.position;
		Play.Run("frames 20");
		Assert.True(BoomerangControl.isMoving);
		Assert.Equal(1, AchievementTracker.boomerangsThrown);
		Assert.Equal(0.1f, piece.localScale.x, 3);
		Assert.False(Find("CurveMarker1").renderer.enabled);
		Assert.Contains(CurvePoints.GetAllCurvePoints(), p => Vector3.Distance(p, Boom.transform.position) < 0.5f);
		Assert.True(Vector3.Distance(release, Boom.transform.position) > 2f);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void ReleaseOffTheEdgesOrAboveTheStartPutsTheBoomerangBack()
	{
		StartLevel(1);
		// Left edge, right edge, above the start, and dragged up out of the aiming area.
		foreach (string away in new[] { "move 10 920", "move 765 920", "move 384 850", "move 384 700" })
		{
			Play.Run("down 384 870", "move 384 920", away, "up", "frames 30");
			Assert.False(BoomerangControl.isMoving);
			Assert.Equal(Vector3.zero, Boom.transform.position);
			Assert.Equal(0.3f, Boom.transform.GetChild(0).localScale.x, 3);
			Assert.True(Find("BoomerangTrigger").collider.enabled);
		}
		Assert.Equal(0, AchievementTracker.boomerangsThrown);
		Assert.Equal(4, BoomerangType.boomerangCount);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TokensPickedInFlightBankAfterAFullFlight()
	{
		StartLevel(1, ongui: true, saved: () =>
		{
			PlayerPrefs.SetInt("GameScore", 0);
			PlayerPrefs.SetInt("BoomerangsThrown", 99);
		});
		float gauge = Gauge();
		// Thrown as the fading token shows again: every token on the loop is picked, each once.
		Collider fading = Find("fCoin1").collider;
		for (int i = 0; i < 600 && fading.enabled; i++)
		{
			Play.Run("frames 1");
		}
		for (int i = 0; i < 600 && !fading.enabled; i++)
		{
			Play.Run("frames 1");
		}
		Play.Run(Play.Standard);
		Play.Run("frames 40");
		Assert.NotEmpty(ScoreGUI.collectedValue);
		Assert.Equal(0, ScoreGUI.levelScore);

		Play.Run("frames 150");
		Assert.Equal(12 * 500 + 200, ScoreGUI.levelScore);
		Assert.Empty(ScoreGUI.collectedValue);
		Assert.Null(Find("fCoin1"));
		Assert.Null(Find("mCoin1"));
		Assert.Equal(new[] { "nCoin12" }, Host.AllObjects().Where(g => g.GetComponent<Collectable>() != null).Select(g => g.name));
		Assert.True(Gauge() < gauge);
		Assert.True(AchievementTracker.GetAchievementStatus(AchievementType.SIX));
		Assert.True(AchievementTracker.GetAchievementStatus(AchievementType.FOUR));
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>The top of the gauge's white fill on the OnGUI HUD; it rises as the score grows.</summary>
	static float Gauge() => GUI.LastFrame.First(d => d.kind == "Texture" && d.text == "white_fill").rect.y;

	[Fact]
	public void HitsStopNormalBoomerangsAndBlastsBreakRocksAndBurnTrees()
	{
		// Level 5: N E N E N.
		StartLevel(5, ongui: true);
		Play.Run(Play.Narrow);
		Play.Run("frames 25");
		Vector3 hit = Boom.transform.position;
		Assert.Equal("boom_hit", Material("BoomerangN"));
		Assert.Contains("Tokens Lost!", Play.Screen());
		Assert.Equal(1, Find("ParticleCoinLoss(Clone)").particleSystem.particleCount);
		Play.Run("frames 5");
		Assert.Equal(hit, Boom.transform.position);
		Play.Run("frames 60");
		Assert.Equal("BoomerangE(Clone)", Boom.name);
		Assert.Equal(0, ScoreGUI.levelScore);
		Assert.Empty(ScoreGUI.collectedValue);
		Assert.NotNull(Find("Rock1"));

		// The explosive one hits the rock: it explodes and is gone.
		Play.Run(Play.Narrow);
		Play.Run("frames 100");
		Assert.Null(Find("Rock1"));

		// Swapped for the other explosive one, which flies past the rock's place into the tree.
		Play.Run("press BoomNormal", "frames 30");
		Assert.Equal(BoomerangType.BoomType.EXPLODE, BoomerangType.GetInstance.currentType);
		Play.Run(Play.Narrow);
		Play.Run("frames 60");
		Assert.Equal(TreeState.treeState.FIRE, Find("Tree1").GetComponent<TreeState>().currentState);
		Assert.Equal("tree_explode", Material("Tree1"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void SplitPiecesShowOnATapHideOnTheNextAndDropOffWhenTheyHit()
	{
		// Level 4: N S N S N; the swap brings the split one.
		StartLevel(4);
		Play.Run("send Boom SwitchBoomerang", "frames 30");
		Play.Run(Play.Narrow);
		Play.Run("frames 3", "tap 384 300");
		Assert.True(Find("BoomerangS2").renderer.enabled && Find("BoomerangS2").collider.enabled);
		Assert.True(Find("BoomerangS3").renderer.enabled && Find("BoomerangS3").collider.enabled);

		// S3 hits the rock and drops off; S1 passes through it within the second after and flies on.
		Play.Run("frames 22");
		Assert.Null(Find("BoomerangS3").transform.parent.parent);
		Assert.Equal("boom_hit", Material("BoomerangS3"));
		Assert.Same(Boom.transform, Find("BoomerangS1").transform.parent.parent);
		Assert.Equal("boom", Material("BoomerangS1"));
		Assert.True(Find("BoomerangS1").transform.position.z > 5.1f);

		Play.Run("tap 384 300");
		Assert.False(Find("BoomerangS2").renderer.enabled || Find("BoomerangS2").collider.enabled);
		Play.Run("frames 100");
		Assert.Equal("BoomerangN(Clone)", Boom.name);
		Assert.Equal(3, BoomerangType.boomerangCount);
		Assert.Empty(Host.Exceptions);

		// The OnGUI HUD's star-collider loops reach only the pieces still attached: the star shot
		// off with the tap, then, after a normal one into the rock, on with the tap, and on without it.
		StartLevel(4, ongui: true, saved: () => PlayerPrefs.SetInt("StarShots", 10));
		Play.Run("press BoomNormal", "frames 20");
		Play.Run(Play.Narrow);
		Play.Run("frames 3", "tap 384 300", "frames 22");
		Assert.Null(Find("BoomerangS3").transform.parent.parent);
		Play.Run("frames 100");
		Assert.Equal(3, BoomerangType.boomerangCount);
		Play.Run(Play.Narrow);
		Play.Run("frames 125");
		foreach (bool tapped in new[] { true, false })
		{
			if (!tapped)
			{
				StartLevel(4, ongui: true, saved: () => PlayerPrefs.SetInt("StarShots", 10));
			}
			Play.Run("press BoomNormal", "frames 20", "press 10", "frames 1");
			Assert.Equal(BoomerangType.BoomType.SPLIT, BoomerangType.GetInstance.currentType);
			Play.Run(Play.Narrow);
			Play.Run("frames 3", tapped ? "tap 384 300" : "frames 1", "frames 122");
			Assert.Equal(9, StarShotManager.GetStarShots());
			Assert.Empty(Host.Exceptions);
		}
	}

	[Fact]
	public void ExplosiveTapStopsItAndItsBlastEndsTheTurn()
	{
		// Level 5: N E N E N; the swap brings the explosive one.
		StartLevel(5);
		Play.Run("send Boom SwitchBoomerang", "frames 30");
		Play.Run(Play.Narrow);
		Play.Run("frames 15", "tap 384 300");
		// Stopped short of the rock (its collider starts at z 3.82), blasting.
		Vector3 stop = Boom.transform.position;
		Assert.True(stop.z < 3.2f);
		Assert.Equal("blast", Material("BoomerangE"));
		Play.Run("frames 5");
		Assert.Equal(stop, Boom.transform.position);
		Assert.True(BoomerangControl.isMoving);

		Play.Run("frames 60");
		Assert.Null(Find("Rock1"));
		Assert.Equal("BoomerangN(Clone)", Boom.name);
		Assert.False(BoomerangControl.isMoving);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void QueueComesInOrderSwapsOnlyAtRestAndItsEndRunsTheLevelCheck()
	{
		// Level 4: N S N S N. The one at the launch spot is N; the icons show the four behind it.
		StartLevel(4);
		Assert.Equal(BoomerangType.BoomType.NORMAL, BoomerangType.GetInstance.currentType);
		Assert.Equal(new[] { "SplitBoomButton", "NorBoomButton", "SplitBoomButton", "NorBoomButton" },
			new[] { "Boom", "BoomOne", "BoomTwo", "BoomThree" }.Select(Icon));
		Play.Run("send Boom SwitchBoomerang", "frames 30");
		Assert.Equal("BoomerangS(Clone)", Boom.name);
		Assert.Equal("NorBoomButton", Icon("Boom"));

		// A 45 pixel pull: a loop that misses the rock and the tree and lands. The front icon refuses
		// a swap in flight and while the landed throw banks.
		Vector3 front = Find("Boom").transform.position;
		Play.Run("down 384 870", "move 384 880", "move 384 915", "frames 2", "up", "frames 10");
		GameObject flying = Boom;
		Play.Run("send Boom SwitchBoomerang", "frames 30");
		Assert.Same(flying, Boom);
		for (int i = 0; i < 200 && !CoinBank.isBanking; i++)
		{
			Play.Run("frames 1");
		}
		Assert.True(CoinBank.isBanking);
		Play.Run("send Boom SwitchBoomerang", "frames 60");
		Assert.True(ScoreGUI.levelScore > 0);
		Assert.Equal(BoomerangType.BoomType.NORMAL, BoomerangType.GetInstance.currentType);
		Assert.Equal(new[] { 0, 1, 0 }, BoomerangType.levelBoomerangsStack.ToArray());
		// The icons slid: the thrown one is gone and the next is in front.
		Assert.Null(Find("Boom"));
		Assert.True(Vector3.Distance(front, Find("BoomOne").transform.position) < 0.01f);

		for (int i = 0; i < 4; i++)
		{
			Play.Run(Play.Narrow);
			Play.Run("frames 90");
		}
		// The level check ran: the pull's twelve tokens earned an achievement, shown before the level end.
		Play.Run("frames 150");
		Assert.Contains("Achievements Earned", Play.Screen());
		Play.Run("send AchievementWindow Continue", "frames 120");
		Assert.Equal("LevelEnd", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}
}
