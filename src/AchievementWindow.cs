using UnityEngine;

// Inspector (on an object named "AchievementWindow" in each NGUI panel): window (the child holding the labels and the Continue button, inactive at start), achievementText (a UILabel inside it).

/// <summary>
/// The NGUI window that lists the achievements earned in the level. The level goes on to LevelEnd
/// only when its Continue raises startLevelReset.
/// </summary>
public class AchievementWindow : MonoBehaviour
{
	public delegate void LevelReset();
	public static LevelReset startLevelReset = delegate{};

	public GameObject window;
	public UILabel achievementText;

	private GameReset.AchievementEarned aDel;

	/// <summary>
	/// Listens only while enabled, so the windows of the panels NguiGameGUI turns off stay quiet.
	/// </summary>
	void OnEnable()
	{
		aDel = ShowAchievements;
		GameReset.showAchievement += aDel;
	}

	void OnDisable()
	{
		GameReset.showAchievement -= aDel;
	}

	private void ShowAchievements()
	{
		string text = string.Empty;

		foreach(AchievementType type in AchievementTracker.GetLevelAchievements())
		{
			text += AchievementTracker.GetAchievementName(type) + "\n" + AchievementTracker.GetAchievementDes(type) + "\n";
		}

		window.SetActiveRecursively(true);
		achievementText.text = text;
	}

	public void Continue()
	{
		AudioManager.PlayEffect("boomerang_button");

		AchievementTracker.ClearLevelAchievements();
		NguiGameGUI.achievementEarned = false;
		window.SetActiveRecursively(false);

		startLevelReset();
	}
}
