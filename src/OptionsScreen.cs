/*
 * Draws the options menu with immediate-mode GUI in three states: main, sound sliders and credits.
 * Buttons never switch state directly. They store the target in tempCState and start the base Menu
 * fade, and transitionFinished copies it into cState when the fade ends. Each frame the GUI matrix
 * scales a fixed reference layout to the real screen width, and alphaAmount from the base class
 * fades every control. Slider values live in static fields and are pushed to AudioManager on every
 * frame the sound page draws.
 */
using UnityEngine;

public class OptionsScreen : Menu
{
	/// <summary>
	/// Static, so the chosen volumes outlive this component; the music default of 0.4 is also the
	/// top of its slider.
	/// </summary>
	private static float soundVolume = 1.0f, musicVolume = 0.4f;

	private GUISkin mainSkin; //main gui skin
	
	/// <summary>
	/// cState is the page being drawn; tempCState holds the page to show once the running fade
	/// finishes.
	/// </summary>
	private OptionState cState;
	private OptionState tempCState;
	
	private fTransition fDel;
	
	protected override void Start ()
	{
		cState = OptionState.Main;
		// The skin is loaded per language, and the customStyles indices used below depend on that
		// skin's layout.
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() + "/MainMenu", typeof(Object)) as GUISkin;
		SetUpListeners();
	}
	
	private void SetUpListeners()
	{	
		// The delegate is kept in a field so DestroyListeners can remove the same instance from
		// transitionFinished.
		fDel += new fTransition(stateChange);
		transitionFinished += fDel;
	}
	
	private void DestroyListeners()
	{
		transitionFinished -= fDel;
	}
	
	private void OnDestroy()
	{
		DestroyListeners();
	}
	
	/// <summary>
	/// Called through transitionFinished; without it a button press would fade out but never change
	/// the page.
	/// </summary>
	private void stateChange()
	{
		cState = tempCState;
	}
	
	private void OnGUI() 
	{
		//set the gui ratio based on current screen size 
		float guiRatio = Screen.width / ScreenRes.ScreenWidth;	

        //Set guiMatrix to convert default screen space to appropriate for currented screen size
        float offset = 0f;

		// Screen.width is divided by a float, so the ratio keeps its fraction: a 640-wide screen
		// gives about 0.83 and no offset, while 480 gives 0.625 and shifts everything down by 50
		// screen pixels.
		if(guiRatio > 0.75f)
			offset = 0f;
		else
			offset = 50f;
		
		// The scale is the same on both axes and comes from width alone, so height is not fitted
		// on its own.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0.0f, offset, 0.0f), Quaternion.identity, new Vector3(guiRatio, guiRatio, 1.0f));
		
		GUI.skin = mainSkin; //sets to custom skin
		
		//apply alpha amount for fade effect
		GUI.color = new Color(1, 1, 1, alphaAmount);
		
		switch (cState)
		{
		case OptionState.Main:
	      	GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ((ScreenRes.ScreenHeight) / 7) - 100, 200, 200), LanguageManager.GetText("OPTIONS")); //header text
		    
		   	// GUI.Button is evaluated first, so a click is taken even while canTouch is false, and
		   	// then nothing happens.
		   	if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 125, ScreenRes.ScreenHeight / 2.2f - 62.5f, 250, 125), LanguageManager.GetText("SOUND"), mainSkin.customStyles[0]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");

				currentScreen = 2;
				StartCoroutine(menuFadeOut("Options", "Options1", false));
				tempCState = OptionState.Sound;
			}
			
		   	if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 125, ScreenRes.ScreenHeight / 1.78f - 62.5f, 250, 125), LanguageManager.GetText("CREDITS"), mainSkin.customStyles[0]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");

				currentScreen = 2;
				StartCoroutine(menuFadeOut("Options", "Options1", false));
				tempCState = OptionState.Credits;
			}
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 1.8f - 75, ScreenRes.ScreenHeight / 1.1f - 75, 150, 150), LanguageManager.GetText("BACK"), mainSkin.customStyles[22]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");

				currentScreen = 1;

				// Scene indices 2 through 21 inclusive return to the in-game screen; every other
				// scene returns to the title screen.
				if(Application.loadedLevel >= 2 && Application.loadedLevel <= 21)
				{
					StartCoroutine(menuFadeOut("InGameScreen", "Options", true));
				}
				else
				{
					StartCoroutine(menuFadeOut("TitleScreen", "Options", true));
				}
			}
			
			break;
		case OptionState.Sound:
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ((ScreenRes.ScreenHeight) / 7) - 100, 200, 200), LanguageManager.GetText("SOUND")); //header text
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ((ScreenRes.ScreenHeight) / 3.2f) - 100, 200, 200), LanguageManager.GetText("SOUND EFFECTS"), mainSkin.customStyles[2]);
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 3.5f - 100, ((ScreenRes.ScreenHeight) / 2.1f) - 100, 200, 200), "0", mainSkin.customStyles[2]);
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 1.4f - 100, ((ScreenRes.ScreenHeight) / 2.1f) - 100, 200, 200), "100", mainSkin.customStyles[2]);
			
			// The slider clamps to 0..1, and the value is sent to AudioManager every frame,
			// whether it changed or not.
			soundVolume = GUI.HorizontalSlider( new Rect(ScreenRes.ScreenWidth / 2 - 150, (ScreenRes.ScreenHeight / 2.3f) - 25, 400, 40), soundVolume, 0.0f, 1.0f);
			
			AudioManager.SetSoundVolume(soundVolume);
			
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ((ScreenRes.ScreenHeight) / 1.75f) - 100, 200, 200), LanguageManager.GetText("MUSIC"), mainSkin.customStyles[2]);
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 3.5f - 100, ((ScreenRes.ScreenHeight) / 1.4f) - 100, 200, 200), "0", mainSkin.customStyles[2]);
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 1.4f - 100, (ScreenRes.ScreenHeight / 1.4f) - 100, 200, 200), "100", mainSkin.customStyles[2]);
			
			// The range is 0 to 0.4, so the right end labelled 100 maps to 0.4, the same as the
			// default.
			musicVolume = GUI.HorizontalSlider( new Rect(ScreenRes.ScreenWidth / 2 - 150, (ScreenRes.ScreenHeight / 1.5f) - 25, 400, 40), musicVolume, 0.0f, 0.4f);
			
			AudioManager.SetMusicVolume(musicVolume);				
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2.3f - 75, ScreenRes.ScreenHeight / 1.1f - 75, 150, 150), LanguageManager.GetText("BACK"), mainSkin.customStyles[1]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 0;
				// tempCState is set after the fade starts, but it is only read when the fade
				// finishes, so this order still works.
				tempCState = OptionState.Main;

				StartCoroutine(menuFadeOut("Options", "Options1", true));
			}
			break;
		case OptionState.Credits:
			// The credits are three labels drawn in one rectangle, lined up by blank lines so each
			// colour's lines fall into gaps left by the others.
			GUIStyle tempStyle = mainSkin.GetStyle("LabelCredits");
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ((ScreenRes.ScreenHeight) / 7) - 100, 200, 200), LanguageManager.GetText("CREDITS")); //header text
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ((ScreenRes.ScreenHeight) / 4.2f) - 100, 200, 200), string.Empty + LanguageManager.GetText("creStr01"), mainSkin.GetStyle("LabelSmall"));	
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 200, (ScreenRes.ScreenHeight / 5.5f) - 100, 400, 800), " \n" + "\n" + "\n" + "\n" + "\n" + "\n" + " \n" + "\n" + " \n" + " Sam Reed" + " \n" + "\n" + " \n" + " Lee Hart" + " \n" + "\n" + " \n" + " Jo Lane" + " \n" + "\n" + " \n" + " Kim Ford" + " \n" + "\n" + " \n" + "\n" + "\n", mainSkin.GetStyle("LabelCredits"));
			
			//store current global opacity and set to custom opacity
			float tempGUIAlpha = GUI.color.a;
			// The alpha saved from GUI.color is reused so the tinted text still fades with the
			// rest of the menu.
			GUI.color = new Color(1f, 0.384f, 0f, tempGUIAlpha);
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 200, (ScreenRes.ScreenHeight / 5.5f) - 100, 400, 800), " \n" + "\n" + "\n" + "\n" + "\n" + "\n" + "Solronia Games" + " \n" + "\n" + " \n" + " " + " \n" + "\n" + " \n" + " " + " \n" + "\n" + " \n" + " " + " \n" + "\n" + " \n" + " " + " \n" + "\n" + "\n" + "Cyladex" + " \n" + "\n", tempStyle);
			
			GUI.color = new Color(0.8f, 0.588f, 0.203f, tempGUIAlpha);
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 200, (ScreenRes.ScreenHeight / 5.5f) - 100, 400, 800), " \n" + "\n" + "\n" + "\n" + "\n" + "\n" + " \n"+ "\n" + LanguageManager.GetText("creStr02") + " \n" + " " + " \n" + "\n" + LanguageManager.GetText("creStr03") + " \n" + " " + " \n" + "\n" + LanguageManager.GetText("creStr04") + " \n" + " " + "\n" + "\n" + LanguageManager.GetText("creStr05") + "\n" + " " + " \n" + "\n" + "\n" + "\n" + "\n" + LanguageManager.GetText("creStr06"), tempStyle);
			// Back to white at the same alpha, so the Back button below is not tinted.
			GUI.color = new Color(255f/255f, 255f/255f, 255f/255f, tempGUIAlpha);
			
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2.3f - 75, ScreenRes.ScreenHeight / 1.1f - 75, 150, 150), LanguageManager.GetText("BACK"), mainSkin.customStyles[1]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 0;
				tempCState = OptionState.Main;

				StartCoroutine(menuFadeOut("Options", "Options1", true));
			}
			break;
		}
	}
	
	private enum OptionState
	{
		Main,
		Sound,
		Credits
	}
}
