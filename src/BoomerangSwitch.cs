/*
 * Keeps track of which boomerang the player holds and spawns its prefab in the scene. It
 * subscribes to two static events. When BoomerangMove raises readyMove, it advances to the next
 * boomerang from a shared stack once coin banking ends. When GUIBoomerang raises changeBoom, it
 * can swap the held boomerang with the next queued one. Each path first sets currentBoomerangType,
 * then calls UpdateBoomerang, which replaces the spawned object and refreshes the GUI. When no
 * boomerangs remain, the static gameCheck delegate is raised after banking finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoomerangSwitch : MonoBehaviour {

	private bool hasChanged;

	private GUIBoomerang.ChangeBoom cDel;
	private BoomerangMove.RFire rMove;

    public static bool boomChanged = false;
    public static bool hasChecked = false;

	public delegate void GCheck ();
	/// <summary>
	/// Starting with an empty anonymous delegate lets gameCheck() be invoked with no subscribers
	/// and no null check.
	/// </summary>
	public static GCheck gameCheck = delegate{};

    public static BoomerangType.BoomType currentBoomerangType;

    public static List<int> startLevelBooms = new List<int>();

    private bool switchDelay = false;
	
	// Use this for initialization
	void Start () {
		SetUpListeners ();

        // Both names refer to the same list object rather than a copy, so later changes through
        // either one show in the other.
        startLevelBooms = BoomerangType.levelBoomerangs;

        // The 0.01 s gap orders the two calls: NewBoomerang picks currentBoomerangType before
        // UpdateBoomerang spawns its prefab.
        Invoke("NewBoomerang", 0.05f);
        Invoke("UpdateBoomerang", 0.06f);

        Debug.Log("StartCalled");	
	}

	private void SetUpListeners(){

		// The anonymous handlers are stored in fields so DestroyListeners can remove these exact
		// instances from the static events.
		rMove += delegate {
			StartCoroutine(NextBoomerangWaitForBank());
		};
		BoomerangMove.readyMove += rMove;

		// boomMinus is not used here. Requests arriving while switchDelay is set are dropped. When
		// changeBoom is false, the current type is just respawned.
		cDel += delegate(bool boomMinus, bool changeBoom) {
            if (switchDelay)
                return;

            Debug.Log("Change Boomerang Delegate Called");

			if(changeBoom)
		        SwapBoomerang();

            UpdateBoomerang();
		};
		GUIBoomerang.changeBoom += cDel;
	}

	private IEnumerator NextBoomerangWaitForBank()
	{
		// Waits at most about 10 seconds of frame time for banking to end, so the next boomerang
		// still arrives if isBanking stays true.
		float timeout = 10;
		while(CoinBank.isBanking && timeout > 0)
		{
			timeout -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		NewBoomerang ();
        UpdateBoomerang();
	}

	private void DestroyListeners(){
		GUIBoomerang.changeBoom -= cDel;
		BoomerangMove.readyMove -= rMove;
	}

	void OnDestroy(){
		DestroyListeners ();
	}

    private void NewBoomerang()
    {
        Debug.Log("NEW BOOMERANG");
            
        //If there are boomerangs available
		if(BoomerangType.boomerangCount > 0 && GameReset.checkScore() != 100f && Collectable.coinObjects.Count != 0)
        {
            // A new type is popped only while boomerangs remain, the score check is not 100 and
            // coins remain; otherwise the type stays as it was and BoomerangsEmpty is started.
            currentBoomerangType = (BoomerangType.BoomType)BoomerangType.levelBoomerangsStack.Pop();
        }
        else
        {
            StartCoroutine(BoomerangsEmpty());
        }

        // The count is decremented even when nothing was popped, so it can reach -1, and
        // UpdateBoomerang's > -1 test depends on this. Example: a count of 1 pops, drops to 0, and
        // UpdateBoomerang still spawns (0 > -1); a count of 0 drops to -1 and nothing spawns.
        BoomerangType.boomerangCount--;

        // The new boomerang consumes an active star shot: one star shot is taken off and all three
        // flags are cleared.
        if (StarShotManager.starShotActive)
        {
            StarShotManager.SetStarShots(-1);
            StarShotManager.starShotActive = false;
            GameGUI.starShotEnabled = false;
        }
        GUIBoomerang.startNewBoomerangAnim();
    }

	private IEnumerator BoomerangsEmpty()
	{
		// Waits 1.5 s, then every frame until banking ends, before raising gameCheck.
		yield return new WaitForSeconds (1.5f);
		while (CoinBank.isBanking) {
			yield return new WaitForEndOfFrame ();
		}
		gameCheck ();
	}

    private void SwapBoomerang()
    {
        Debug.Log(BoomerangType.levelBoomerangsStack.Count);
        // Example: with NORMAL held and SPLIT on top, SPLIT becomes current and NORMAL goes back
        // on top, so a second swap restores the original order.
        int prev = BoomerangType.levelBoomerangsStack.Pop();
        BoomerangType.levelBoomerangsStack.Push((int)currentBoomerangType);
        currentBoomerangType = (BoomerangType.BoomType)prev;

        Debug.Log("Change Boomerang Called " + BoomerangType.GetInstance.currentType + " : " + prev + " : " + BoomerangType.levelBoomerangsStack.Peek() + " : " + (int)currentBoomerangType);
    }

    private void UpdateBoomerang()
    {
		// Destroying the previous instance first keeps only one spawned boomerang at a time.
		if(BoomerangType.GetInstance.currentBoomerang != null)
			Destroy(BoomerangType.GetInstance.currentBoomerang);


        if (BoomerangType.boomerangCount > -1 && GameReset.checkScore() != 100f && Collectable.coinObjects.Count != 0)
        {
            boomChanged = true;

            // Each type loads its own prefab from Resources by path.
            switch (currentBoomerangType)
            {
                case BoomerangType.BoomType.NORMAL:
                    {
                        BoomerangType.GetInstance.currentBoomerang = (GameObject)Instantiate(Resources.Load("Boomerangs/Normal/BoomerangN"));
                        break;
                    }
                case BoomerangType.BoomType.SPLIT:
                    {
                        BoomerangType.GetInstance.currentBoomerang = (GameObject)Instantiate(Resources.Load("Boomerangs/Split/BoomerangS"));
                        break;
                    }
                case BoomerangType.BoomType.EXPLODE:
                    {
                        BoomerangType.GetInstance.currentBoomerang = (GameObject)Instantiate(Resources.Load("Boomerangs/Explosive/BoomerangE"));
                        break;
                    }
            }

			// This is started before the renderers are enabled, so the new object spends its first
			// frame far out of view.
			StartCoroutine(hideBoomerangForFrame());

            //Enable all Renderers
            Renderer[] bRenders = BoomerangType.GetInstance.currentBoomerang.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in bRenders)
            {
                // These four named child renderers are left in the state the prefab gives them;
                // every other renderer is switched on.
                if (r.name != "StarCollider" && r.name != "StarColliderTwo" && r.name != "BoomerangS2" && r.name != "BoomerangS3")
                {
                    r.enabled = true;
                }
            }

            Debug.Log("Update boomerang : New Boomerang");
        }

        // This runs even when nothing was spawned, so the GUI still shows the current type.
        BoomerangType.GetInstance.currentType = currentBoomerangType;
        GUIBoomerang.updateBoomerang();

        //Enable Boomerang Trigger for re-throw
        GameObject.Find("BoomerangTrigger").collider.enabled = true;

        //Disable DoubleTap
        NguiGameGUI.isStarShot = false;
    }

	private IEnumerator hideBoomerangForFrame() {
		
		Vector3 oldPos = BoomerangType.GetInstance.currentBoomerang.transform.position;
		
		// The stored position is restored after WaitForEndOfFrame, which keeps the object out of
		// view for one rendered frame.
		BoomerangType.GetInstance.currentBoomerang.transform.position = new Vector3(10000,10000,10000);
		
		yield return new WaitForEndOfFrame ();
		
		BoomerangType.GetInstance.currentBoomerang.transform.position = oldPos;
		
	}

	private void ChangeBoom(bool boomMinus, bool changeBoom){

		if (!hasChanged) {

			hasChanged = true;
		
			StartCoroutine(resetBool());

			if(BoomerangType.GetInstance.currentBoomerang != null){
				Debug.Log ("HELLO");
			}
            
			if (!boomMinus && changeBoom) {
				BoomerangType.BoomType temp = BoomerangType.GetInstance.currentType;

				Debug.Log(BoomerangType.GetInstance.currentType);

				BoomerangType.GetInstance.currentType = (BoomerangType.BoomType)BoomerangType.levelBoomerangs [0];

				BoomerangType.levelBoomerangs [0] = (int)temp;

				Debug.Log("Change Boomerang Called " + BoomerangType.GetInstance.currentType + " : " + temp + " --- " + (BoomerangType.BoomType)BoomerangType.levelBoomerangs [0]);
			}

			//If there are boomerangs available
			if (BoomerangType.boomerangCount > -1 && GameReset.checkScore() != 100f && Collectable.coinObjects.Count != 0) {

				if (boomMinus) {
					BoomerangType.GetInstance.currentType = (BoomerangType.BoomType)BoomerangType.levelBoomerangs [0];
				}
				
				boomChanged = true;

				switch (BoomerangType.GetInstance.currentType) {
				case BoomerangType.BoomType.NORMAL: {
					BoomerangType.GetInstance.currentBoomerang = (GameObject)Instantiate (Resources.Load ("Boomerangs/Normal/BoomerangN"));
					break;
				}
				case BoomerangType.BoomType.SPLIT: {
					BoomerangType.GetInstance.currentBoomerang = (GameObject)Instantiate (Resources.Load ("Boomerangs/Split/BoomerangS"));
					break;
				}
				case BoomerangType.BoomType.EXPLODE: {
					BoomerangType.GetInstance.currentBoomerang = (GameObject)Instantiate (Resources.Load ("Boomerangs/Explosive/BoomerangE"));
					break;
				}
				}
			}

			if (boomMinus) {
				//If there are boomerangs available
				if (BoomerangType.boomerangCount > 0 && GameReset.checkScore() != 100f && Collectable.coinObjects.Count != 0) {
					BoomerangType.levelBoomerangs.RemoveAt (0);
					BoomerangType.levelBoomerangs.Add (3);
				}
	            
				BoomerangType.boomerangCount--;
	            
				if (StarShotManager.starShotActive) {
					StarShotManager.SetStarShots (-1);
					StarShotManager.starShotActive = false;
					GameGUI.starShotEnabled = false;
				}
	            
				GameGUI.noCheck = false;
	            
			}

			//Enable Boomerang Trigger for re-throw
			GameObject.Find ("BoomerangTrigger").collider.enabled = true;
		}

		StartCoroutine (startCheck ());

		GameObject.Find ("BoomerangTrigger").collider.enabled = true;
		
		//Disable DoubleTap
		NguiGameGUI.isStarShot = false;
	}

	private IEnumerator startCheck(){
		// Yields one frame per loop until banking is over, then raises gameCheck.
		while (CoinBank.isBanking) {
			yield return null;
		}
		gameCheck ();
	}

    private IEnumerator resetBool()
    {
        // While switchDelay is true, the changeBoom handler ignores requests; after 0.2 s it is
        // cleared together with hasChanged.
        switchDelay = true;
        yield return new WaitForSeconds(0.2f);
        switchDelay = false;
		hasChanged = false;
    }
}
