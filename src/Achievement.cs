/*
 * Holds game-wide static state: an achievement enum, the current and last loaded level, and
 * references to shared scene objects.
 */
using UnityEngine;

public enum AchievementType {ONE, TWO, THREE, FOUR, FIVE, SIX, SEVEN, EIGHT, NINE, TEN};

public static class LevelLoad {
	
	//Static public members
	public static int currentLevelLoaded;
	public static string lastLevelLoaded;
	public static int lastLevelInt;
	
}

public static class SceneObjects{
	
	static public GameObject LevelBase, LevelScenery, LevelCoins, inGameMenu;
	
}
