/*
 * Holds achievement and score state for the whole game in static fields, which are filled once
 * when the class is first used. The static constructor gives every achievement slot a false
 * status, zero progress, and a localized name and description. If the "GameScore" key exists, it
 * then overwrites the totals and statuses with values read from PreviewLabs.PlayerPrefs. The score
 * setters change the in-memory totals and write them back under the same keys. The per-level list
 * gathers achievement types until ClearLevelAchievements empties it.
 */
using UnityEngine;
using System.Collections.Generic;

public static class AchievementTracker 
{
	static int gameScore;
	static int starScore;
	static int goldStarScore;
	/// <summary>
	/// The constructor casts each index from 0 to TOTAL_ACHIEVEMENTS minus one to AchievementType
	/// and indexes both string arrays with it, so each array needs at least this many entries.
	/// </summary>
	private const int TOTAL_ACHIEVEMENTS = 10;
	
	static Dictionary<AchievementType, int> AchievementProgress = new Dictionary<AchievementType, int>();
	static Dictionary<AchievementType, bool> AchievementStatus = new Dictionary<AchievementType, bool>();
	
	static Dictionary<AchievementType, string> AchievementName = new Dictionary<AchievementType, string>();
	static Dictionary<AchievementType, string> AchievementDes = new Dictionary<AchievementType, string>();

	static List<AchievementType> levelAchievements = new List<AchievementType>();
	
	public static int boomerangsThrown;

    /// <summary>
    /// These arrays are filled by field initializers, which run before the static constructor body,
    /// so the constructor loop can already read them.
    /// </summary>
    public static string[] achievementStrings = {
        LanguageManager.GetText("achStr01"),
        LanguageManager.GetText("achStr02"),
        LanguageManager.GetText("achStr03"),
        LanguageManager.GetText("achStr04"),
        LanguageManager.GetText("achStr05"),
        LanguageManager.GetText("achStr06"),
        LanguageManager.GetText("achStr07"),
        LanguageManager.GetText("achStr08"),
        LanguageManager.GetText("achStr09"),
        LanguageManager.GetText("achStr10")
    };

	public static string[] achievementNames = {
        LanguageManager.GetText("achName01"),
        LanguageManager.GetText("achName02"),
        LanguageManager.GetText("achName03"),
        LanguageManager.GetText("achName04"),
        LanguageManager.GetText("achName05"),
        LanguageManager.GetText("achName06"),
        LanguageManager.GetText("achName07"),
        LanguageManager.GetText("achName08"),
        LanguageManager.GetText("achName09"),
        LanguageManager.GetText("achName10")
    };
	
	static AchievementTracker()
	{
		
		for(int i = 0; i < TOTAL_ACHIEVEMENTS; ++i)
		{
			if(!AchievementStatus.ContainsKey((AchievementType)i))
				AchievementStatus.Add((AchievementType)i, false);
			
			if(!AchievementProgress.ContainsKey((AchievementType)i))
				AchievementProgress.Add((AchievementType)i, 0);

			// A name and its description are always stored together, so checking AchievementName
			// covers both.
			if(!AchievementName.ContainsKey((AchievementType)i))
			{
				AchievementName[(AchievementType)i] = achievementNames[i];
				AchievementDes[(AchievementType)i] = achievementStrings[i];
			}
		}
		
		// "GameScore" serves as the marker that a save exists. Status keys are the index followed
		// by "A", so achievement 3 is read from "3A".
		if(PreviewLabs.PlayerPrefs.HasKey("GameScore"))
		{
			gameScore = PreviewLabs.PlayerPrefs.GetInt("GameScore");
			starScore = PreviewLabs.PlayerPrefs.GetInt("StarScore");
			goldStarScore = PreviewLabs.PlayerPrefs.GetInt("GoldStarScore");
			boomerangsThrown = PreviewLabs.PlayerPrefs.GetInt("BoomerangsThrown");
			
				for(int i = 0; i < TOTAL_ACHIEVEMENTS; ++i)
			{
				AchievementStatus[(AchievementType)i] = PreviewLabs.PlayerPrefs.GetBool(i + "A");
			}
		}
		
		else
		{
			gameScore = 0;
			starScore = 0;
			goldStarScore = 0;
			boomerangsThrown = 0;
		}
	}
	
	public static void SetLevelAchievements(AchievementType type)
	{
		levelAchievements.Add( type );
	}
	
	public static void ClearLevelAchievements()
	{
		levelAchievements.Clear();
	}
	
	/// <summary>
	/// Returns the live list rather than a copy, so changes made by a caller show up here.
	/// </summary>
	public static List<AchievementType> GetLevelAchievements()
	{
		return levelAchievements;
	}
	
	public static string GetAchievementName(AchievementType type)
	{
		return AchievementName[type];
	}
	
	public static string GetAchievementDes(AchievementType type)
	{
		return AchievementDes[type];
	}
	
	public static void SetAchievementStatus(AchievementType type, bool status)
	{
		AchievementStatus[type] = status;
		// Any status change, true or false, also appends the type to the level list, so two calls
		// add the type twice. Only the in-memory dictionary is written.
		levelAchievements.Add(type);
	}
	
	public static bool GetAchievementStatus(AchievementType type)
	{
		return AchievementStatus[type];
	}
	
	public static int GetGameScore()
	{
		return gameScore;
	}
	
	public static void SetGameScore(int levelScore, int currentLevel)
	{
		// Only an improvement on the level's stored best adds to the total. Stored 300 and new 450
		// gives gameScore +150 and a best of 450; a new 200 changes nothing.
		if(levelScore > PreviewLabs.PlayerPrefs.GetInt(currentLevel + "Score"))
		{
			int difference = levelScore - PreviewLabs.PlayerPrefs.GetInt(currentLevel + "Score");
			gameScore += difference;
			PreviewLabs.PlayerPrefs.SetInt("GameScore", gameScore);
			PreviewLabs.PlayerPrefs.SetInt(currentLevel + "Score", levelScore);
		}
	}
	
	public static int GetStarScore()
	{
		return starScore;
	}
	
	public static int GetGoldStarScore()
	{
		return goldStarScore;
	}
	
	public static void SetStarScore(int stars, float percentage)
	{
		// Stars always count toward starScore, but count toward the gold total only when
		// percentage is exactly 100.0f. For example, 3 stars at 100 adds 3 to both totals, while 3
		// stars at 99.5 adds 3 only to starScore.
		starScore += stars;
		PreviewLabs.PlayerPrefs.SetInt("StarScore", starScore);
		if(percentage == 100.0f)
		{
			goldStarScore += stars;
			PreviewLabs.PlayerPrefs.SetInt("GoldStarScore", goldStarScore);
		}
	}
}
