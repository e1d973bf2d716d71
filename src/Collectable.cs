/*
 * Tracks coin pickups in static state shared by every coin: a count per coin kind, a running total
 * and the sum of all coin scores. When a coin's trigger is entered, it updates the counts and
 * plays a sound. It then raises startCollect so each coin subclass can check whether the name is
 * its own, and raises startScore and updateGUI. Subclasses add to the maximum from their own
 * Start, and GameReset.startReset sets it back to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class Collectable : MonoBehaviour {
	/// <summary>
	/// Collectable's rDel is null only before the first call, so the reset listeners are subscribed
	/// once per instance even when a subclass calls this again from OnEnable.
	/// </summary>
	protected virtual void Start() {
		if(rDel == null) {
			SetUpListeners();
		}
	}
	
	//PUBLIC DELEGATES//
	public delegate void Collect(string objectName);
	public static Collectable.Collect startCollect = delegate(string a){};
	public delegate void SetScore(string boomName, int score, int maximumScore);
	public static Collectable.SetScore startScore = delegate(string a, int b, int c){};
	
	public delegate void GuiUpdate();
	public static Collectable.GuiUpdate updateGUI = delegate() {};
	
	
	//PUBLIC VARIABLES//
	public static List<GameObject> coinObjects = new List<GameObject>();
	public List<string> coinNames; //in the class so not duplicates
	public static int[] collectedCoins = new int[3];
	public static int coinsCollected;
	
	//PRIVATE VARIABLES
	private static int maximumCoinScore;
	private BoomerangMove.RFire rDel;
	private GameReset.Reset resetDel;
	private int scoreToAdd;
	private string hitName;
	
	public void setMaxCoinScore(int score) {
		maximumCoinScore += score;
	}
		
	private void SetUpListeners() {
		rDel = ResetNames;
		BoomerangMove.readyMove += rDel;
		resetDel = ResetScore;
		GameReset.startReset += resetDel;
	}
	
	private void DestroyListeners() {
		BoomerangMove.readyMove -= rDel;
		GameReset.startReset -= resetDel;
	}
	
	private void ResetScore() {
		maximumCoinScore = 0;
	}
	
	public void SetScoreToAdd(int score) {
		scoreToAdd = score;
	}
	
	private void ResetNames() {
		coinNames.Clear();
		hitName = string.Empty;
		coinsCollected = 0;
		
		collectedCoins = new int[3];
	}
		

	private void OnTriggerEnter(Collider cObject) {
		// A coin counts only when the current boomerang is not the EXPLODE type and its name
		// differs from the last name this instance recorded, so repeated triggers for the same
		// coin add nothing.
		if(BoomerangType.GetInstance.currentType != BoomerangType.BoomType.EXPLODE &&
		   name != hitName) {
		if(name.Contains("nCoin")) {
			collectedCoins[0] ++;
		} else if(name.Contains("fCoin")) {
			collectedCoins[1] ++;
		} else if(name.Contains("mCoin")) {
			collectedCoins[2] ++;
		}
		
		coinsCollected ++;
		
		if((coinsCollected == 12) && AchievementTracker.GetAchievementStatus(AchievementType.SIX) == false) {
			AchievementTracker.SetAchievementStatus(AchievementType.SIX, true);
			PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.SIX).ToString() + "A", true);
		}
		
		// With int bounds the upper value is excluded, giving 0 to 3, and 0 falls to the last
		// branch.
		int rand = Random.Range(0, 4);
		
		if(rand == 1) {
			AudioManager.PlayEffect("boomerang_tokens_1");
		} else if(rand == 2) {
			AudioManager.PlayEffect("boomerang_tokens_2");
		} else if(rand == 3) {
			AudioManager.PlayEffect("boomerang_tokens_3");
		} else {
			AudioManager.PlayEffect("boomerang_tokens_23");
		}
		
		
		hitName = this.name;	
		coinNames.Add(hitName);
		
		// StartCoroutine runs the subclass DestroyAction up to its first yield at once, so the
		// collected coin has already called SetScoreToAdd when startScore below reads scoreToAdd.
		startCollect(this.name);

		startScore(cObject.name, scoreToAdd, maximumCoinScore);
		updateGUI();
		coinObjects.Remove(this.gameObject);
		
	}
	}
}
