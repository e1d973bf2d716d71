/*
 * Draws an in-app purchase store with two states, a pack choice and a purchase-progress page.
 * Choosing a pack stores its credit count, starts the store purchase and runs a coroutine. The
 * coroutine polls InAppPurchase flags each frame until a cancel, success or failure sets the
 * status text and purchaseCompleted. Only then does a Back button appear; it queues a return to
 * Choice and fades through the base Menu, whose transitionFinished event copies tempPStatus into
 * pStatus. The layout uses the same width-based scaling as the options menu.
 */
using UnityEngine;
using System.Collections;

public class StoreScreen : Menu
{
	private PurchaseStatus pStatus;
	private PurchaseStatus tempPStatus;
	
	private GUISkin mainSkin; //main gui skin
	
	private bool purchaseCompleted = false;
	private string labelText;
	/// <summary>
	/// Set before the purchase starts, so a success credits the pack that was pressed.
	/// </summary>
	private int creditAmount;
	
	private fTransition fDel;
	
	protected override void Start ()
	{
		pStatus = PurchaseStatus.Choice;
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() + "/MainMenu", typeof(Object)) as GUISkin;
		SetUpListeners();
		// The store is initialized after the listeners are attached, on each Start.
		InAppPurchase.init();
	}
	
	private void SetUpListeners()
	{	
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
	
	private void stateChange()
	{
		pStatus = tempPStatus;
	}
	
	private void OnGUI() 
	{
		//set the gui ratio based on current screen size 
		float guiRatio = Screen.width / ScreenRes.ScreenWidth;	
		float offset;

		if(guiRatio > 0.75f)
			offset = 0f;
		else
			offset = 50f;
			
		GUI.matrix = Matrix4x4.TRS(new Vector3(0.0f, offset, 0.0f), Quaternion.identity, new Vector3(guiRatio, guiRatio, 1.0f));
		GUI.skin = mainSkin; //sets to custom skin
		
		//apply alpha amount for fade effect
		GUI.color = new Color(1, 1, 1, alphaAmount);
		
		switch(pStatus)
		{
		case PurchaseStatus.Choice:
	      	GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 200, ((ScreenRes.ScreenHeight) / 7) - 100, 400, 200), LanguageManager.GetText("STORE")); //header text
	      	GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 200, ((ScreenRes.ScreenHeight) / 3.7f) - 100, 400, 200), LanguageManager.GetText("STAR SHOT"), mainSkin.customStyles[7]); //product title
		    
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 175, ScreenRes.ScreenHeight / 1.3f - 87.5f, 350, 175), "10 " + LanguageManager.GetText("Star Shot"), mainSkin.customStyles[24]))
			{
				AudioManager.PlayEffect("boomerang_button");
				
				// Cleared so the polling loop runs; pStatus is set directly rather than through a
				// fade, so the progress page shows on the next GUI pass.
				purchaseCompleted = false;	
				labelText = LanguageManager.GetText("storeStatus04");
				pStatus = PurchaseStatus.Buy;
				creditAmount = 10;
				
				InAppPurchase.StartPurchase("starshot10");
				
				StartCoroutine(CheckPurchaseStatus());
			}
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 175, ScreenRes.ScreenHeight / 1.7f - 87.5f, 350, 175), "25 " + LanguageManager.GetText("Star Shots"), mainSkin.customStyles[24]))
			{
				AudioManager.PlayEffect("boomerang_button");
				
				purchaseCompleted = false;	
				labelText = "Processing Order";
				pStatus = PurchaseStatus.Buy;
				creditAmount = 25;
				
				InAppPurchase.StartPurchase("starshot25");
				
				StartCoroutine(CheckPurchaseStatus());
			}
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 175, ScreenRes.ScreenHeight / 2.4f - 87.5f, 350, 175), "50 " + LanguageManager.GetText("Star Shots"), mainSkin.customStyles[24]))
			{
				AudioManager.PlayEffect("boomerang_button");
				
				purchaseCompleted = false;	
				labelText = "Processing Order";
				pStatus = PurchaseStatus.Buy;
				creditAmount = 50;
				
				InAppPurchase.StartPurchase("starshot50");
				
				StartCoroutine(CheckPurchaseStatus());
			}
			
			if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2.3f - 75, ScreenRes.ScreenHeight / 1.1f - 75, 150, 150), LanguageManager.GetText("BACK"), mainSkin.customStyles[1]) && canTouch)
			{
				AudioManager.PlayEffect("boomerang_button");
				currentScreen = 1;
				// Resetting the store flags stops a later visit from reading this purchase's
				// result.
				InAppPurchase.ResetPurchaseStatus();
				
				labelText = string.Empty;
				
				// Chooses where to return by scene name, so any scene other than TitleScreen goes
				// back to the in-game screen.
				if(Application.loadedLevelName != "TitleScreen")
				{
					Debug.Log("Here");
					StartCoroutine(menuFadeOut("InGameScreen", "Store", true));
				}
				else
				{
					StartCoroutine(menuFadeOut("TitleScreen", "Store", true));
				}
			}
			
			break;
		case PurchaseStatus.Buy:
			GUI.Label(new Rect(ScreenRes.ScreenWidth / 2 - 200, ((ScreenRes.ScreenHeight) / 2) - 100, 400, 200), labelText);
			
			// Back is hidden until polling ends, so the progress page cannot be left mid-purchase.
			if(purchaseCompleted)
			{
				if(GUI.Button(new Rect(ScreenRes.ScreenWidth / 2.3f - 75, ScreenRes.ScreenHeight / 1.1f - 75, 150, 150), LanguageManager.GetText("BACK"), mainSkin.customStyles[1]) && canTouch)
				{
					AudioManager.PlayEffect("boomerang_button");
					currentScreen = 2;
					tempPStatus = StoreScreen.PurchaseStatus.Choice;
					InAppPurchase.ResetPurchaseStatus();
					labelText = string.Empty;
					
					// Both branches fade this same screen out and back in; stateChange then shows
					// the Choice page.
					if(Application.loadedLevel >= 2 && Application.loadedLevel <= 21)
					{
						StartCoroutine(menuFadeOut("Store", "Store", false));
					}
					else
					{
						StartCoroutine(menuFadeOut("Store", "Store", false));
					}
				}
			}

			break;
		}
	}
	
	private IEnumerator CheckPurchaseStatus()
	{
		// Checked once per frame after rendering, in the order cancel, success, failure, so if
		// several flags are set at once the first match wins; the loop ends only through one of
		// them.
		while(!purchaseCompleted)
		{
			yield return new WaitForEndOfFrame();
			
			if(InAppPurchase.pCancelled)
			{
				labelText = LanguageManager.GetText("storeStatus01");
				purchaseCompleted = true;
				yield break;
			}
			else if(InAppPurchase.pSuccess)
			{
				labelText = LanguageManager.GetText("storeStatus02");
				// Passes the pack size stored when the button was pressed, here 10, 25 or 50.
				StarShotManager.SetStarShots(creditAmount);
				purchaseCompleted = true;
				yield break;
			}
			else if(InAppPurchase.pFailed)
			{
				labelText = LanguageManager.GetText("storeStatus03");
				purchaseCompleted = true;
				yield break;
			}
		}
	}
	
	/// <summary>
	/// Choice lists the packs; Buy shows progress and the result text.
	/// </summary>
	private enum PurchaseStatus
	{
		Choice,
		Buy
	}
}
