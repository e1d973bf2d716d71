/*
 * Shows a four-page kangaroo tutorial over the game using Unity's immediate-mode GUI. Start picks
 * the tutorial set from the loaded scene index and loads the skin and textures. OnGUI then draws a
 * backdrop, a kangaroo pose and a localized text for the page held in currentScreen. Back and next
 * buttons move between pages 0 and 3, and the last page's button disables this component and
 * clears the static tutorialsEnabled flag. OnEnable resets to the first page, so re-enabling the
 * component restarts the tutorial.
 */
using UnityEngine;

public class InGameTutorials : MonoBehaviour {
	
	/// <summary>
	/// Five has no case in OnGUI, so only the backdrop and the navigation buttons are drawn for it.
	/// </summary>
	public enum TutorialLevel { One, Two, Three, Four, Five }
	
	public TutorialLevel currentLevel;
	
	/// <summary>
	/// Static, so every instance shares it; this class only ever sets it to false, when the last
	/// page is finished.
	/// </summary>
	public static bool tutorialsEnabled;
	
	GUISkin mainSkin;
    Texture2D backWindow;
    Texture2D kHappy;
    Texture2D kContent;
    Texture2D kThinking;

    /// <summary>
    /// Page index from 0 to 3; the buttons in OnGUI keep it in that range.
    /// </summary>
    int currentScreen;
	
	/// <summary>
	/// The scene index picks the tutorial set, and not in order: scene 2 gives One, 3 gives Four, 5
	/// gives Two, 6 gives Three. Any other scene leaves currentLevel at its serialized value.
	/// </summary>
	void Start ()
	{
		if(Application.loadedLevel == 2)
		{
			currentLevel = TutorialLevel.One;
		}
		else if(Application.loadedLevel == 3)
		{
			currentLevel = TutorialLevel.Four;
		}
		else if(Application.loadedLevel == 5)
		{
			currentLevel = TutorialLevel.Two;
		}
		else if(Application.loadedLevel == 6)
		{
			currentLevel = TutorialLevel.Three;
		}
		
		// The skin is loaded from the current language's folder, so styles 14, 21, 25 and 26 are
		// read from that language's skin.
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() + "/MainMenu", typeof(UnityEngine.Object)) as GUISkin;
		backWindow = Resources.Load("GUI/Tutorials/Kangaroos/textbox uncropped", typeof(Texture2D)) as Texture2D;
        kHappy = Resources.Load("GUI/Tutorials/Kangaroos/Kang1", typeof(Texture2D)) as Texture2D;
        kContent = Resources.Load("GUI/Tutorials/Kangaroos/Kang3", typeof(Texture2D)) as Texture2D;
        kThinking = Resources.Load("GUI/Tutorials/Kangaroos/Kang4", typeof(Texture2D)) as Texture2D;
	}
	
	void Update () {
    }

    /// <summary>
    /// Resets to page 0 each time the component is enabled, including after the last page has
    /// disabled it.
    /// </summary>
    void OnEnable()
    {
        currentScreen = 0;
    }


    void OnGUI()
	{	
		// Layout is in ScreenRes units scaled to the real width; at scale 0.75 or less everything
		// is also shifted down 50 units.
		float scale = Screen.width / ScreenRes.ScreenWidth;
		float offset = 0;
		
		if (scale > 0.75f)
			offset = 0;
		else
			offset = 50;
			
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, offset, 0), Quaternion.identity, new Vector3(scale, scale, 1));
		

        GUI.skin = mainSkin;

        // Drawn first so the kangaroo and the text, drawn later in the same pass, appear on top of
        // it.
        GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - 500, ScreenRes.ScreenHeight / 2.5f - 500, 1000, 1000), backWindow);

        // Each set has four pages: pages 0–2 are matched exactly and the else branch takes page 3.
        // Text keys follow TutLL_PP, by set and page. One uses thinking, content, thinking on
        // pages 1–3, while Two, Three and Four use content, thinking, content.
        switch (currentLevel)
		{
            case TutorialLevel.One:          
                 if (currentScreen == 0)
                 {
                    // The kangaroo sits right of centre (width/1.3) and the text left of it
                    // (width/2.7), both at 2/5 of the height. The labels are 200 or 300 wide but
                    // share the same centre.
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kHappy);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 100, ScreenRes.ScreenHeight / 2.5f - 100, 200, 200), LanguageManager.GetText("Tut01_01"), mainSkin.customStyles[14]);
                 } 
                 else if (currentScreen == 1)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kThinking);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut01_02"), mainSkin.customStyles[14]);
                 }
                 else if (currentScreen == 2)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kContent);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 100, ScreenRes.ScreenHeight / 2.5f - 100, 200, 200), LanguageManager.GetText("Tut01_03"), mainSkin.customStyles[14]);
                 }
                 else
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kThinking);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut01_04"), mainSkin.customStyles[14]);
                 }
			break;
			
		case TutorialLevel.Two:
                 if (currentScreen == 0)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kHappy);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut02_01"), mainSkin.customStyles[14]);
                 }
                 else if (currentScreen == 1)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kContent);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut02_02"), mainSkin.customStyles[14]);
                 }
                 else if (currentScreen == 2)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kThinking);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut02_03"), mainSkin.customStyles[14]);
                 }
                 else
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kContent);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 100, ScreenRes.ScreenHeight / 2.5f - 100, 200, 200), LanguageManager.GetText("Tut02_04"), mainSkin.customStyles[14]);
                 }
            break;
			
		case TutorialLevel.Three:
                 if (currentScreen == 0)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kHappy);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 100, ScreenRes.ScreenHeight / 2.5f - 100, 200, 200), LanguageManager.GetText("Tut03_01"), mainSkin.customStyles[14]);
                 }
                 else if (currentScreen == 1)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kContent);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut03_02"), mainSkin.customStyles[14]);
                 }
                 else if (currentScreen == 2)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kThinking);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut03_03"), mainSkin.customStyles[14]);
                 }
                 else
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kContent);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 100, ScreenRes.ScreenHeight / 2.5f - 100, 200, 200), LanguageManager.GetText("Tut03_04"), mainSkin.customStyles[14]);
                 }
			break;
			
		case TutorialLevel.Four:
                 if (currentScreen == 0)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kHappy);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 100, ScreenRes.ScreenHeight / 2.5f - 100, 200, 200), LanguageManager.GetText("Tut04_01"), mainSkin.customStyles[14]);
                 }
                 else if (currentScreen == 1)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kContent);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut04_02"), mainSkin.customStyles[14]);
                 }
                 else if (currentScreen == 2)
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kThinking);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut04_03"), mainSkin.customStyles[14]);
                 }
                 else
                 {
                    GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 1.3f - 300, ScreenRes.ScreenHeight / 2.5f - 300, 600, 600), kContent);
                    GUI.Label(new Rect(ScreenRes.ScreenWidth / 2.7f - 150, ScreenRes.ScreenHeight / 2.5f - 100, 300, 200), LanguageManager.GetText("Tut04_04"), mainSkin.customStyles[14]);
                 }
			break;
		}

        // The back button is hidden on page 0, so currentScreen cannot drop below zero.
        if (currentScreen != 0)
        {
            // Empty captions leave the look of the buttons entirely to styles 25, 26 and 21.
            if (GUI.Button(new Rect(ScreenRes.ScreenWidth / 2.7f - 100, ScreenRes.ScreenHeight / 1.6f - 100, 200, 200), "", mainSkin.customStyles[25]))
            {
                AudioManager.PlayEffect("boomerang_button_2");
                if (currentScreen > 0)
                {
                    currentScreen -= 1;
                }
            }
        }

        // Pages 0–2 show a next button; page 3 swaps it for a finish button with style 21. Unlike
        // the menu screens, these buttons do not check canTouch.
        if (currentScreen < 3)
        {
            if (GUI.Button(new Rect(ScreenRes.ScreenWidth / 1.6f - 100, ScreenRes.ScreenHeight / 1.6f - 100, 200, 200), "", mainSkin.customStyles[26]))
            {
                AudioManager.PlayEffect("boomerang_button_2");
                if (currentScreen < 3)
                {
                    currentScreen += 1;
                }
            }
        }
        else
        {
            if (GUI.Button(new Rect(ScreenRes.ScreenWidth / 1.6f - 100, ScreenRes.ScreenHeight / 1.6f - 100, 200, 200), "", mainSkin.customStyles[21]))
            {
                AudioManager.PlayEffect("boomerang_button_2");
                // Disabling the component stops OnGUI calls, which removes the tutorial from the
                // screen until it is enabled again.
                this.enabled = false;
                tutorialsEnabled = false;
    		}
        }
	}


}
