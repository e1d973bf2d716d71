/*
 * Runs the end-of-level results screen: Start reads the stored token percentage, decides between
 * the complete and failed states, raises the saved star score and may unlock an achievement, then
 * starts CompleteSequence. CompleteSequence and TrialCount fade in and count up the stats, grow
 * the stars and finally enable the buttons. OnGUI draws the screen for the current CompleteState
 * on every GUI pass. Buttons write the next state into tempCState and start a menu fade.
 * stateChange copies tempCState into cState only when Menu.transitionFinished fires, so the
 * visible state switches after the fade.
 */
using UnityEngine;
using System.Collections;
using PreviewLabs;
using PlayerPrefs = PreviewLabs.PlayerPrefs;

public class LevelComplete : Menu
{
	private GUISkin mainSkin;
	/// <summary>
	/// Kept as a field so that DestroyListeners can remove the same delegate instance that
	/// SetUpListeners added to Menu.transitionFinished.
	/// </summary>
	private fTransition fDel;

	private enum CompleteState{Complete, failed, Loading, Finished, Sharing}
	/// <summary>
	/// cState selects what OnGUI draws; tempCState holds the pending state until the fade
	/// transition finishes.
	/// </summary>
	private CompleteState cState;
	private CompleteState tempCState;
	private Texture2D normalStar;
	private Texture2D epicStar;

	private int trialScore;
	private int bonusScore;
	private int levelPercentage;

	private Color trialColor;
	private Color bonusColor;
	private Color levelColor;
	private Color buttonColor;

	private bool starFinished;
	/// <summary>
	/// Star draw sizes. Index 2 is the left star, 0 the centre star (drawn 50 px lower) and 1 the
	/// right star; all start at zero and are grown by CompleteSequence.
	/// </summary>
	private Vector2[] starSize;

	/// <summary>
	/// Reset to 160 on each draw of the boomerang row, then advanced 80 px per icon.
	/// </summary>
	private int boomXPos = 160;

	private bool trans;
	/// <summary>
	/// Stays false until CompleteSequence ends, which blocks NEXT, SHARE, REPLAY and HELP during
	/// the stats animation.
	/// </summary>
	private bool readyToPress;
	private bool percentageSet;
	/// <summary>
	/// Snapshot of ScoreGUI.levelScore taken when SHARE is pressed, used later in the post text.
	/// </summary>
	private int postingScore;
	/// <summary>
	/// Set by SHARE and cleared once the post dialog is shown, so the dialog opens only once per
	/// share.
	/// </summary>
	private bool dialogShow;
	/// <summary>
	/// Starts false, so the failure text shows in the Sharing state until a completion event
	/// arrives.
	/// </summary>
	private bool postComplete;
	/// <summary>
	/// Stored token percentage for the last level; 70 or more counts as complete.
	/// </summary>
	private float percentageT;
	/// <summary>
	/// Set by a single touch in Update; the coroutines check it to jump each animation to its end
	/// value.
	/// </summary>
	private bool skipStats;

	private Texture2D normalBoom;
	private Texture2D splitBoom;
	private Texture2D exBoom;
	/// <summary>
	/// Once true, boomerang icons after the first localBoomCount + 1 are drawn at boomAlpha instead
	/// of full colour.
	/// </summary>
	private bool showBooms;
	private int boomYPos;
	/// <summary>
	/// Tracks whether the icon index is odd; it picks the vertical offset of the next icon in the
	/// zigzag row.
	/// </summary>
	private bool sOdd;
	
	/// <summary>
	/// Set by BACK from Sharing so that the Complete case forces Menu.alphaAmount back to 1 once.
	/// </summary>
	private bool hasFaded;
	/// <summary>
	/// Alpha for the dimmed boomerang icons; it drops while trans is set and BACK resets it to 0.3.
	/// </summary>
	private float boomAlpha = 0.3f;

	/// <summary>
	/// Boomerang count captured when TrialCount starts; it decides how many icons stay at full
	/// colour.
	/// </summary>
	private int localBoomCount;
	
	protected override void Start () 
	{
		// The three icon textures match boomType 0, 1 and any other value in the boomerang row.
		normalBoom = Resources.Load("Boomerangs/Normal/Textures/boom1", typeof(Texture2D)) as Texture2D;
		splitBoom = Resources.Load("Boomerangs/Split/Textures/boom3", typeof(Texture2D)) as Texture2D;
		exBoom = Resources.Load("Boomerangs/Explosive/Textures/boom2", typeof(Texture2D)) as Texture2D;

		// Called before base.Start, in case the base setup plays sounds.
		AudioManager.SetSoundObjects();
		
		base.Start();

		percentageT = PlayerPrefs.GetFloat(LevelLoad.lastLevelLoaded +"lPercentage");

		#region Set Up Stats
		starSize = new Vector2[3];
		
		// Star tiers: [70,80) gives 1, [80,90) gives 2, 90 and above gives 3. The saved score is
		// only raised and never lowered; the tracker receives the difference. Example: stored 1,
		// now 85% gives SetStarScore(1, 85) and stores 2.
		if(percentageT >= 70)
		{
			cState = CompleteState.Complete;
			tempCState = CompleteState.Complete;

			int score = PlayerPrefs.GetInt(LevelLoad.lastLevelLoaded +"StarScore");
			
			if(percentageT >= 70 && percentageT < 80)
			{
				if(score < 1)
				{
					AchievementTracker.SetStarScore(1 - score, percentageT);
					PlayerPrefs.SetInt(LevelLoad.lastLevelLoaded +"StarScore", 1);
				}
			}
			else if(percentageT >= 80 && percentageT < 90)
			{
				if(score < 2)
				{
					AchievementTracker.SetStarScore(2 - score, percentageT);
					PlayerPrefs.SetInt(LevelLoad.lastLevelLoaded +"StarScore", 2);
				}
			}
			else if(percentageT >= 90)
			{
				if(score < 3)
				{
					AchievementTracker.SetStarScore(3 - score, percentageT);
					PlayerPrefs.SetInt(LevelLoad.lastLevelLoaded +"StarScore", 3);
				}
			}
			
			// Achievement TWO unlocks once the tracker's total star score reaches 60; the flag is
			// also saved under the enum's integer value plus "A".
			if(!AchievementTracker.GetAchievementStatus(AchievementType.TWO))
			{
				if(AchievementTracker.GetStarScore() >= 60)
				{
					AchievementTracker.SetAchievementStatus(AchievementType.TWO, true);
					PlayerPrefs.SetBool(((int)AchievementType.TWO).ToString() +"A", true);
				}
			}
		}
		else
		{
			cState = CompleteState.failed;
			tempCState = CompleteState.failed;
		}
		#endregion
		
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() +"/MainMenu", typeof(Object)) as GUISkin;
		normalStar = Resources.Load("MenuItems/TitleScreen/Buttons/Boomerang-Star2_single_Big", typeof(Texture2D)) as Texture2D;
		epicStar = Resources.Load("MenuItems/TitleScreen/Buttons/epic_star", typeof(Texture2D)) as Texture2D;
		
		// Every stat colour starts fully transparent so labels and buttons stay hidden until
		// CompleteSequence fades them in.
		bonusColor = new Color(1.0f,1,1f, 0.0f);
		levelColor = new Color(1.0f,1,1f, 0.0f);
		trialColor = new Color(1.0f,1,1f, 0.0f);
		buttonColor = new Color(1.0f,1,1f, 0.0f);
		
		// Listeners must be attached before any fade starts, or stateChange would miss the
		// transition that commits tempCState.
		SetUpListeners();
		
		StartCoroutine(CompleteSequence());
	}
	
	private void SetUpListeners()
	{
		FacebookManager.dialogCompletedEvent += PostComplete;
		FacebookManager.dialogDidNotCompleteEvent += PostFailed;
		FacebookManager.dialogFailedEvent += PostFailed;
		
		fDel += stateChange;
		Menu.transitionFinished += fDel;
	}
	
	private void DestroyListeners()
	{
		FacebookManager.dialogCompletedEvent -= PostComplete;
		FacebookManager.dialogDidNotCompleteEvent -= PostFailed;
		FacebookManager.dialogFailedEvent -= PostFailed;
		
		Menu.transitionFinished -= fDel;
	}
	
	/// <summary>
	/// Commits the pending state; called only through fDel when a menu transition finishes.
	/// </summary>
	private void stateChange()
	{
		cState = tempCState;
	}
	
	private void PostComplete()
	{
		postComplete = true;
	}
	
	private void PostFailed()
	{
		postComplete = false;
	}
	
	/// <summary>
	/// Overload that takes a string message; like the no-argument version, it marks the post as
	/// unsuccessful.
	/// </summary>
	private void PostFailed(string error)
	{
		postComplete = false;
	}
	
	/// <summary>
	/// Removes both the base class listeners and this screen's static event subscriptions.
	/// </summary>
	private void OnDestroy()
	{
		base.DestroyListeners();
		DestroyListeners();
	}
	
	void OnGUI()
	{
		// Scales the GUI from the reference width; when the ratio is 0.75 or less the whole menu
		// is also shifted down 50 px.
		float ratioScreen = Screen.width / ScreenRes.ScreenWidth;
		
		float menuYOffset;
		
		if(ratioScreen > 0.75f)
		{
			menuYOffset = 0.0f;
		}
		else
		{
			menuYOffset = 50.0f;
		}
		
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, menuYOffset, 0), Quaternion.identity, new Vector3(ratioScreen, ratioScreen, 1));
		
		GUI.skin = mainSkin;
		
		GUI.color = new Color (1, 1, 1, alphaAmount);
		
		// The EXIT button is skipped while loading, sharing, on the Finished screen and when the
		// menu is fully faded out.
		if(cState != CompleteState.Loading && alphaAmount > 0.0f && cState != CompleteState.Sharing)
		{
			if(!trans)
				GUI.color = buttonColor;
			
			if(cState != CompleteState.Finished)
			{
				if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 1.17f - 75, ScreenRes.ScreenHeight / 1.10f - 75, 150, 150), LanguageManager.GetText("EXIT"), mainSkin.customStyles[9]))
				{
					if(canTouch)
					{
						// Restores the boomerang count to 5 before leaving, matching the REPLAY
						// and MAIN MENU paths.
						BoomerangType.boomerangCount = 5;
						AudioManager.PlayEffect("boomerang_button");
						base.DestroyListeners();
						Application.LoadLevel("TitleScreen");
					}
				}
			}
		}
		
		switch(cState)
		{
		case CompleteState.Complete:
		{	
			if(hasFaded)
			{
				Menu.alphaAmount = 1;
				hasFaded = false;
			}

			if(!trans)
				GUI.color = levelColor;
			
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ScreenRes.ScreenHeight / 3.3f - 100, 200, 200), LanguageManager.GetText("TOKENS COLLECTED") +": "+ levelPercentage +" %", mainSkin.customStyles[13]);
			
			if(!trans)
				GUI.color = trialColor;
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ScreenRes.ScreenHeight / 2.73f - 100, 200, 200), LanguageManager.GetText("TRIAL SCORE") +": "+ trialScore, mainSkin.customStyles[13]);
			
			if(!trans)
				GUI.color = bonusColor;
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ScreenRes.ScreenHeight / 2.30f - 100, 200, 200), LanguageManager.GetText("BOOMERANG BONUS") +": "+ bonusScore, mainSkin.customStyles[13]);
			
			boomXPos = 160;
			boomYPos = 0;

			// Draws five icons from startLevelBooms index 4 down to 0. x goes 160, 240, 320, 400,
			// 480 and y goes 0, 50, 0, 50, 0. cnt counts down from localBoomCount. Example: with
			// 2, the icons for i=4,3,2 stay bright and i=1,0 use boomAlpha. Once set, that colour
			// also carries over to the next icons.
			int cnt = localBoomCount;
			for(int i =4; i >=0; i--)
			{
				if(i % 2 == 0)
					sOdd = false;
				else
					sOdd = true;
				
				Debug.Log(cnt);

				if(showBooms)
				{
					if(cnt >= 0)
						cnt--;
					else
					{
						// boomAlpha drops by 0.003 for each dimmed icon on every GUI pass, so the
						// dimmed icons fade out during a transition.
						if(trans && boomAlpha > 0)
							boomAlpha -= 0.003f;
						Debug.Log("Boom Alpha: "+ boomAlpha);
						GUI.color = new Color(1.0f, 1, 1, boomAlpha);
					}
				}
				
				int boomType = BoomerangSwitch.startLevelBooms[i];

				if(boomType == 0)
					GUI.DrawTexture(new Rect(boomXPos, ScreenRes.ScreenHeight / 2.25f + boomYPos, 120, 120), normalBoom);
				else if (boomType == 1)
					GUI.DrawTexture(new Rect(boomXPos, ScreenRes.ScreenHeight / 2.25f + boomYPos, 120, 120), splitBoom);
				else
					GUI.DrawTexture(new Rect(boomXPos, ScreenRes.ScreenHeight / 2.25f + boomYPos, 120, 120), exBoom);
				
				boomXPos += 80;
				if(!sOdd)
					boomYPos = 50;
				else
					boomYPos = 0;
				
			}
			
			
			// Restores the menu alpha after the icon loop may have left GUI.color at boomAlpha.
			GUI.color = new Color (1, 1, 1, alphaAmount);
			
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 250, ScreenRes.ScreenHeight / 12 - 120, 500, 200), LanguageManager.GetText("LEVEL COMPLETE"));
			
			// Star display thresholds here (80, 90, 100) match the stored star score
			// thresholds in Start (80, 90).
			float percentage = PlayerPrefs.GetFloat(LevelLoad.lastLevelLoaded +"lPercentage");
			
			// Below 80 shows only the left star, 80–89 adds the centre star, 90–99 shows all
			// three. At exactly 100, epicStar replaces the normal texture once the pulse in
			// CompleteSequence sets starFinished.
			if(percentage >= 0 && percentage < 80)
				GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - 100 - starSize[2].x / 2, ScreenRes.ScreenHeight / 6.0f - (starSize[2].y / 2), starSize[2].x, starSize[2].y), normalStar);
			else if(percentage >= 80 && percentage < 90)
			{
				GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - starSize[0].x / 2, ScreenRes.ScreenHeight / 6.0f - ((starSize[0].y / 2) - 50), starSize[0].x, starSize[0].y), normalStar);
				GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - 100 - starSize[2].x / 2, ScreenRes.ScreenHeight / 6.0f - (starSize[2].y / 2), starSize[2].x, starSize[2].y), normalStar);
			}
			else if(percentage >= 90 && percentage <= 99)
			{
				GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - starSize[0].x / 2, ScreenRes.ScreenHeight / 6.0f - ((starSize[0].y / 2) - 50), starSize[0].x, starSize[0].y), normalStar);
				GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 + 100 - starSize[1].x / 2, ScreenRes.ScreenHeight / 6.0f - (starSize[1].y / 2), starSize[1].x, starSize[1].y), normalStar);
				GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - 100 - starSize[2].x / 2, ScreenRes.ScreenHeight / 6.0f - (starSize[2].y / 2), starSize[2].x, starSize[2].y), normalStar);
			}
			else if(percentage == 100)
			{
				if(!starFinished)
				{
					GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - starSize[0].x / 2, ScreenRes.ScreenHeight / 6.0f - ((starSize[0].y / 2) - 50), starSize[0].x, starSize[0].y), normalStar);
					GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 + 100 - starSize[1].x / 2, ScreenRes.ScreenHeight / 6.0f - (starSize[1].y / 2), starSize[1].x, starSize[1].y), normalStar);
					GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - 100 - starSize[2].x / 2, ScreenRes.ScreenHeight / 6.0f - (starSize[2].y / 2), starSize[2].x, starSize[2].y), normalStar);
				}
				else
				{
					GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - starSize[0].x / 2, ScreenRes.ScreenHeight / 6.0f - ((starSize[0].y / 2) - 50), starSize[0].x, starSize[0].y), epicStar);
					GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 + 100 - starSize[1].x / 2, ScreenRes.ScreenHeight / 6.0f - (starSize[1].y / 2), starSize[1].x, starSize[1].y), epicStar);
					GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth / 2 - 100 - starSize[2].x / 2, ScreenRes.ScreenHeight / 6.0f - (starSize[2].y / 2), starSize[2].x, starSize[2].y), epicStar);
				}
			}
			
			
			if(!trans)
				GUI.color = buttonColor;
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 125, ScreenRes.ScreenHeight / 1.30f - (125.0f/2.0f), 250, 125), LanguageManager.GetText("NEXT"), mainSkin.customStyles[8]))
			{
				// trans makes later colour choices skip the per-stat fade colours and lets the
				// boomerang icons fade out.
				if(canTouch && readyToPress)
				{
					trans = true;
			
					AudioManager.PlayEffect("boomerang_button");

					int levelIndex = LevelLoad.currentLevelLoaded;
					string levelName = LevelLoad.lastLevelLoaded;
					
					// If both conditions hold, tempCState ends as Finished because it is assigned
					// last.
					if(levelIndex < 21)
					{
						StartCoroutine(LoadingLevel(LevelLoad.currentLevelLoaded +1));
						tempCState = CompleteState.Loading;
						StartCoroutine(menuFadeOut("LevelComplete", "LevelComplete", true));
					}
					
					if(levelName == "LevelTwenty")
					{
						tempCState = CompleteState.Finished;
						StartCoroutine(menuFadeOut("LevelComplete", "LevelComplete", false));
					}
				}
			}
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 125, ScreenRes.ScreenHeight / 1.55f - (125.0f/2.0f), 250, 125), LanguageManager.GetText("SHARE"), mainSkin.customStyles[0]))
			{
				if(canTouch && readyToPress)
				{
					trans = true;
					dialogShow = true;
			
					AudioManager.PlayEffect("boomerang_button");

					// The score is captured now because the share dialog opens later, on a later
					// GUI pass in the Sharing state.
					postingScore = ScoreGUI.levelScore;
					
					// Without a valid session, login permissions are requested first. Both
					// branches enter Sharing, where the dialog waits until the session becomes
					// valid.
					if (!FacebookAndroid.isSessionValid())
			        {
						FacebookSocial.LoginPermissions();
						tempCState = CompleteState.Sharing;
						StartCoroutine(menuFadeOut("LevelComplete", "LevelComplete", false));
			        }
					else
					{
						tempCState = CompleteState.Sharing;
						StartCoroutine(menuFadeOut("LevelComplete", "LevelComplete", false));
					}
				}
			}

			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 6.5f - 75, ScreenRes.ScreenHeight / 1.10f - 75, 150, 150), LanguageManager.GetText("REPLAY"), mainSkin.customStyles[11]))
			{
				if(canTouch && readyToPress)
				{
					trans = true;
					BoomerangType.boomerangCount = 5;
					
					AudioManager.PlayEffect("boomerang_button");

					int levelIndex = LevelLoad.currentLevelLoaded;
					
					// Fire objects are cleared before the same level index reloads, and then the
					// reset event is raised.
					FireManager.fireObjects.Clear();
					StartCoroutine(LoadingLevel(levelIndex));
					tempCState = CompleteState.Loading;
					StartCoroutine(menuFadeOut("LevelComplete", "LevelComplete", true));
	
					GameReset.startReset.Invoke();
				}
			}	
			
				GUI.color = new Color (1, 1, 1, alphaAmount);
			
			break;
		}
		case CompleteState.failed:
		{
			if(!trans)
				GUI.color = levelColor;
			
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ScreenRes.ScreenHeight / 3.5f - 100, 200, 200), LanguageManager.GetText("TOKENS COLLECTED") +": "+ levelPercentage +" %", mainSkin.customStyles[13]);
			
			if(!trans)
				GUI.color = trialColor;
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ScreenRes.ScreenHeight / 2.7f - 100, 200, 200), LanguageManager.GetText("TRIAL SCORE") +": "+ trialScore, mainSkin.customStyles[13]);
			
			if(!trans)
				GUI.color = bonusColor;
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 100, ScreenRes.ScreenHeight / 2.2f - 100, 200, 200), LanguageManager.GetText("BOOMERANG BONUS") +": "+ bonusScore, mainSkin.customStyles[13]);
				
			boomXPos = 160;
			boomYPos = 0;
			
			int cnt = localBoomCount;
			for(int i =4; i >=0; i--)
			{
				if(i % 2 == 0)
					sOdd = false;
				else
					sOdd = true;
				
			
				if(showBooms)
				{
					if(cnt >= 0)
						cnt--;
					else
					{
						if(trans && boomAlpha > 0)
							boomAlpha -= 0.003f;
						Debug.Log("Boom Alpha: "+ boomAlpha);
						GUI.color = new Color(1.0f, 1, 1, boomAlpha);
					}
				}
				
				int boomType = BoomerangSwitch.startLevelBooms[i];
				
				if(boomType == 0)
					GUI.DrawTexture(new Rect(boomXPos, ScreenRes.ScreenHeight / 2.1f + boomYPos, 120, 120), normalBoom);
				else if (boomType == 1)
					GUI.DrawTexture(new Rect(boomXPos, ScreenRes.ScreenHeight / 2.1f + boomYPos, 120, 120), splitBoom);
				else
					GUI.DrawTexture(new Rect(boomXPos, ScreenRes.ScreenHeight / 2.1f + boomYPos, 120, 120), exBoom);
				
				boomXPos += 80;
				if(!sOdd)
					boomYPos = 50;
				else
					boomYPos = 0;
				
			}

			GUI.color = new Color (1, 1, 1, alphaAmount);
			
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 200, ScreenRes.ScreenHeight / 5 - 200, 400, 200), LanguageManager.GetText("LEVEL FAILED"));
			
			if(!trans)
				GUI.color = buttonColor;
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 125, ScreenRes.ScreenHeight / 1.40f - (125.0f/2.0f), 250, 125), LanguageManager.GetText("REPLAY"), mainSkin.customStyles[6]))
			{
				if(canTouch && readyToPress)
				{
					AudioManager.PlayEffect("boomerang_button");
					BoomerangType.boomerangCount = 5;

					int levelIndex = LevelLoad.currentLevelLoaded;
					
					FireManager.fireObjects.Clear();
					StartCoroutine(LoadingLevel(levelIndex));
					tempCState = CompleteState.Loading;
					StartCoroutine(menuFadeOut("LevelComplete", "LevelComplete", true));
	
					GameReset.startReset.Invoke();
				}
			}
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 6.5f - 75, ScreenRes.ScreenHeight / 1.10f - 75, 150, 150), LanguageManager.GetText("HELP"), mainSkin.customStyles[10]))
			{
				if(canTouch && readyToPress)
				{
					AudioManager.PlayEffect("boomerang_button");
					
					// Resets the base menu page index before fading to the Help menu.
					currentScreen = 0;
	
					StartCoroutine(menuFadeOut("Help", "LevelComplete", true));
				}
			}
	
			GUI.color = new Color (1, 1, 1, alphaAmount);
			
			break;
		}	
		case CompleteState.Loading:
		{
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 200, ScreenRes.ScreenHeight / 2 - 100, 400, 200), LanguageManager.GetText("LOADING..."));
			break;
		}
		case CompleteState.Finished:
			{
				GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 250, ScreenRes.ScreenHeight / 3 - 200, 500, 400), LanguageManager.GetText("CONGRATULATIONS"));
				
				if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 125, ScreenRes.ScreenHeight / 1.20f - (125.0f/2.0f), 250, 125), LanguageManager.GetText("MAIN MENU"), mainSkin.customStyles[0]))
				{
					if(canTouch)
					{
						BoomerangType.boomerangCount = 5;

						AudioManager.PlayEffect("boomerang_button");
						base.DestroyListeners();
						Application.LoadLevel("TitleScreen");
					}
				}
				break;
			}	
		case CompleteState.Sharing:
			{

				// Runs on each GUI pass but acts only once, when the session is valid and
				// dialogShow is still set. Showing the dialog also unlocks achievement SEVEN if it
				// is not already set.
				if(FacebookAndroid.isSessionValid() && dialogShow)
		        {
					dialogShow = false;
					FacebookAndroid.showPostMessageDialogWithOptions("http://www.facebook.com/examplegamepage",
													LanguageManager.GetText("fbMessage03"), 
													"http://images.example/albums/game_logo_large.jpg",
													"\n" + LanguageManager.GetText("fbMessage04") + postingScore +"!\n"+ LanguageManager.GetText("fbMessage05"));
						
						if(!AchievementTracker.GetAchievementStatus(AchievementType.SEVEN))
						{
							AchievementTracker.SetAchievementStatus(AchievementType.SEVEN, true);
							PlayerPrefs.SetBool(((int)AchievementType.SEVEN).ToString() +"A", true);
						}
				}

				if(postComplete)
					GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 200, ScreenRes.ScreenHeight / 2.5f - 100, 400, 200), LanguageManager.GetText("fbMessageSuccess"));
				else
					GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 250, ScreenRes.ScreenHeight / 2.5f - 150, 500, 300), LanguageManager.GetText("fbMessageFailed"));
				
				if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 1.8f - 75, ScreenRes.ScreenHeight / 1.10f - 75, 150, 150), LanguageManager.GetText("BACK"), mainSkin.customStyles[22]))
				{
					if(canTouch)
					{
						AudioManager.PlayEffect("boomerang_button");
						// Restores the boomerang row to its dimmed starting alpha, keeps the icons
						// visible and clears trans so the stat colours apply again.
						boomAlpha = 0.3f;
						showBooms = true;
						
						trans = false;
						
						hasFaded = true;
						
						// Returns to the state that Start chose from the same stored percentage.
						if(percentageT >= 70)
							tempCState = CompleteState.Complete;
						else
							tempCState = CompleteState.failed;
						
						StartCoroutine(menuFadeOut("LevelComplete", "LevelComplete", false));
					}
				}
				break;
			}	
		}
		
	}
	
	void Update()
	{
		#region skipCheck
		// Exactly one touch marks the stats animation for skipping; this flag is cleared at the
		// end of CompleteSequence.
		if(Input.touchCount > 0)
		if(Input.touchCount == 1)
		{
			skipStats = true;
		}
		#endregion
	}

	/// <summary>
	/// Fades in the tokens label in about ten frames. It then counts levelPercentage up by 1 every
	/// 0.03 s until it equals the stored value; for example, 85 takes about 2.55 s. Finally it sets
	/// percentageSet, which CompleteSequence waits on.
	/// </summary>
	private IEnumerator TrialCount()
	{
		localBoomCount = BoomerangType.boomerangCount;
		
		while(levelColor.a < 1)
		{
			yield return new WaitForEndOfFrame();
			
			if(skipStats)
				levelColor.a = 1.0f;
			else
				levelColor.a += 0.1f;
		}
		
		if(PlayerPrefs.GetFloat(LevelLoad.lastLevelLoaded +"lPercentage") > 0)
			AudioManager.PlayLoopableEffect("Score Accumulator Loop 1", true, 1.0f);

		// The int is compared with the stored float, so the loop ends when the counter reaches the
		// stored value. Skipping copies the truncated value.
		while(levelPercentage != PlayerPrefs.GetFloat(LevelLoad.lastLevelLoaded +"lPercentage"))
		{
			yield return new WaitForSeconds(0.03f);
			
			if(skipStats)
				levelPercentage = (int)PlayerPrefs.GetFloat(LevelLoad.lastLevelLoaded +"lPercentage");
			else
				levelPercentage ++;
		}
		
		if(PlayerPrefs.GetFloat(LevelLoad.lastLevelLoaded +"lPercentage") > 0)
			AudioManager.PlayEffect("Score Accumulator Ends 1");
		
		percentageSet = true;
		
		if(levelPercentage < 70)
			AudioManager.PlayEffect("Level Fail 1");
	}
	
	/// <summary>
	/// On completion, grows the left, centre and right stars in turn, 10 px per frame up to 180,
	/// while TrialCount runs. It then waits for percentageSet, pulses the stars at 100%, counts up
	/// the trial score and the bonus, and fades in the buttons.
	/// </summary>
	private IEnumerator CompleteSequence()
	{
		if(cState == CompleteState.Complete)
		{
			StartCoroutine(TrialCount());

			while(starSize[2].x < 180)
			{
				yield return new WaitForEndOfFrame();
				
				if(skipStats)
					starSize[2] += new Vector2(180, 180);
				else
					starSize[2] += new Vector2(10, 10);
			}
			
			while(starSize[0].x < 180)
			{
				yield return new WaitForEndOfFrame();
				
				if(skipStats)
					starSize[0] += new Vector2(180, 180);
				else
					starSize[0] += new Vector2(10, 10);
			}
			
			while(starSize[1].x < 180)
			{
				yield return new WaitForEndOfFrame();
				
				if(skipStats)
					starSize[1] += new Vector2(180, 180);
				else
					starSize[1] += new Vector2(10, 10);
			}
		}
		else
		{
			StartCoroutine(TrialCount());
		}
		
		while(!percentageSet)
		{
			yield return null;
		}
		
		if(levelPercentage == 100)
		{
			if(!skipStats)
			{
				// The pulse grows all stars 5 px per frame from 180 to 220 (8 frames), then
				// switches to the epic texture and shrinks them back after 0.4 s.
				while(starSize[0].x < 220)
				{
					yield return new WaitForEndOfFrame();
					
					for(int i = 0; i < 3; i++)
					{
						starSize[i] += new Vector2(5, 5);
					}
				}
				
				starFinished = true;
				
				yield return new WaitForSeconds(0.4f);
	
				while(starSize[0].x > 180)
				{
					yield return new WaitForEndOfFrame();
					
					for(int i = 0; i < 3; i++)
					{
						starSize[i] -= new Vector2(5, 5);
					}
				}
			}
			else
			{
				// When skipping, the pulse is dropped: sizes snap to 180, the end sound plays and
				// the epic texture appears at once.
				for(int i = 0; i < 3; i++)
				{
					starSize[i] = new Vector2(180, 180);
				}
				
				AudioManager.PlayEffect("Score Accumulator Ends 1");
				starFinished = true;

			}
		}

		while(trialColor.a < 1)
		{
			yield return new WaitForEndOfFrame();
			if(!skipStats)	
				trialColor.a += 0.1f;
			else
				trialColor.a ++;
		}
		if(ScoreGUI.levelScore > 0)
			AudioManager.PlayLoopableEffect("Score Accumulator Loop 1", true, 1.0f);

		// Counts up 100 points every 0.1 s until the value equals levelScore; skipping copies the
		// value directly.
		while(trialScore != ScoreGUI.levelScore)
		{
			yield return new WaitForSeconds(0.1f);
			
			if(!skipStats)
				trialScore += 100;
			else
				trialScore = ScoreGUI.levelScore;
		}
		
		// The boomerang row starts dimming used icons only after the trial score has finished.
		showBooms = true;

		while(bonusColor.a < 1)
		{
			yield return new WaitForEndOfFrame();	

			if(!skipStats)
				bonusColor.a += 0.1f;
			else
				bonusColor.a = 1.0f;
		}
		
		while(bonusScore != ScoreGUI.boomBonus)
		{
			yield return new WaitForSeconds(0.1f);
			
			if(!skipStats)
				bonusScore += 100;
			else
				bonusScore = ScoreGUI.boomBonus;
		}
		// Stops the count-up loop sound that TrialCount or the trial score step started.
		AudioManager.StopLoopableEffect("Score Accumulator Loop 1");

		while(buttonColor.a < 1)
		{
			yield return new WaitForEndOfFrame();	

			if(!skipStats)
				buttonColor.a += 0.05f;
			else
				buttonColor.a = 1.0f;
		}
		
		// Ties the stat colours to the current menu alpha; this is a snapshot, taken once here.
		levelColor = new Color(1.0f, 1, 1, alphaAmount);
		bonusColor = new Color(1.0f,1,1, alphaAmount);
		trialColor = new Color(1.0f,1,1, alphaAmount);
		buttonColor = new Color(1.0f,1,1f, alphaAmount);
		
		// Buttons become usable now. skipStats is cleared so a later touch can skip the next stats
		// sequence.
		readyToPress = true;
		skipStats = false;
	}
}
