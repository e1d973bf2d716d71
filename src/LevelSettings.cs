using UnityEngine;
using System.Collections.Generic;

// Inspector (on "GameSettings"): boomerangSpeed, boomerangs (the level's five, in throw order), inGameMenu (the in-game menu object, inactive at start).

/// <summary>
/// The level's settings. It also sets the level up in Awake, so the level's boomerangs and menu are
/// in place before BoomerangSwitch, GameGUI and GUIBoomerang start.
/// </summary>
public class LevelSettings : MonoBehaviour
{
	public float boomerangSpeed;
	public BoomerangType.BoomType[] boomerangs;
	public GameObject inGameMenu;

	void Awake()
	{
		LevelLoad.currentLevelLoaded = Application.loadedLevel;

		BoomerangType.levelBoomerangs = new List<int>();
		BoomerangType.levelBoomerangsStack = new Stack<int>();

		for(int i = 0; i < boomerangs.Length; i++)
		{
			BoomerangType.levelBoomerangs.Add((int)boomerangs[i]);
			// Pushed from the last to the first, so Pop gives them in throw order.
			BoomerangType.levelBoomerangsStack.Push((int)boomerangs[boomerangs.Length - 1 - i]);
		}

		SceneObjects.inGameMenu = inGameMenu;
	}
}
