/*
 * Drives one slot of an on-screen queue of upcoming boomerangs. Each slot records its position in
 * a shared static array by its name, fades in, and shows the sprite for its entry in
 * BoomerangType.levelBoomerangsStack. Other code raises updateBoomerang and startNewBoomerangAnim,
 * which every enabled slot subscribes to. The second of these slides each slot one place forward;
 * the front slot flies to the hidden "Boom(Temp)" slot and deactivates. Calling SwitchBoomerang on
 * the front slot runs a swap animation with that temp slot and then raises changeBoom(false,
 * true).
 */
using UnityEngine;
using System.Collections;

public class GUIBoomerang : MonoBehaviour {
	
	private UISprite uiSprite;

    //Store boomerang positions
    public static Vector3[] GUIBoomerangPositions = new Vector3[5];
    /// <summary>
    /// Shared by all slots and assigned only in Start of the object named "Boom(Temp)"; the swap
    /// and advance animations read its position.
    /// </summary>
    private static Transform boomerangTemp;

	/// <summary>
	/// Indexed by the integer values in levelBoomerangsStack and by the cast of
	/// BoomerangSwitch.currentBoomerangType; a value of 3 selects the empty name.
	/// </summary>
	private string[] boomerangNames = new string[] { "NorBoomButton", "SplitBoomButton", "ExBoomButton", "" };

    private GameObject thisObject;

	//Anim
    private bool startAnimation;
    private bool moved;
    private Vector3 meDestination;
    private Vector3 meTwoDestination;
    /// <summary>
    /// After Awake this is one more than the slot index (Boom is 1, BoomFour is 5, any other name
    /// 1). Each NewBoomerangAnim lowers it by one, so 0 marks the front slot and below 0 a thrown
    /// one.
    /// </summary>
    private int boomerangPos;

    //Delegates
    public delegate void ChangeBoom(bool boomMinus, bool boomChange);
    /// <summary>
    /// The delegates start as empty lambdas, so invoking them with no subscribers does nothing
    /// instead of throwing on null.
    /// </summary>
    public static ChangeBoom changeBoom = (bool a, bool b) => { };
    public delegate void UpdateUIDel();
    public static UpdateUIDel updateBoomerang = () => { };
    public static UpdateUIDel startNewBoomerangAnim = () => { };

	// Use this for initialization
	void Awake () {
		
		// Every slot except the temp starts fully transparent and is revealed by FadeInBoomerang.
		if(gameObject.name != "Boom(Temp)")
			GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 0f);
        
        if(this.name == "Boom")
        {
            GUIBoomerangPositions[0] = this.transform.position;
            boomerangPos = 0;
        }
        else if(this.name == "BoomOne")
        {
            GUIBoomerangPositions[1] = this.transform.position;
            boomerangPos = 1;
        }
        else if(this.name == "BoomTwo")
        {
            GUIBoomerangPositions[2] = this.transform.position;
            boomerangPos = 2;
        }
        else if(this.name == "BoomThree")
        {
            GUIBoomerangPositions[3] = this.transform.position;
            boomerangPos = 3;
        }
        else if(this.name == "BoomFour")
        {
            GUIBoomerangPositions[4] = this.transform.position;
            boomerangPos = 4;
        }

        boomerangPos ++;
	}

    IEnumerator FadeInBoomerang()
    {
        yield return new WaitForSeconds(0.5f);

        Color fade = new Color(1f, 1f, 1f, 0f);

        // Alpha rises by deltaTime each frame for one second of timer, reaching about 1; the
        // assignment after the loop snaps it to exactly 1 whether or not the fade ran.
        if (GetComponent<UISprite>().color.a != 1f)
        {
            float timer = 1;

            while(timer > 0)
            {
                yield return new WaitForEndOfFrame();

                fade.a += Time.deltaTime;

                GetComponent<UISprite>().color = fade;

                timer -= Time.deltaTime;
            }

        }
        yield return new WaitForEndOfFrame();
        fade = new Color(1f, 1f, 1f, 1f);
        GetComponent<UISprite>().color = fade;
    }

	void Start () {

        thisObject = gameObject;

        // The temp slot registers itself as the shared swap target and hides; deactivating it
        // triggers OnDisable, so it stops receiving the update and advance events.
        if (gameObject.name == "Boom(Temp)")
        {
            //Set temp position for swap anim
            boomerangTemp = transform;

            boomerangTemp.gameObject.active = false;
            GetComponent<UISprite>().color = new Color(1f, 1f, 1f, 1f);
        }
        else
        {
            StartCoroutine(FadeInBoomerang());
        }

		this.uiSprite = GetComponent<UISprite>();
		
        UpdateBoomerang();
	}

    void SetUpListeners()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps disabled slots out of the static
        // delegates.
        updateBoomerang += UpdateBoomerang;
        startNewBoomerangAnim += NewBoomerangAnimStart;
    }

    void DestroyListeners()
    {
        updateBoomerang -= UpdateBoomerang;
        startNewBoomerangAnim -= NewBoomerangAnimStart;
    }

    void OnEnable()
    {
        SetUpListeners();
    }

    void OnDisable()
    {
        DestroyListeners();
    }

    void UpdateBoomerang()
    {
        // Unity cannot start a coroutine on an inactive object, so inactive slots skip the
        // refresh.
        if (gameObject.active == true)
        {
            StartCoroutine(UpdateTexture());
        }
    }

    IEnumerator UpdateTexture()
    {
        yield return new WaitForEndOfFrame();

        int[] nextRangs = BoomerangType.levelBoomerangsStack.ToArray();

        // The element picked is the slot's current boomerangPos; for example, the front slot at 0
        // shows element 0. Negative or past-the-end positions leave the sprite unchanged.
        if (nextRangs.Length > 0 && boomerangPos < nextRangs.Length && boomerangPos >= 0)
        {
            uiSprite.spriteName = boomerangNames[nextRangs[boomerangPos]];
        }
    }

    IEnumerator SwapBoomerangAnim()
    {
        boomerangTemp.gameObject.active = true;
        // The temp slot takes the sprite of the currently selected type for the swap.
        boomerangTemp.GetComponent<UISprite>().spriteName = boomerangNames[(int)BoomerangSwitch.currentBoomerangType];

        Quaternion boomTempRot = boomerangTemp.rotation;

        // Each object aims at the other's start point; this slot's own start is kept in
        // destinationTemp and restored after the loop.
        Vector3 destinationTemp = transform.position;
        Vector3 destinationThis = boomerangTemp.position;

        Debug.Log("Swap anim" + destinationTemp + " : " + destinationThis);

        float lerpTime = 0.3f;

        while(lerpTime > 0)
        {
            lerpTime -= Time.deltaTime;

            // A lerp factor of deltaTime*7 closes about 11.7% of the remaining gap per frame at 60
            // fps. Over 0.3 s (about 18 frames) that covers roughly 89% of the way, and the snap
            // after the loop finishes it.
            transform.position = Vector3.Lerp(transform.position, destinationThis, Time.deltaTime * 7);
            boomerangTemp.position = Vector3.Lerp(boomerangTemp.position, destinationTemp, Time.deltaTime * 7);
            
            transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(68.76f, 61.28f, 1), Time.deltaTime * 5);
            boomerangTemp.localScale = Vector3.Lerp(boomerangTemp.localScale, new Vector3(92.4f, 81.8f, 1), Time.deltaTime * 5);

            boomerangTemp.GetComponent<UISprite>().transform.RotateAroundLocal(-Vector3.forward, Time.deltaTime * 7);

            transform.RotateAroundLocal(Vector3.forward, Time.deltaTime * 7);

            yield return new WaitForEndOfFrame();
        }

        // Raised before the objects are snapped back to their original places.
        changeBoom(false, true);

        yield return new WaitForEndOfFrame();
        // This slot returns to its own place at front scale with no rotation; the temp returns to
        // its place, small scale and saved rotation, and is hidden again.
        transform.position = destinationTemp;
        boomerangTemp.localScale = new Vector3(68.76f, 61.28f, 1);
        transform.localScale = new Vector3(92.4f, 81.8f, 1);
        boomerangTemp.rotation = boomTempRot;
        transform.rotation = Quaternion.identity;
        boomerangTemp.position = destinationThis;
        boomerangTemp.gameObject.active = false;

        // Shows the current boomerang's renderers again, skipping the four named ones, the same
        // filter NewBoomerangAnim uses.
        foreach(Renderer rend in BoomerangType.GetInstance.currentBoomerang.GetComponentsInChildren<Renderer>())
        {
            if (rend.name != "StarCollider" && rend.name != "StarColliderTwo" && rend.name != "BoomerangS2" && rend.name != "BoomerangS3")
            {
                rend.enabled = true;
            }
        }
    }

    IEnumerator NewBoomerangAnim()
    {
        // Advance one place; the front slot goes from 0 to -1 and is thrown.
        boomerangPos --;

        Vector3 destination = boomerangTemp.position;

        // For example, a slot at 3 drops to 2 and heads for GUIBoomerangPositions[2], while a slot
        // dropping to -1 heads for the temp slot's position.
        if(boomerangPos >= 0)
            destination = GUIBoomerangPositions[boomerangPos];

        float lerpTime = 1;

        if (boomerangPos < 0)
            lerpTime = 0.3f;

        // Thrown slots animate for 0.3 s instead of 1 s, and the temp object itself does not move.
        if (transform == boomerangTemp)
            lerpTime = 0;

        while (lerpTime > 0)
        {
             //if throw start shrink out
            if (BoomerangType.GetInstance.currentBoomerang != null && boomerangPos < 0)
            {
                // While a slot is thrown, the current boomerang's renderers are hidden every
                // frame, except the four named ones.
                foreach (Renderer rend in BoomerangType.GetInstance.currentBoomerang.GetComponentsInChildren<Renderer>())
                {
                    if (rend.name != "StarCollider" && rend.name != "StarColliderTwo" && rend.name != "BoomerangS2" && rend.name != "BoomerangS3")
                    {
                        rend.enabled = false;
                    }
                }
            }

            lerpTime -= Time.deltaTime;

            transform.position = Vector3.Lerp(transform.position, destination, Time.deltaTime * 5);
            
            // The slot reaching the front grows to front size, while a thrown slot shrinks and
            // spins.
            if (boomerangPos == 0)
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(92.4f, 81.8f, 1), Time.deltaTime * 5);
            else if(boomerangPos < 0)
            {
                transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(68.76f, 61.28f, 1), Time.deltaTime * 5);
                transform.RotateAroundLocal(Vector3.forward, Time.deltaTime * 7);
            }

            yield return new WaitForEndOfFrame();
        }

        // At the end of a throw the renderers are shown again and the slot is deactivated, which
        // unsubscribes it through OnDisable.
        if (boomerangPos < 0)
        { 
        //renable weapon if anim ends
            if (BoomerangType.GetInstance.currentBoomerang != null)
            {
                foreach (Renderer rend in BoomerangType.GetInstance.currentBoomerang.GetComponentsInChildren<Renderer>())
                {
                    if (rend.name != "StarCollider" && rend.name != "StarColliderTwo" && rend.name != "BoomerangS2" && rend.name != "BoomerangS3")
                    {
                        rend.enabled = true;
                    }
                }
            }

            thisObject.active = false;
         }
    }

    public void NewBoomerangAnimStart()
    {
        // Advances only when boomerangCount is at least 0, checkScore() is not exactly 100 and
        // Collectable.coinObjects is non-empty.
        if (BoomerangType.boomerangCount > -1 && GameReset.checkScore() != 100f && Collectable.coinObjects.Count != 0)
        {
            StartCoroutine(NewBoomerangAnim());
        }
    }

    public void SwitchBoomerang()
    {
        if (CoinBank.isBanking)
            return;

        Debug.Log("Boomerang Queue Pos : " + boomerangPos);
		// Only the front slot, at boomerangPos 0, may start a swap.
		if(boomerangPos != 0)
		{
			Debug.Log("Boomerang Queue Pos : " + boomerangPos);
			return;	
		}
		
        // The swap is also blocked while tutorials are enabled, while achievementEarned is set, or
        // while BoomerangControl.isMoving is true.
        if (!InGameTutorials.tutorialsEnabled && !NguiGameGUI.achievementEarned)
        {
            if (!BoomerangControl.isMoving)
            {
                Debug.Log("Switch");
                // Played at half the sound volume; the active boomerang object is then hidden
                // before the swap animation starts.
                AudioManager.PlayEffect("boomerang_switch", false, AudioManager.GetSoundVolume() * 0.5f);
                BoomerangType.GetInstance.currentBoomerang.SetActiveRecursively(false);
                moved = false;
                StartCoroutine(SwapBoomerangAnim());
            }
        }
    }
}
