using UnityEngine;

/// <summary>
/// Help screen: the tutorial pages of the levels, with their kangaroos, paged by arrows. Opened
/// from the title and from a failed level's HELP, and BACK returns there.
/// </summary>
public class TutorialScreen : Menu
{
	GUISkin mainSkin;
	Texture2D backWindow;
	
	/// <summary>
	/// 0 happy, 1 content, 2 thinking.
	/// </summary>
	Texture2D[] kangaroos;
	
	/// <summary>
	/// In the order the levels teach them: level 1 (Tut01), level 2 (Tut04), level 4 (Tut02) and
	/// level 5 (Tut03), each page with the kangaroo the level shows beside it.
	/// </summary>
	string[] pages = new string[]{"Tut01_01","Tut01_02","Tut01_03","Tut01_04","Tut04_01","Tut04_02","Tut04_03","Tut04_04",
		"Tut02_01","Tut02_02","Tut02_03","Tut02_04","Tut03_01","Tut03_02","Tut03_03","Tut03_04"};
	int[] pageKangaroos = new int[]{0, 2, 1, 2, 0, 1, 2, 1, 0, 1, 2, 1, 0, 1, 2, 1};
	
	int currentPage;
	
	protected override void Start()
	{
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() + "/MainMenu", typeof(UnityEngine.Object)) as GUISkin;
		backWindow = Resources.Load("GUI/Tutorials/Kangaroos/textbox uncropped", typeof(Texture2D)) as Texture2D;
		kangaroos = new Texture2D[]
		{
			Resources.Load("GUI/Tutorials/Kangaroos/Kang1", typeof(Texture2D)) as Texture2D,
			Resources.Load("GUI/Tutorials/Kangaroos/Kang3", typeof(Texture2D)) as Texture2D,
			Resources.Load("GUI/Tutorials/Kangaroos/Kang4", typeof(Texture2D)) as Texture2D
		};
	}
	
	void OnEnable()
	{
		// Each visit starts again on the first page.
		currentPage = 0;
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
		
		GUI.color = new Color(1, 1, 1, alphaAmount);
		
		GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth/2 - 500, ScreenRes.ScreenHeight/2.5f - 500, 1000, 1000), backWindow);
		
		GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 100, ScreenRes.ScreenHeight/7 - 100, 200, 200), LanguageManager.GetText("HELP"));
		
		GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth/1.3f - 300, ScreenRes.ScreenHeight/2.5f - 300, 600, 600), kangaroos[pageKangaroos[currentPage]]);
		GUI.Label(new Rect(ScreenRes.ScreenWidth/2.7f - 150, ScreenRes.ScreenHeight/2.5f - 100, 300, 200), LanguageManager.GetText(pages[currentPage]), mainSkin.customStyles[14]);
		
		// Each arrow is hidden at its end of the pages, so the page stays within range.
		if (currentPage > 0)
		{
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/2.7f - 100, ScreenRes.ScreenHeight/1.6f - 100, 200, 200), "", mainSkin.customStyles[25]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button_2");
				currentPage--;
			}
		}
		
		if (currentPage < pages.Length - 1)
		{
			if (GUI.Button(new Rect(ScreenRes.ScreenWidth/1.6f - 100, ScreenRes.ScreenHeight/1.6f - 100, 200, 200), "", mainSkin.customStyles[26]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button_2");
				currentPage++;
			}
		}
		
		if (GUI.Button(new Rect(ScreenRes.ScreenWidth/2.3f - 75, ScreenRes.ScreenHeight/1.1f - 75, 150, 150), LanguageManager.GetText("BACK"), mainSkin.customStyles[1]) && canTouch)
		{
			AudioManager.PlayEffect("boomerang_button");
			currentScreen = 1;
			
			if (Application.loadedLevelName == "LevelEnd")
			{
				StartCoroutine(menuFadeOut("LevelComplete", "Help", true));
			}
			else
			{
				StartCoroutine(menuFadeOut("TitleScreen", "Help", true));
			}
		}
	}
}
