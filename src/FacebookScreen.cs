/*
 * Shows the overall high score and a scrolling carousel of twenty per-level scores read from
 * PreviewLabs.PlayerPrefs, each with a share button that starts a Facebook post. OnGUI draws
 * UIShowScore or UIPostScore depending on sState. A view change is queued in tempSState and
 * applied by stateChange when the inherited transitionFinished event fires after a fade. Share
 * buttons first set postingScore and levelScore, then call FaceBookPostStart, which handles login,
 * the dialog and achievement SEVEN. Dialog events only set postComplete, which UIPostScore reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FacebookScreen : Menu 
{
	GUISkin mainSkin;
	Vector2 scrollPosition;
	/// <summary>
	/// Target scroll offset, moved in 600-unit steps by the arrows; menuMove eases scrollPosition
	/// toward it.
	/// </summary>
	Vector2 newScrollPos;
	
	Hashtable results = new Hashtable();
	
	float xPos = 85;
	
	/// <summary>
	/// Card left edges, 85 + 600*i for levels 1 to 20, so level 5 (i = 4) starts at 2485.
	/// </summary>
	float[] xPosGUI = new float[20];
	
	ScoreState sState;
	ScoreState tempSState;
	
	bool dialogShow = false;
	bool postComplete = false;
	
	fTransition fDel;
	
	/// <summary>
	/// Score put in the next post; set by whichever share button was pressed, just before
	/// FaceBookPostStart.
	/// </summary>
	int postingScore;
	/// <summary>
	/// Zero-based index, 0 to 19, of the centred level card.
	/// </summary>
	int currentScore;
	
	/// <summary>
	/// True when posting one level's score, whose number levelScoreNum holds; false for the overall
	/// high score.
	/// </summary>
	bool levelScore;
	int levelScoreNum;
	
	void OnEnable()
	{

	}
	
	protected override void Start()
	{
		for( int i = 0; i < 20; i++)
		{
			xPosGUI[i] = xPos;
			xPos += 600;
		}
		
		// Starts true, so the post view would open a dialog on its first pass with a valid session
		// even before any share press.
		dialogShow = true;
		
		sState = ScoreState.ShowScore;
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() + "/MainMenu", typeof(UnityEngine.Object)) as GUISkin;
		
		StartCoroutine(menuMove());
		
		SetUpListeners();
	}

	void SetUpListeners()
	{
		FacebookManager.dialogCompletedEvent += PostComplete;
		FacebookManager.dialogDidNotCompleteEvent += PostFailed;	
		FacebookManager.dialogFailedEvent += PostFailed;
		
		fDel += stateChange;
		Menu.transitionFinished += fDel;
	}
	
	void PostComplete()
	{
		postComplete = true;
	}
	
	void PostFailed()
	{
		
		postComplete = false;
	}
	
	void PostFailed(string error)
	{
		
		postComplete = false;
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
	
	void stateChange()
	{
		sState = tempSState;
	}
	
	void UIShowScore()
	{
		GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 200,ScreenRes.ScreenHeight/7 - 100,400,200),LanguageManager.GetText("HIGH SCORES"));
		
		GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 140,ScreenRes.ScreenHeight/3.6f - 150,280,300),LanguageManager.GetText("High Score") + ": " + AchievementTracker.GetGameScore().ToString(), mainSkin.customStyles[2]);
		
		if(GUI.Button(new Rect(ScreenRes.ScreenWidth/2 - 125,ScreenRes.ScreenHeight/2.8f - 62.5f,250,125),LanguageManager.GetText("Share"),mainSkin.customStyles[0]) && canTouch)
		{
			levelScore = false;
			postingScore = AchievementTracker.GetGameScore();
			FaceBookPostStart();
		}
		
		scrollPosition = GUI.BeginScrollView(new Rect(ScreenRes.ScreenWidth/2 - ScreenRes.ScreenWidth/2,ScreenRes.ScreenHeight/1.75f - 100, ScreenRes.ScreenWidth,300),scrollPosition,
		                                     new Rect(0,0,12160,280));
		
		// Same three-card window as the achievement screen: index 0 draws levels 1 and 2, index 19
		// draws 19 and 20, any other index draws the centred card and both neighbours.
		int startScore;
		int endScore;
		
		if(currentScore == 0)
		{
			startScore = 0;
		}
		else
		{
			startScore = currentScore - 1;
		}
		
		if(currentScore == 19)
		{
			endScore = 20;
		}
		else
		{
			endScore = currentScore + 2;
		}
		
		for(int i = startScore; i < endScore; i++)
		{
			GUI.Label(
					  new Rect(xPosGUI[i] + 105,-60,400,200),
					  LanguageManager.GetText("LEVEL") + " " + (i + 1).ToString(),mainSkin.customStyles[7]);
			
			// Level scores are stored under the level number followed by "Score", so level 3 reads
			// key "3Score".
			GUI.Label(
					  new Rect(xPosGUI[i] + 160,-30,280,300),LanguageManager.GetText("Score") + ": " + PreviewLabs.PlayerPrefs.GetInt((i + 1).ToString() + "Score").ToString(),mainSkin.customStyles[2]);
			
			
			if(GUI.Button(new Rect(xPosGUI[i] + 172,160,250,125),LanguageManager.GetText("Share"),mainSkin.customStyles[0]))
			{
				levelScore = true;
				postingScore = PreviewLabs.PlayerPrefs.GetInt((i + 1).ToString() + "Score");
				// i + 1 turns the zero-based card index into the level number used in the key and
				// the message.
				levelScoreNum = i + 1;
				FaceBookPostStart();
			}
		}
		GUI.EndScrollView();
		
		if(currentScore == 19)
		{
			GUI.enabled = false;
		}
		if(GUI.Button(new Rect(ScreenRes.ScreenWidth/1.25f - 75,ScreenRes.ScreenHeight/1.6f - 75,150,150),"",mainSkin.customStyles[15]) && canTouch)
		{
			AudioManager.PlayEffect("boomerang_button");
			// 11000 lets the offset reach 18 * 600 = 10800 and take one more step to 11400,
			// leaving the index at 19; from 11400 the guard stops further steps.
			if(newScrollPos.x < 11000)
			{
				currentScore ++;
				newScrollPos.x += 600;
			}
		}
		if(currentScore == 19)
		{
			GUI.enabled = true;
		}
		
		if(currentScore == 0)
		{
			GUI.enabled = false;
		}
		if(GUI.Button(new Rect(ScreenRes.ScreenWidth/5 - 75,ScreenRes.ScreenHeight/1.6f - 75,150,150),"",mainSkin.customStyles[16]) && canTouch)
		{
			AudioManager.PlayEffect("boomerang_button");
			// The offset never goes below 0, keeping the index at 0 or more.
			if(newScrollPos.x > 0)
			{
				currentScore --;
				newScrollPos.x -= 600;
			}
		}
		if(currentScore == 0)
		{
			GUI.enabled = true;
		}
		// BACK BUTTON
		if(GUI.Button(new Rect(ScreenRes.ScreenWidth/1.8f - 75,ScreenRes.ScreenHeight/1.1f - 75,150,150),LanguageManager.GetText("BACK"),mainSkin.customStyles[22]) && canTouch)
		{
			AudioManager.PlayEffect("boomerang_button");
			currentScreen = 1;
			StartCoroutine(menuFadeOut("TitleScreen","Facebook",true));
		}
	}
	
	void UIPostScore()
	{
		// dialogShow is cleared before the call, so later GUI passes do not reopen the dialog for
		// the same request.
		if( FacebookAndroid.isSessionValid() && dialogShow)
		{
			dialogShow = false;
			
			if(levelScore)
			{
				// Level wording: score 1200 on level 3 gives fbMessage04, 1200, a space,
				// fbMessage06, a space, "3!", a new line and fbMessage05.
				FacebookAndroid.showPostMessageDialogWithOptions("http://game-page.example/",
				                                                 LanguageManager.GetText("fbMessage03"), 
				                                                 "http://images.example/logo_large.jpg", 
				                                                 "\n" + LanguageManager.GetText("fbMessage04") + postingScore + " " +LanguageManager.GetText("fbMessage06") + " "  + levelScoreNum + "!\n" + LanguageManager.GetText("fbMessage05")); 
			}
			else
			{
				FacebookAndroid.showPostMessageDialogWithOptions("http://game-page.example/",
				                                                 LanguageManager.GetText("fbMessage03"), 
				                                                 "http://images.example/logo_large.jpg", 
				                                                 "\n" + LanguageManager.GetText("fbMessage04") + postingScore + "!\n" + LanguageManager.GetText("fbMessage05")); 
			}
			
			//facebook achieve
			if(!AchievementTracker.GetAchievementStatus(AchievementType.SEVEN))
			{
				// Sharing grants achievement SEVEN once: the tracker is updated in memory and the
				// flag is saved under the enum's integer value followed by "A".
				AchievementTracker.SetAchievementStatus(AchievementType.SEVEN, true);
				PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.SEVEN).ToString() + "A", true);
			}
		}
		
		if(postComplete)
		{
			GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 200,ScreenRes.ScreenHeight/2.5f - 100,400,200),LanguageManager.GetText("fbMessageSuccess"));	
		}
		else
		{
			// With no completion event yet, the result area stays empty instead of showing failure
			// text.
			GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 250,ScreenRes.ScreenHeight/2.5f - 150,500,300),"");	
		}
		
		if(GUI.Button(new Rect(ScreenRes.ScreenWidth/1.8f - 75,ScreenRes.ScreenHeight/1.1f - 75,150,150),LanguageManager.GetText("BACK"),mainSkin.customStyles[22]) && canTouch)
		{
			AudioManager.PlayEffect("boomerang_button");
			currentScreen = 0;
			// Queues the score list; sState switches only when the fade finishes.
			tempSState = ScoreState.ShowScore;
			StartCoroutine(menuFadeOut("Facebook", "Facebook",false));
		}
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
		// Uniform scale by the width ratio, with a 50-unit downward shift when that ratio is 0.75
		// or less.
		GUI.matrix = Matrix4x4.TRS(new Vector3(0, adjustmentY, 0), Quaternion.identity, new Vector3(stretch, stretch, 1));
		
		GUI.skin = mainSkin;
		GUI.color  = new UnityEngine.Color(1,1,1,alphaAmount);
		
		switch(sState)
		{
		case ScoreState.ShowScore:
			UIShowScore();
			break;
		case ScoreState.PostScore:
			UIPostScore();
			break;
		}
	}
	
	/// <summary>
	/// Starts a login when no session is valid, then calls the post dialog straight away in either
	/// case, choosing the level wording when levelScore is set, and unlocks achievement SEVEN the
	/// same way UIPostScore does.
	/// </summary>
	void FaceBookPostStart()
	{
		AudioManager.PlayEffect("boomerang_button");
		postComplete = false;
		
		dialogShow = true;
		
		if(!FacebookAndroid.isSessionValid())
		{
			FacebookSocial.LoginPermissions();
		}
		else
		{
			
		}
		
		
		if(levelScore)
		{
			FacebookAndroid.showPostMessageDialogWithOptions("http://game-page.example/",
			                                                 LanguageManager.GetText("fbMessage03"), 
			                                                 "http://images.example/logo_large.jpg", 
			                                                 "\n" + LanguageManager.GetText("fbMessage04") + postingScore + " " +LanguageManager.GetText("fbMessage06") + " "  + levelScoreNum + "!\n" + LanguageManager.GetText("fbMessage05")); 
		}
		else
		{
			FacebookAndroid.showPostMessageDialogWithOptions("http://game-page.example/",
			                                                 LanguageManager.GetText("fbMessage03"), 
			                                                 "http://images.example/logo_large.jpg", 
			                                                 "\n" + LanguageManager.GetText("fbMessage04") + postingScore + "!\n" + LanguageManager.GetText("fbMessage05")); 
		}
		
		//facebook achieve
		if(!AchievementTracker.GetAchievementStatus(AchievementType.SEVEN))
		{
			AchievementTracker.SetAchievementStatus(AchievementType.SEVEN, true);
			PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.SEVEN).ToString() + "A", true);
		}
	}
	
	/// <summary>
	/// Polls once per frame until the session is valid, then switches to the post view directly,
	/// without a fade.
	/// </summary>
	IEnumerator CheckLogInStatus()
	{
		bool isLoggedIn = false;
		while(!isLoggedIn)
		{
			yield return null;
			if(FacebookAndroid.isSessionValid())
			{
				isLoggedIn = true;
			}
		}
		Debug.Log("Logged in!");
		sState = ScoreState.PostScore;
	}

	/// <summary>
	/// Eases the scroll offset toward the target each frame. This uses the scaled Time.deltaTime,
	/// so unlike the achievement screen the easing halts while the time scale is zero.
	/// </summary>
	IEnumerator menuMove()
	{
		while(true)
		{
			yield return new WaitForEndOfFrame();
			scrollPosition = Vector2.Lerp(scrollPosition,newScrollPos,Time.deltaTime * 4);
		}
	}
	
	private enum ScoreState{ShowScore,PostScore}
}
