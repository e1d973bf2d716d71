/*
 * Draws the pause menu shown during a level, and a level-select grid reachable from it, using
 * Unity's immediate-mode GUI. A screen change takes two steps. A button stores the target in
 * tempTState and starts the inherited menuFadeOut, and only when Menu.transitionFinished fires
 * does stateChange copy it into tState, which OnGUI switches on. stateChange also reloads each
 * level's stored completion percentage, which the grid turns into star icons. Resume reactivates
 * the paused level objects and gives control back to the boomerang, while Exit fades the level
 * music and the menu alpha before loading the title scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameScreen : Menu
{
	/// <summary>
	/// Loading is pinned to 2, so LevelSelect becomes 3; this file only compares the names, never
	/// the numbers.
	/// </summary>
	enum TitleStates {Main, Loading = 2, LevelSelect}
	
	GUISkin mainSkin;
	/// <summary>
	/// tState is what OnGUI draws; tempTState holds the pending target until a menu transition
	/// finishes.
	/// </summary>
	TitleStates tState, tempTState;
	
	fTransition fDel;
	float startTime;
	
	/// <summary>
	/// Cached completion percentages, indexed like levelNames and refreshed only in stateChange.
	/// </summary>
	float[] percentage;

	/// <summary>
	/// Each name plus "Percentage" forms the PlayerPrefs key for that level's score. The array
	/// order is also the grid order, so entry k belongs to button k+1.
	/// </summary>
	string[] levelNames = new string[]{"LevelOne","LevelTwo","LevelThree","LevelFour","LevelFive","LevelSix","LevelSeven","LevelEight",
		"LevelNine","LevelTen","LevelEleven","LevelTwelve","LevelThirteen","LevelFourteen","LevelFifteen","LevelSixteen","LevelSeventeen",
		"LevelEighteen","LevelNineteen","LevelTwenty"};
	
	/// <summary>
	/// The levels' music tracks; StopMusic fades only the one that is playing.
	/// </summary>
	string[] levelTracks = new string[]{"level_1","level_5","level_10","level_15"};
	
	float levelXPos = 190.0f;
	/// <summary>
	/// Vertical centre of the current grid row; OnGUI steps it down per row and resets it after the
	/// grid.
	/// </summary>
	float levelYPos;
	
	Texture2D blankStar;
	Texture2D oneStar;
	Texture2D twoStar;
	Texture2D threeStar;
	Texture2D threeStarG;
	
	GameObject effectObject;
	GameObject effectObjectTwo;
	
	/// <summary>
	/// The listener is added last and percentage is allocated first, so stateChange never runs
	/// before the array exists.
	/// </summary>
	protected override void Start()
	{
		percentage = new float[levelNames.Length];
		
		levelYPos = (Screen.height / ScreenRes.ScreenHeight) + 160.0f;
		
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() + "/MainMenu", typeof(UnityEngine.Object)) as GUISkin;

		blankStar = Resources.Load ("MenuItems/TitleScreen/Buttons/Boomerang-Star0", typeof(Texture2D)) as Texture2D;
		oneStar = Resources.Load ("MenuItems/TitleScreen/Buttons/Boomerang-Star1", typeof(Texture2D)) as Texture2D;
		twoStar = Resources.Load ("MenuItems/TitleScreen/Buttons/Boomerang-Star2", typeof(Texture2D)) as Texture2D;
		threeStar = Resources.Load ("MenuItems/TitleScreen/Buttons/Boomerang-Star3", typeof(Texture2D)) as Texture2D;
		threeStarG = Resources.Load ("MenuItems/TitleScreen/Buttons/Boomerang-Star3G", typeof(Texture2D)) as Texture2D;
			
		base.Start();
		
		SetUpListeners();
	}
	
	/// <summary>
	/// Wraps stateChange in fDel so the same delegate instance can later be removed from the static
	/// Menu.transitionFinished event.
	/// </summary>
	void SetUpListeners()
	{
		fDel += new fTransition(stateChange);
		Menu.transitionFinished += fDel;
		
	}
	
	void DestroyListeners()
	{
		Menu.transitionFinished -= fDel;
	}
	
	/// <summary>
	/// Both the base listeners and this screen's delegate come off the static event, otherwise
	/// later transitions would still call stateChange on this destroyed screen.
	/// </summary>
	void OnDestroy()
	{
		base.DestroyListeners();
		DestroyListeners();
	}

	/// <summary>
	/// Runs when a menu transition finishes: commits the pending state, then re-reads every level's
	/// stored percentage so the stars match saved scores.
	/// </summary>
	void stateChange()
	{
		tState = tempTState;
		
		for (int i = 0; i < levelNames.Length; ++i)
		{
			percentage[i] = PreviewLabs.PlayerPrefs.GetFloat(levelNames[i] + "Percentage");
		}
	}
	
	/// <summary>
	/// Finds the two effect players by name and mutes whichever holds the boomerang flight loop,
	/// but only when at least one of them is playing; Resume unmutes both.
	/// </summary>
	void OnEnable()
	{
		effectObject = GameObject.Find("EffectSoundObject");
		effectObjectTwo = GameObject.Find("EffectSoundObjectTwo");
		
		if (effectObject.audio.isPlaying || effectObjectTwo.audio.isPlaying)
		{
			if (effectObject.audio.clip != null && effectObject.audio.clip.name == "boomerang_flight_loop_main")
			{
				effectObject.audio.mute = true;
			}
			
			if (effectObjectTwo.audio.clip != null && effectObjectTwo.audio.clip.name == "boomerang_flight_loop_main")
			{
				effectObjectTwo.audio.mute = true;
			}
		}
	}
	
	void OnGUI()
	{
		// The layout is written in ScreenRes units; the GUI matrix scales it to the real screen
		// width and shifts it down by offset.
		float scale = Screen.width / ScreenRes.ScreenWidth;
		float offset = 0;
		
		if (scale > 0.75f)
			offset = 50;
		else
			offset = 50;
		
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, offset, 0), Quaternion.identity, new Vector3(scale, scale, 1));
		
		GUI.skin = mainSkin;
				
		// Menu.alphaAmount fades every control drawn below; ScreenWait lowers it before the scene
		// is left.
		GUI.color = new Color(1.0f, 1.0f, 1.0f, Menu.alphaAmount);
		
		switch(tState){
		case TitleStates.Main:
			
			// The scene index minus one is shown as the level number, e.g. scene 2 reads as level
			// 1.
			GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 200, ScreenRes.ScreenHeight/8 - 100, 400, 200),LanguageManager.GetText("LEVEL") + " " + (Application.loadedLevel - 1).ToString(),mainSkin.customStyles[12]);
			
			// canTouch is tested after GUI.Button, so the button is always drawn and a click only
			// acts while canTouch is true.
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/2 - 125, ScreenRes.ScreenHeight/3.6f - 62.5f, 250,125),LanguageManager.GetText("LEVEL SELECT"),mainSkin.customStyles[0]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 2;
				// Fades out to this same screen; tState only becomes LevelSelect once stateChange
				// runs at the end of the fade.
				tempTState = TitleStates.LevelSelect;
				StartCoroutine(menuFadeOut ("InGameScreen", "InGameScreen", true));
				
			}
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/2 - 125, ScreenRes.ScreenHeight/2.5f - 62.5f, 250,125),LanguageManager.GetText("STORE"),mainSkin.customStyles[0]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 2;
				StartCoroutine(menuFadeOut ("Store", "InGameScreen", true));
			}
			
			if (GUI.Button (new Rect(ScreenRes.ScreenWidth/2 - 125, ScreenRes.ScreenHeight/1.9f - 62.5f, 250,125), LanguageManager.GetText("OPTIONS"), mainSkin.customStyles[0]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 0;
				StartCoroutine(menuFadeOut ("Options", "InGameScreen", true));
			}
			
			if (GUI.Button (new Rect(ScreenRes.ScreenWidth/2 - 75, ScreenRes.ScreenHeight/1.54f - 75, 150,150), LanguageManager.GetText("ACHIEVEMENTS"), mainSkin.customStyles[3]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 0;
				StartCoroutine(menuFadeOut ("Achievement", "InGameScreen", true));
			}
			
			if (GUI.Button (new Rect(ScreenRes.ScreenWidth/5 - 75, ScreenRes.ScreenHeight/1.2f - 75, 150,150), LanguageManager.GetText("RESUME"), mainSkin.customStyles[1]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				// Undoes the pause: time runs again, the flight loop is unmuted, and the stored
				// level objects are reactivated before their SceneObjects references are cleared.
				Time.timeScale = 1.0f;
				effectObject.audio.mute = false;
				effectObjectTwo.audio.mute = false;
				
				SceneObjects.LevelBase.SetActiveRecursively(true);
				SceneObjects.LevelScenery.SetActiveRecursively(true);
				SceneObjects.LevelCoins.SetActiveRecursively(true);
				BoomerangType.GetInstance.currentBoomerang.GetComponent<BoomerangControl>().enabled = true;
				SceneObjects.inGameMenu.SetActiveRecursively(false);
				// The in-game camera is enabled again and InputCamera2 is retagged so it can be
				// found as the main camera.
				GameObject.Find("Camera").camera.enabled = true;
				GameObject.Find("InputCamera2").tag = "MainCamera";
				SceneObjects.LevelBase = null;
				SceneObjects.LevelCoins = null;
				SceneObjects.LevelScenery = null;
			}
			
			if (GUI.Button (new Rect(ScreenRes.ScreenWidth/1.17f - 75, ScreenRes.ScreenHeight/1.2f - 75, 150,150), LanguageManager.GetText("EXIT"), mainSkin.customStyles[9]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				// Picks the music by scene index in blocks of five: scenes 2–6 stop level_1, 7–11
				// stop level_5, 12–16 stop level_10, and any other scene stops level_15. For
				// example, scene 8 (shown as level 7) fades level_5.
				if (Application.loadedLevel >= 2 && Application.loadedLevel <= 6)
				{
					AudioManager.StopMusic("level_1",0.006f);
				}
				else if (Application.loadedLevel >= 7 && Application.loadedLevel <= 11)
				{
					AudioManager.StopMusic("level_5",0.006f);
				}
				else if (Application.loadedLevel >= 12 && Application.loadedLevel <= 16)
				{
					AudioManager.StopMusic("level_10",0.006f);
				}
				else
				{
					AudioManager.StopMusic("level_15",0.006f);
				}
				
				// Only the base listeners are removed here; this screen's own delegate stays until
				// OnDestroy. startTime anchors the 0.8 s fade in ScreenWait.
				base.DestroyListeners();
				startTime = CustomDeltaTime.timeAtCurrentFrame;
				StartCoroutine(ScreenWait());
			}
			
			break;
			
		case TitleStates.Loading:
			
			GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 200, ScreenRes.ScreenHeight/2 - 100, 400, 200), LanguageManager.GetText("LOADING..."));
			
			break;
		case TitleStates.LevelSelect:
			
			// The fixed denominator 60 is three for each of the 20 entries in levelNames.
			GUI.Label (new Rect(ScreenRes.ScreenWidth/1.2f - 25, ScreenRes.ScreenHeight/20 - 25, 50,50), AchievementTracker.GetStarScore().ToString() + "/60" , mainSkin.customStyles[20]);
			
			// i is the 1-based level number; 5 rows of 4 buttons cover exactly the 20 entries in
			// levelNames.
			int i = 1;
			for (int y = 0; y < 5; ++y)
			{				
				// Each row restarts at the left column. Buttons are centred on levelXPos and
				// levelYPos because each 170-wide rect starts 85 before them.
				levelXPos = (Screen.width / ScreenRes.ScreenWidth) + 145.0f;
				
				for (int x = 0; x < 4; ++x)
				{
				
					// Level 1 is always open; level i opens once the stored percentage of level
					// i-1 (levelNames[i-2]) reaches 70, read straight from PlayerPrefs on every
					// pass.
					if (i == 1)
					{
						if (GUI.Button (new Rect(levelXPos - 85, levelYPos - 85, 170, 170), i.ToString(), mainSkin.customStyles[5]) && canTouch)
						{
							AudioManager.PlayEffect("boomerang_button_2");
							StartCoroutine(LoadingLevel(levelNames[i-1]));
							// The load coroutine starts at once, while the Loading label appears
							// only after the fade commits the state; all level tracks fade
							// meanwhile.
							tempTState = TitleStates.Loading;
							foreach (string track in levelTracks) AudioManager.StopMusic(track,0.008f);
							StartCoroutine(menuFadeOut ("InGameScreen", "InGameScreen", true));
						}
					}
					else
					{
						if (PreviewLabs.PlayerPrefs.GetFloat(levelNames[i-2] + "Percentage") >= 70)
						{
							if (GUI.Button (new Rect(levelXPos - 85, levelYPos - 85, 170, 170), i.ToString(), mainSkin.customStyles[5]) && canTouch)
							{
								AudioManager.PlayEffect("boomerang_button_2");
								StartCoroutine(LoadingLevel(levelNames[i-1]));
								tempTState = TitleStates.Loading;
								foreach (string track in levelTracks) AudioManager.StopMusic(track,0.008f);
								StartCoroutine(menuFadeOut ("InGameScreen", "InGameScreen", true));
							}
						}
						else
						{
							// A locked level is drawn in the greyed style, and its click result is
							// ignored.
							GUI.Button (new Rect(levelXPos - 85, levelYPos - 85, 170, 170), i.ToString(), mainSkin.customStyles[17]);
						}
					}
					
					// Stars appear for level 1 and for any level with a saved score, chosen from
					// the cached percentage: below 70 blank, 70–79 one, 80–89 two, 90 up to under
					// 100 three, exactly 100 gold. For example, 85 gives twoStar.
					if ((i == 1) || (PreviewLabs.PlayerPrefs.HasKey(levelNames[i-1] + "Percentage")))
					{
						if (percentage[i-1] < 70)
						{
							GUI.DrawTexture (new Rect(levelXPos - 55, levelYPos - 30 + 50, 110, 60), blankStar);
						}
						else if (percentage[i-1]  >= 70 && percentage[i-1]  < 80)
						{
							GUI.DrawTexture (new Rect(levelXPos - 55, levelYPos - 30 + 50, 110, 60), oneStar);

						}
						else if (percentage[i-1]  >= 80 && percentage[i-1]  < 90)
						{
							GUI.DrawTexture (new Rect(levelXPos - 55, levelYPos - 30 + 50, 110, 60), twoStar);
						}
						else if (percentage[i-1]  >= 90 && percentage[i-1]  < 100)
						{
							GUI.DrawTexture (new Rect(levelXPos - 55, levelYPos - 30 + 50, 110, 60), threeStar);
						}
						else if (percentage[i-1] == 100)
						{
							GUI.DrawTexture (new Rect(levelXPos - 55, levelYPos - 30 + 50, 110, 60), threeStarG);
						}
					}
					
					levelXPos += 160;
					
					i++;
				}
				
				levelYPos += 150;
				
			}
			// Resetting after the grid lets the next OnGUI pass start at the top again; without it
			// the grid would slide further down on every repaint.
			levelXPos = (Screen.width / ScreenRes.ScreenWidth) + 160;
			levelYPos = (Screen.height / ScreenRes.ScreenHeight) + 160;
			
			if (GUI.Button (new Rect(ScreenRes.ScreenWidth/2.3f - 75, ScreenRes.ScreenHeight/1.15f - 75, 150,150), LanguageManager.GetText("BACK"), mainSkin.customStyles[1]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				// Back fades to this same screen and returns to Main once the transition finishes.
				currentScreen = 1;
				tempTState = TitleStates.Main;
				StartCoroutine(menuFadeOut ("InGameScreen", "InGameScreen", true));
			}
			
			break;
		}
	}

	/// <summary>
	/// Each frame lowers the menu alpha by 0.05 until 0.8 s of CustomDeltaTime time have passed
	/// since Exit, then loads the title scene. The number of steps depends on the frame rate.
	/// </summary>
	IEnumerator ScreenWait()
	{
		while(CustomDeltaTime.timeAtCurrentFrame < startTime + 0.8f)
		{
			yield return null;
			Menu.alphaAmount -= 0.05f;
		}
		
		Application.LoadLevel("TitleScreen");
	}
}
