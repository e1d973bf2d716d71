using UnityEngine;
using System.Collections.Generic;

// Inspector (on "GUI", with GameGUI and CoinBank): nothing to set.

/// <summary>
/// Keeps the level's score. The token values picked up during a throw wait in collectedValue until
/// CoinBank banks them into levelScore. At the level's end it adds the bonus for the boomerangs left
/// and saves the level's score.
/// </summary>
public class ScoreGUI : MonoBehaviour
{
	public static List<int> collectedValue = new List<int>();
	public static int levelScore;
	public static int boomBonus;

	/// <summary>
	/// Each unthrown boomerang is worth this much; whole hundreds, as LevelComplete counts in 100s.
	/// </summary>
	private const int BOOMERANG_BONUS = 500;

	private int maximumScore;

	private Collectable.SetScore sDel;
	private GameReset.ScoreCheck checkDel;
	private BoomerangSwitch.GCheck gDel;

	/// <summary>
	/// The banked score over the maximum, as a whole percent, so 100 only when every token is banked.
	/// </summary>
	public int percentage
	{
		get
		{
			if(maximumScore == 0)
				return 0;

			return levelScore * 100 / maximumScore;
		}
	}

	void Awake()
	{
		// The statics outlive the scene, so each level starts from nothing.
		collectedValue.Clear();
		levelScore = 0;
		boomBonus = 0;
	}

	void Start()
	{
		SetUpListeners();
	}

	private void SetUpListeners()
	{
		sDel = AddScore;
		Collectable.startScore += sDel;

		checkDel = CheckScore;
		GameReset.checkScore += checkDel;

		// gameCheck is raised only once the level is over.
		gDel = LevelEnd;
		BoomerangSwitch.gameCheck += gDel;
	}

	private void DestroyListeners()
	{
		Collectable.startScore -= sDel;
		GameReset.checkScore -= checkDel;
		BoomerangSwitch.gameCheck -= gDel;
	}

	void OnDestroy()
	{
		DestroyListeners();
	}

	private void AddScore(string boomName, int score, int maximumScore)
	{
		collectedValue.Add(score);
		this.maximumScore = maximumScore;
	}

	private float CheckScore()
	{
		return percentage;
	}

	private void LevelEnd()
	{
		// LevelComplete shows boomerangCount + 1 boomerangs as unthrown.
		boomBonus = (BoomerangType.boomerangCount + 1) * BOOMERANG_BONUS;

		// Scene 2 is level 1.
		AchievementTracker.SetGameScore(levelScore + boomBonus, Application.loadedLevel - 1);
	}
}
