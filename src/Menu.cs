using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Menu : MonoBehaviour  {
	//--------------------VARIABLES-----------------------//
	public int currentScreen = 1;
	/// <summary>
	/// Invoked at the start of a menu fade out with the current screen, so that each screen can
	/// transition its own objects out.
	/// </summary>
    public delegate void sTransition(int currentScreen);
	/// <summary>
	/// Starts as an empty delegate so startTransition can be invoked with no subscribers without a
	/// null check.
	/// </summary>
	public static sTransition startTransition = delegate(int a){};

	/// <summary>
	/// This will be called after the object has transitioned out and faded out.
	/// </summary>
	public delegate void fTransition();
	/// <summary>
	/// Same empty-delegate default, so transitionFinished is always safe to invoke.
	/// </summary>
	public static fTransition transitionFinished = delegate(){};

	/// <summary>
	/// The menu's current alpha. We will update it while it's fading in and out.
	/// </summary>
	public static float alphaAmount = 0f;

	/// <summary>
	/// When the menu screens are fading out, we do not want the user to be able to hit buttons. This will
	/// allow us to do so. Set to false when we call startTransition, and set back to true once the menu
	/// has faded in.
	/// </summary>
	public static bool canTouch = false;

	//--------------------INITIALIZATION-----------------------//
	protected virtual void Start ()
	{
		StartCoroutine(menuFadeIn());
		SetUpListeners();
	}

	/// <summary>
	/// Whenever we demand, it'll start the menu's fade in animation
	/// </summary>
	private void SetUpListeners(){
		// Kept in a field because removing an anonymous method from the event needs this same
		// delegate instance.
		fDel = delegate{
			StartCoroutine(menuFadeIn());
		};
		MenuTransition.startFadeIn += fDel;
	}

	private MenuTransition.sFadeIn fDel;

	public void DestroyListeners(){
		MenuTransition.startFadeIn -= fDel;
	}

	void OnDestroy(){
		// startFadeIn is static and outlives this object. Unsubscribing stops it from starting
		// coroutines on a destroyed menu.
		DestroyListeners();
	}

	/// <summary>
	/// Progress changed in the menus (stars, scores, purchases) is written when the app quits.
	/// </summary>
	void OnApplicationQuit(){
		PreviewLabs.PlayerPrefs.Flush();
	}

	//--------------------UPDATE-----------------------//
	void Update ()
	{
	}
	
	//--------------------METHODS-----------------------//

	/// <summary>
	/// THIS WILL FADE OUT THE SOUND AND LOAD THE LEVEL.
	/// </summary>
	public IEnumerator LoadingLevel(string levelName){
		StartCoroutine(FadeSoundOut());
		startTime = CustomDeltaTime.timeAtCurrentFrame;
		// Four seconds measured on CustomDeltaTime, not Time.time. The sound fade runs alongside:
		// 0.005 per frame takes 200 frames from full volume.
		while(CustomDeltaTime.timeAtCurrentFrame < startTime + 4f){
			yield return null;
		}
		// Time.timeScale is global and carries into the loaded level, so it is restored first.
		Time.timeScale = 1;
		BoomerangType.boomerangCount = 5;
		// Static lists survive a level load and would keep entries from the old scene.
		Collectable.coinObjects.Clear();
		GameReset.startReset();
		FireManager.fireObjects.Clear();
		Application.LoadLevel(levelName);
	}

	private IEnumerator FadeSoundOut(){
		GameObject audioObject = GameObject.Find("AudioObject");
		if(audioObject != null){
			while(audioObject.audio.volume > 0){
				yield return new WaitForEndOfFrame();
				audioObject.audio.volume -= 0.005f;
			}
		}
	}

	private float startTime;

	/// <summary>
	/// Loading the level.
	/// </summary>
	/// <param name="levelIndex">Level index.</param>
	public IEnumerator LoadingLevel(int levelIndex){
		// Unlike the string overload, this one does not fade the sound.
		startTime = CustomDeltaTime.timeAtCurrentFrame;
		while(CustomDeltaTime.timeAtCurrentFrame < startTime + 4f){
			yield return null;
		}
		Time.timeScale = 1;
		BoomerangType.boomerangCount = 5;
		Collectable.coinObjects.Clear();
		FireManager.fireObjects.Clear();
		Application.LoadLevel(levelIndex);
	}

	/// <summary>
	/// This will fade in the menu.
	/// </summary>
	/// <returns>The fade in.</returns>
	public IEnumerator menuFadeIn(){
		// At 0.04 per frame, a fade from 0 takes about 25 frames. Alpha can finish slightly above
		// 1.
		while(alphaAmount < 1){
			yield return new WaitForEndOfFrame();
			alphaAmount += 0.04f;
		}
		canTouch = true;
	}

	/// <summary>
	/// MAIN CALL of this script. This will fade the menu out, optionally disable the old screen's
	/// component and enable the new screen's component.
	/// </summary>
	/// <returns>The fade out.</returns>
	/// <param name="newClass">New class.</param>
	/// <param name="oldClass">Old class.</param>
	/// <param name="disable">Whether to disable the old class.</param>
	public IEnumerator menuFadeOut(string newClass, string oldClass, bool disable){
		// Input is blocked before screens are told to transition out.
		canTouch = false;
		startTransition(currentScreen);
		while(alphaAmount > 0){
			yield return new WaitForEndOfFrame();
			// At 0.05 per frame, a fade from 1 takes about 20 frames. Alpha can end slightly below
			// 0.
			alphaAmount -= 0.05f;
		}
		
		// An unmatched name hits default and changes nothing.
		if(disable){
			switch(oldClass){
			case "TitleScreen":
				Camera.mainCamera.GetComponent<TitleScreen>().enabled = false;
				break;
			case "Options":
				Camera.mainCamera.GetComponent<OptionsScreen>().enabled = false;
				break;
			case "Achievement":
				Camera.mainCamera.GetComponent<AchievementScreen>().enabled = false;
				break;
			case "Facebook":
				Camera.mainCamera.GetComponent<FacebookScreen>().enabled = false;
				break;
			case "LevelComplete":
				Camera.mainCamera.GetComponent<LevelComplete>().enabled = false;
				break;
			case "Store":
				Camera.mainCamera.GetComponent<StoreScreen>().enabled = false;
				break;
			case "InGameScreen":
				Camera.mainCamera.GetComponent<InGameScreen>().enabled = false;
				break;
			case "Help":
				Camera.mainCamera.GetComponent<TutorialScreen>().enabled = false;
				break;
			default:
				break;
			}
		}

		switch(newClass){
		case "Options":
			Camera.mainCamera.GetComponent<OptionsScreen>().enabled = true;
			break;
		case "TitleScreen":
			Camera.mainCamera.GetComponent<TitleScreen>().enabled = true;
			break;
		case "Achievement":
			Camera.mainCamera.GetComponent<AchievementScreen>().enabled = true;
			break;
		case "Facebook":
			Camera.mainCamera.GetComponent<FacebookScreen>().enabled = true;
			break;
		case "LevelComplete":
			Camera.mainCamera.GetComponent<LevelComplete>().enabled = true;
			break;
		case "Store":
			Camera.mainCamera.GetComponent<StoreScreen>().enabled = true;
			break;
		case "InGameScreen":
			Camera.mainCamera.GetComponent<InGameScreen>().enabled = true;
			break;
		case "Help":
			Camera.mainCamera.GetComponent<TutorialScreen>().enabled = true;
			break;
		default:
			break;
		}
		transitionFinished();
	}
}
