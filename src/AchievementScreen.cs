/*
 * Shows a horizontally scrolling carousel of ten localized achievements, each with its name,
 * description, a locked or unlocked icon and a share button, plus a second view that reports how a
 * post went. OnGUI draws whichever view aState selects. A view change is stored in tempAState, a
 * fade-out starts, and the inherited transitionFinished event runs stateChange, which copies
 * tempAState into aState. The arrow buttons move a target offset, newScrollPos, and the menuMove
 * coroutine eases the visible scroll position toward it every frame. Facebook dialog events only
 * set postComplete, which the sharing view reads.
 */
using UnityEngine;
using System.Collections;

public class AchievementScreen : Menu 
{
	GUISkin mainSkin;
	
	Texture2D AchieveIcon;
	Texture2D AchieveIconNo;
	
	/// <summary>
	/// Target scroll offset, changed in 700-unit steps by the arrow buttons and approached
	/// gradually by menuMove.
	/// </summary>
	Vector2 newScrollPos;
	
	/// <summary>
	/// Index, 0 to 9, of the centred card; it moves in step with newScrollPos.x, so x stays equal
	/// to 700 times this index.
	/// </summary>
	int currentAchievement;
	
	/// <summary>
	/// Start advances this while filling xPosGUI, so after Start it no longer holds the first
	/// card's edge.
	/// </summary>
	float xPos = 85;
	
	string[] achievementStrings = new string[]
	{LanguageManager.GetText("achStr01"),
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
	
	string[] achievementNames = new string[]
	{LanguageManager.GetText("achName01"),
	LanguageManager.GetText("achName02"),
	LanguageManager.GetText("achName03"),
	LanguageManager.GetText("achName04"),
	LanguageManager.GetText("achName05"),
	LanguageManager.GetText("achName06"),
	LanguageManager.GetText("achName07"),
	LanguageManager.GetText("achName08"),
	LanguageManager.GetText("achName09"),
	LanguageManager.GetText("achName10")};
	
	/// <summary>
	/// Card left edges inside the scroll content, 85 + 700*i, so card 3 starts at 2185.
	/// </summary>
	float[] xPosGUI = new float[10];
	
	AchievementState aState;
	/// <summary>
	/// View to switch to once the running fade-out finishes; stateChange applies it.
	/// </summary>
	AchievementState tempAState;
	
	Vector2 scrollPos;
	/// <summary>
	/// Set by a share request and cleared when the dialog opens, so one request opens at most one
	/// dialog even though OnGUI runs several times per frame.
	/// </summary>
	bool dialogShow = false;
	bool postComplete = false;
	
	/// <summary>
	/// Card whose texts the pending share posts; it is kept because the Sharing view draws after
	/// the loop variable is gone.
	/// </summary>
	int currentIndex;
	
	/// <summary>
	/// Kept in a field so DestroyListeners removes the same delegate that SetUpListeners added.
	/// </summary>
	fTransition fDel;
	
	protected override void Start()
	{
		for( int i = 0; i < 10; i++)
		{
			xPosGUI[i] = xPos;
			xPos += 700;
		}
		
		aState = AchievementState.Achievement;
		StartCoroutine(menuMove());
		
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() + "/MainMenu", typeof(UnityEngine.Object)) as GUISkin;
		AchieveIcon = Resources.Load("MenuItems/TitleScreen/Buttons/Achievement-Icon", typeof(Texture2D)) as Texture2D;
		AchieveIconNo = Resources.Load("MenuItems/TitleScreen/Buttons/Achievement-Icon-No", typeof(Texture2D)) as Texture2D;
		
		SetUpListeners();
	}
	
	void SetUpListeners()
	{
		// Static events are joined here and left in OnDestroy, so a destroyed screen is not still
		// called by them.
		FacebookManager.dialogCompletedEvent += PostComplete;
		FacebookManager.dialogDidNotCompleteEvent += PostFailed;	
		FacebookManager.dialogFailedEvent += PostFailed;
		
		fDel += stateChange;
		Menu.transitionFinished += fDel;
	}
	
	void DestroyListeners()
	{
		FacebookManager.dialogCompletedEvent -= PostComplete;
		FacebookManager.dialogDidNotCompleteEvent -= PostFailed;	
		FacebookManager.dialogFailedEvent -= PostFailed;	
		
		Menu.transitionFinished -= fDel;
	}
	
	void OnDestroy()
	{
		DestroyListeners();
	}
	
	/// <summary>
	/// Runs when the inherited fade transition ends, making the queued view the one OnGUI draws.
	/// </summary>
	void stateChange()
	{
		aState = tempAState;
	}
	
	void PostComplete()
	{
		postComplete = true;
	}
	
	void PostFailed()
	{
		postComplete = false;
	}
	
	/// <summary>
	/// Overload for the failure event that passes an error text; the text is ignored.
	/// </summary>
	void PostFailed(string error)
	{
		postComplete = false;
	}	
	
	void OnGUI()
	{
		// Get levels of stretch in x and y
		float stretch = Screen.width / ScreenRes.ScreenWidth;
		// Check to see how much of a gap there is horizontally
		float adjustmentY = 0f;
		if( stretch > 0.75f)
			{
				// If there is no gap
				adjustmentY = 0f;
			}
			else
			{
				// Else adjust the gap
				adjustmentY = 50f;
			}
		// Scales the virtual ScreenRes layout uniformly by the width ratio and, when that ratio is
		// 0.75 or less, shifts everything down 50 units.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, adjustmentY, 0), Quaternion.identity, new Vector3(stretch, stretch, 1));
		
		GUI.skin = mainSkin;
		// Alpha follows the inherited alphaAmount, so the whole screen fades with menu
		// transitions.
		GUI.color  = new UnityEngine.Color(1,1,1,alphaAmount);
		switch(aState)
		{
		case AchievementState.Achievement:
			GUI.Label(
					  new Rect(ScreenRes.ScreenWidth/2 - 200,ScreenRes.ScreenHeight/7 - 100,400,200),LanguageManager.GetText("ACHIEVEMENTS"));
			
			scrollPos = GUI.BeginScrollView(new Rect(ScreenRes.ScreenWidth/2 - ScreenRes.ScreenWidth/2,ScreenRes.ScreenHeight/3 - 100, ScreenRes.ScreenWidth,650),scrollPos,
                                            new Rect(0,0,12160,630));
			// Only the centred card and its neighbours are drawn: index 0 gives cards 0 to 1,
			// index 4 gives 3 to 5, index 9 gives 8 to 9, keeping the loop inside the ten-entry
			// arrays.
			int startAchievement;
			int endAchievement;
			
			if(currentAchievement == 0)
			{
				startAchievement = 0;
			}
			else
			{
				startAchievement = currentAchievement - 1;
			}
			
			if(currentAchievement == 9)
			{
				endAchievement = 10;
			}
			else
			{
				endAchievement = currentAchievement + 2;
			}

			for(int i = startAchievement; i < endAchievement; i++)
			{
				GUI.Label(
						  new Rect(xPosGUI[i] + 50,-150,500,500),
						  achievementNames[i]);

				GUI.Label(
						  new Rect(xPosGUI[i] + 100,200,400,100), 
						  achievementStrings[i], mainSkin.customStyles[19]);
				
				// The card index is cast straight to AchievementType, so enum order must match the
				// text arrays. A locked achievement turns GUI.enabled off, greying its icon and
				// making its share button unclickable.
				if(!AchievementTracker.GetAchievementStatus((AchievementType)i))
				{
					GUI.enabled = false;
					GUI.DrawTexture(new Rect(xPosGUI[i] + 170,250,250,250), AchieveIconNo);
				}
				else
				{
					GUI.enabled = true;
					GUI.DrawTexture(new Rect(xPosGUI[i] + 170,250,250,250), AchieveIcon);
				}
				
				if(GUI.Button(new Rect(xPosGUI[i] + 165,450,250,125),LanguageManager.GetText("Share"),mainSkin.customStyles[0]))
				{
					// A fresh share clears the earlier result and marks one dialog as pending for
					// card i.
					postComplete = false;
					dialogShow = true;
					
					currentIndex = i;
					
					// If no session is valid, login is started and the dialog check below fails;
					// Sharing opens it once the session is valid.
					if(!FacebookAndroid.isSessionValid())
					{
						FacebookSocial.LoginPermissions();
						tempAState = AchievementState.Sharing;
						StartCoroutine(menuFadeOut("Achievement", "Achievement",false));
					}
					else
					{
						
					}
					
					// With a valid session the dialog opens here at once; clearing dialogShow
					// keeps the Sharing view from opening it a second time.
					if( FacebookAndroid.isSessionValid() && dialogShow)
					{
						dialogShow = false;
						FacebookAndroid.showPostMessageDialogWithOptions("http://game-page.example/", 
						                                                 LanguageManager.GetText("fbMessage01") + achievementNames[currentIndex] + LanguageManager.GetText("fbMessage02"), 
						                                                 "http://images.example/logo_large.jpg", 
						                                                 "\n" + achievementStrings[currentIndex]); 
					}
				}
				// Restores the enabled state so a locked card does not disable the next card or
				// the arrows.
				GUI.enabled = true;
			}
			GUI.EndScrollView();
			
			// On the last card the next arrow is drawn disabled, then re-enabled right after so
			// later controls are unaffected.
			if(currentAchievement == 9)
			{
				GUI.enabled = false;
			}
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth/1.15f - 75,ScreenRes.ScreenHeight/1.8f - 75,150,150),"",mainSkin.customStyles[15]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				// 6300 is nine steps of 700, so the index can never pass 9.
				if(newScrollPos.x < 6300)
				{
					newScrollPos.x += 700;
					currentAchievement ++;
				}
			}
			if(currentAchievement == 9)
			{
				GUI.enabled = true;
			}
			
			
			if(currentAchievement == 0)
			{
				GUI.enabled = false;
			}
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth/7 - 75,ScreenRes.ScreenHeight/1.8f - 75,150,150),"",mainSkin.customStyles[16]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				// Mirror of the guard above: the offset never drops below 0, so the index stays at
				// 0 or more.
				if(newScrollPos.x > 0)
				{
					newScrollPos.x -= 700;
					currentAchievement --;
				}
			}
			if(currentAchievement == 0)
			{
				GUI.enabled = true;
			}
			
			// BACK BUTTON
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth/1.8f - 75,ScreenRes.ScreenHeight/1.1f - 75,150,150),LanguageManager.GetText("BACK"),mainSkin.customStyles[22]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 1;
				
				// Scene indices 2 to 21 go back to the in-game screen; any other scene returns to
				// the title screen.
				if(Application.loadedLevel >= 2 && Application.loadedLevel <= 21)
				{
					StartCoroutine(menuFadeOut("InGameScreen", "Achievement", true));
				}
				else
				{
					StartCoroutine(menuFadeOut("TitleScreen","Achievement",true));
				}
			}
			break;
		case AchievementState.Sharing:
			// Reached after a share started a login; each GUI pass checks the session, and once it
			// is valid the pending dialog opens exactly once.
			if( FacebookAndroid.isSessionValid() && dialogShow)
			{
				dialogShow = false;
				FacebookAndroid.showPostMessageDialogWithOptions("http://game-page.example/", 
				                                                 LanguageManager.GetText("fbMessage01") + achievementNames[currentIndex] + LanguageManager.GetText("fbMessage02"), 
				                                                 "http://images.example/logo_large.jpg",
				                                                 "\n" + achievementStrings[currentIndex]); 
			}
			
			// postComplete stays false until a completion event arrives, so the failure text also
			// shows while the dialog is still open.
			if(postComplete)
			{
				GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 200,ScreenRes.ScreenHeight/2.5f - 100,400,200),LanguageManager.GetText("fbMessageSuccess"));	
			}
			else
			{
				GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 250,ScreenRes.ScreenHeight/2.5f - 150,500,300),LanguageManager.GetText("fbMessageFailed"));	
			}
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth/1.8f - 75,ScreenRes.ScreenHeight/1.1f - 75,150,150),LanguageManager.GetText("BACK"),mainSkin.customStyles[22]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 0;
				// Returns to the carousel through another fade; aState changes only when that
				// transition finishes.
				tempAState = AchievementState.Achievement;
				StartCoroutine(menuFadeOut("Achievement", "Achievement",false));
			}
			break;
		}
	}
	
	/// <summary>
	/// Loops for the object's lifetime. Lerp with t = delta * 4 at 60 fps (delta about 0.0167)
	/// closes roughly 6.7% of the remaining distance per frame, using CustomDeltaTime's real-time
	/// delta so easing continues when the time scale is zero.
	/// </summary>
	IEnumerator menuMove()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			scrollPos = Vector2.Lerp(scrollPos,newScrollPos,CustomDeltaTime.deltaTime * 4);
		}
	}
	
	private enum AchievementState{Achievement,Sharing}
}
