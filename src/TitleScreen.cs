using UnityEngine;
using System.Collections;

/// <summary>
/// Title menu on the menu camera: the main view leads to the other menu screens, which share its
/// camera, and the level select view loads a level. Its base.Start fade listener fades those
/// screens in too.
/// </summary>
public class TitleScreen : Menu
{
	/// <summary>
	/// The same views as the pause menu's, Loading pinned to 2.
	/// </summary>
	enum TitleStates {Main, Loading = 2, LevelSelect}
	
	GUISkin mainSkin;
	/// <summary>
	/// tempTState holds the view to show next; it is copied into tState only when a fade transition
	/// finishes.
	/// </summary>
	TitleStates tState, tempTState;
	
	fTransition fDel;
	
	/// <summary>
	/// One saved completion percentage per entry in levelNames, refreshed on every finished
	/// transition.
	/// </summary>
	float[] percentage;
	
	/// <summary>
	/// Index i-1 is level i in the grid; the lock check reads index i-2 as the level before it.
	/// </summary>
	string[] levelNames = new string[]{"LevelOne","LevelTwo","LevelThree","LevelFour","LevelFive","LevelSix","LevelSeven","LevelEight",
		"LevelNine","LevelTen","LevelEleven","LevelTwelve","LevelThirteen","LevelFourteen","LevelFifteen","LevelSixteen","LevelSeventeen",
		"LevelEighteen","LevelNineteen","LevelTwenty"};
	
	float levelXPos;
	float levelYPos;
	
	Texture2D blankStar;
	Texture2D oneStar;
	Texture2D twoStar;
	Texture2D threeStar;
	Texture2D threeStarG;
	
	protected override void Start()
	{
		percentage = new float[20];
		
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() + "/MainMenu", typeof(UnityEngine.Object)) as GUISkin;
		
		blankStar = Resources.Load("MenuItems/TitleScreen/Buttons/Boomerang-Star0", typeof(Texture2D)) as Texture2D;
		oneStar = Resources.Load("MenuItems/TitleScreen/Buttons/Boomerang-Star1", typeof(Texture2D)) as Texture2D;
		twoStar = Resources.Load("MenuItems/TitleScreen/Buttons/Boomerang-Star2", typeof(Texture2D)) as Texture2D;
		threeStar = Resources.Load("MenuItems/TitleScreen/Buttons/Boomerang-Star3", typeof(Texture2D)) as Texture2D;
		threeStarG = Resources.Load("MenuItems/TitleScreen/Buttons/Boomerang-Star3G", typeof(Texture2D)) as Texture2D;
		
		base.Start();
		
		SetUpListeners();
	}
	
	void SetUpListeners()
	{
		// Kept in a field so DestroyListeners can remove the same delegate from the static event.
		fDel += new fTransition(stateChange);
		Menu.transitionFinished += fDel;
	}
	
	void DestroyListeners()
	{
		Menu.transitionFinished -= fDel;
	}
	
	void OnDestroy()
	{
		base.DestroyListeners();
		DestroyListeners();
	}
	
	void stateChange()
	{
		tState = tempTState;
		
		for (int i = 0; i < 20; ++i)
		{
			percentage[i] = PreviewLabs.PlayerPrefs.GetFloat(levelNames[i] + "Percentage");
		}
	}
	
	void OnGUI()
	{
		float scale = Screen.width / ScreenRes.ScreenWidth;
		float offset;
		
		if (scale > 0.75f)
			offset = 0;
		else
			offset = 50;
		
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, offset, 0), Quaternion.identity, new Vector3(scale, scale, 1));
		
		GUI.skin = mainSkin;
		
		GUI.color = new Color(1.0f, 1.0f, 1.0f, Menu.alphaAmount);
		
		switch(tState)
		{
		case TitleStates.Main:
			
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/2 - 125, ScreenRes.ScreenHeight/3.6f - 62.5f, 250, 125), LanguageManager.GetText("LEVEL SELECT"), mainSkin.customStyles[0]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 2;
				tempTState = TitleStates.LevelSelect;
				StartCoroutine(menuFadeOut("TitleScreen", "TitleScreen", true));
			}
			
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/2 - 125, ScreenRes.ScreenHeight/2.5f - 62.5f, 250, 125), LanguageManager.GetText("STORE"), mainSkin.customStyles[0]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 2;
				StartCoroutine(menuFadeOut("Store", "TitleScreen", true));
			}
			
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/2 - 125, ScreenRes.ScreenHeight/1.9f - 62.5f, 250, 125), LanguageManager.GetText("OPTIONS"), mainSkin.customStyles[0]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 0;
				StartCoroutine(menuFadeOut("Options", "TitleScreen", true));
			}
			
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/2 - 75, ScreenRes.ScreenHeight/1.54f - 75, 150, 150), LanguageManager.GetText("ACHIEVEMENTS"), mainSkin.customStyles[3]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 0;
				StartCoroutine(menuFadeOut("Achievement", "TitleScreen", true));
			}
			
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/5 - 75, ScreenRes.ScreenHeight/1.2f - 75, 150, 150), LanguageManager.GetText("HIGH SCORES"), mainSkin.customStyles[4]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 0;
				StartCoroutine(menuFadeOut("Facebook", "TitleScreen", true));
			}
			
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/1.17f - 75, ScreenRes.ScreenHeight/1.2f - 75, 150, 150), LanguageManager.GetText("HELP"), mainSkin.customStyles[10]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 0;
				StartCoroutine(menuFadeOut("Help", "TitleScreen", true));
			}
			
			break;
			
		case TitleStates.Loading:
			
			GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 200, ScreenRes.ScreenHeight/2 - 100, 400, 200), LanguageManager.GetText("LOADING..."));
			
			break;
		case TitleStates.LevelSelect:
			
			// 20 levels at up to 3 stars each gives the 60 in the total.
			GUI.Label(new Rect(ScreenRes.ScreenWidth/1.2f - 25, ScreenRes.ScreenHeight/20 - 25, 50, 50), AchievementTracker.GetStarScore().ToString() + "/60", mainSkin.customStyles[20]);
			
			// Five rows of four, 160 apart across and 150 down.
			levelYPos = 160.0f;
			
			int i = 1;
			for (int y = 0; y < 5; ++y)
			{
				levelXPos = 145.0f;
				
				for (int x = 0; x < 4; ++x)
				{
					// Level 1 is always playable; every other level opens once the previous
					// level's saved percentage is 70 or more. A locked one is drawn in another
					// style and ignores clicks.
					if (i == 1 || PreviewLabs.PlayerPrefs.GetFloat(levelNames[i-2] + "Percentage") >= 70)
					{
						if (GUI.Button(new Rect(levelXPos - 85, levelYPos - 85, 170, 170), i.ToString(), mainSkin.customStyles[5]) && canTouch)
						{
							AudioManager.PlayEffect("boomerang_button_2");
							StartCoroutine(LoadingLevel(levelNames[i-1]));
							tempTState = TitleStates.Loading;
							AudioManager.StopMusic("main_title", 0.008f);
							StartCoroutine(menuFadeOut("TitleScreen", "TitleScreen", true));
						}
					}
					else
					{
						GUI.Button(new Rect(levelXPos - 85, levelYPos - 85, 170, 170), i.ToString(), mainSkin.customStyles[17]);
					}
					
					// Stars only for levels with a saved percentage, and always for level 1:
					// under 70 blank, 70-79 one, 80-89 two, 90-99 three, 100 the gold three.
					if (i == 1 || PreviewLabs.PlayerPrefs.HasKey(levelNames[i-1] + "Percentage"))
					{
						Texture2D stars = blankStar;
						
						if (percentage[i-1] >= 100)
							stars = threeStarG;
						else if (percentage[i-1] >= 90)
							stars = threeStar;
						else if (percentage[i-1] >= 80)
							stars = twoStar;
						else if (percentage[i-1] >= 70)
							stars = oneStar;
						
						GUI.DrawTexture(new Rect(levelXPos - 55, levelYPos + 20, 110, 60), stars);
					}
					
					levelXPos += 160;
					
					i++;
				}
				
				levelYPos += 150;
			}
			
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/2.3f - 75, ScreenRes.ScreenHeight/1.15f - 75, 150, 150), LanguageManager.GetText("BACK"), mainSkin.customStyles[1]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 1;
				tempTState = TitleStates.Main;
				StartCoroutine(menuFadeOut("TitleScreen", "TitleScreen", true));
			}
			
			break;
		}
	}
}
