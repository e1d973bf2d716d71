/*
 * Drives the in-game HUD panel: it keeps one of three panel layouts active by screen aspect ratio,
 * pauses and restarts the level, and toggles the star shot. Start subscribes to boomerang-move,
 * boomerang-change and lose events, whose handlers switch the star-shot highlight on or off, and
 * OnDestroy removes them. The highlight swaps the StarShotButton visuals for the StarShotHighlight
 * visuals and pulses the latter with a scale tween. EnableStarShot and DisableStarShot set shared
 * static flags and show or hide the star colliders on the current boomerang, or on its first three
 * children for the split type.
 */
using UnityEngine;

using System.Collections;

public class NguiGameGUI : MonoBehaviour {
    public static bool achievementEarned;
    public static bool isStarShot = false;

    /// <summary>
    /// Handlers are held in fields so DestroyListeners can unsubscribe the exact instances
    /// SetUpListeners added.
    /// </summary>
    BoomerangControl.bMove disableStarshot;
    GUIBoomerang.ChangeBoom disableStarshotOnChangeBoom;
    GUIBoomerang.ChangeBoom disableStarshotOnCancel;
    GameReset.Reset flashStarshot;


    /// <summary>
    /// Each panel object runs this and deactivates itself unless it matches the aspect band, so one
    /// of "Panel", "PanelIpad" and "PanelIphone5" survives. Aspect is width over height: 768/1024 =
    /// 0.75 keeps PanelIpad, 0.7 keeps Panel, and 640/1136 ≈ 0.56 keeps PanelIphone5.
    /// </summary>
    void Awake() {
        float wideLimit = 0.75f;
        float midLimit = 2f / 3f;

        if (Camera.mainCamera.aspect >= wideLimit) {
            Debug.Log("Wide");
            if (name == "Panel" || name == "PanelIphone5") {
                gameObject.SetActiveRecursively(false);
            }
        } 
        else if (Camera.mainCamera.aspect < wideLimit && Camera.mainCamera.aspect >= midLimit) {
            Debug.Log("Mid");
            if (name == "PanelIpad" || name =="PanelIphone5") {
                gameObject.SetActiveRecursively(false);
            }
        } 
        else {
            Debug.Log("small");
            if (name == "PanelIpad" || name == "Panel") {
                gameObject.SetActiveRecursively(false);
            }
        }
    }

	void Start() {
        SetUpListeners();
        // RestartLevel sets this static flag before the new scene loads. Here the highlight is
        // forced on, and the flag clears after 0.3 s. Until then, HighlightStarShot(false) is
        // ignored, so events firing as the level starts cannot switch it off.
        if (autoStartStarShotFlash) {
            HighlightStarShot(true);
            Invoke("AutoStopStarShotFlash", 0.3f);
        }
        // On every level index except 2, 3, 5 and 6, the help button stops taking clicks and its
        // first child's sprite is drawn at half alpha.
        if (Application.loadedLevel != 3 && Application.loadedLevel != 5 && Application.loadedLevel != 6 && Application.loadedLevel != 2) {
            try {
                Transform helpButton = transform.FindChild("HelpButton");

                helpButton.collider.enabled = false;
                Transform child = helpButton.GetChild(0);
                UISlicedSprite spriteComp = child.GetComponent<UISlicedSprite>();
                Color c = spriteComp.color;
                spriteComp.color = new Color(c.r, c.g, c.b, 0.5f);
            }
            catch {

            }
                    
        }
	}

    private void SetUpListeners() {
        disableStarshot += (bool dir) => {
            HighlightStarShot(false);
        };

        // Both this handler and disableStarshotOnCancel are subscribed to GUIBoomerang.changeBoom.
        // A single change therefore runs the cancel handler first, then this one, which also turns
        // the star shot off.
        disableStarshotOnChangeBoom += (bool dir, bool back) => {
            Debug.Log("Trying to Disable starshot");
            HighlightStarShot(false);
            DisableStarShot();
        };

        disableStarshotOnCancel += (bool dir, bool back) => {
            Debug.Log("ChangeBoom");
            HighlightStarShot(false);
        };

        flashStarshot += () => {
            HighlightStarShot(true);
        };

        BoomerangControl.startBMove += disableStarshot;
        GUIBoomerang.changeBoom += disableStarshotOnCancel;
        GameReset.loseEvent += flashStarshot;
        GUIBoomerang.changeBoom += disableStarshotOnChangeBoom;
    }

    private void DestroyListeners() {
        BoomerangControl.startBMove -= disableStarshot;
        GUIBoomerang.changeBoom -= disableStarshotOnCancel;
        GameReset.loseEvent -= flashStarshot;
        GUIBoomerang.changeBoom -= disableStarshotOnChangeBoom;
    }

    void OnDestroy() {
        DestroyListeners();
    }

    /// <summary>
    /// Does nothing while tutorials run or an achievement is shown. Otherwise it hides the level by
    /// deactivating its three root objects and shows SceneObjects.inGameMenu. Setting timeScale to
    /// 0 freezes anything driven by scaled time until something sets it back.
    /// </summary>
    public void PauseMenu() {
        if (!InGameTutorials.tutorialsEnabled && !achievementEarned) {
            AudioManager.PlayEffect("boomerang_button");
            SceneObjects.LevelBase = GameObject.Find("DONOTNEEDTOTOUCH :)");
            SceneObjects.LevelCoins = GameObject.Find("Coin Objects");
            SceneObjects.LevelScenery = GameObject.Find("Scenery Objects");

            // The boomerang's control script is disabled, the input camera's tag is cleared and
            // the main view camera is switched off, so the paused level neither takes input nor
            // renders.
            BoomerangType.GetInstance.currentBoomerang.GetComponent<BoomerangControl>().enabled = false;
            GameObject.Find("InputCamera2").tag = "Untagged";
            GameObject.Find("Camera").camera.enabled = false;

            SceneObjects.LevelBase.SetActiveRecursively(false);
            SceneObjects.LevelCoins.SetActiveRecursively(false);
            SceneObjects.LevelScenery.SetActiveRecursively(false);
            SceneObjects.inGameMenu.SetActiveRecursively(true);
            Time.timeScale = 0f;
        }
    }

    /// <summary>
    /// Same guard as PauseMenu. Reloads the level at LevelLoad.currentLevelLoaded with the
    /// boomerang count reset to 5.
    /// </summary>
    public void RestartLevel() {
        if (!InGameTutorials.tutorialsEnabled && !achievementEarned) {
            AudioManager.PlayEffect("boomerang_button");
            int levelNum = LevelLoad.currentLevelLoaded;
            BoomerangType.boomerangCount = 5;

            // These static lists are cleared so entries from the old scene do not carry over into
            // the reloaded one.
            FireManager.fireObjects.Clear();
            Collectable.coinObjects.Clear();
            // Time.timeScale is global: a restart from the pause menu would keep it at 0.
            Time.timeScale = 1;

            Application.LoadLevel(levelNum);

            // Setting the flag after LoadLevel still reaches the new scene, because Unity finishes
            // the load after this frame and the new panel's Start reads the static flag.
            GameReset.startReset();
            AutoStartStarShotFlash();
        }
    }

    static bool autoStartStarShotFlash;

    public static void AutoStartStarShotFlash() {
        autoStartStarShotFlash = true;
    }

    public void AutoStopStarShotFlash() {
        autoStartStarShotFlash = false;
    }

    /// <summary>
    /// True shows the highlight's sprites and labels and hides the button's; false does the
    /// reverse. It returns early if there is no StarShotHighlight child, or if the auto-flash flag
    /// is set and the call would turn the highlight off.
    /// </summary>
    private void HighlightStarShot(bool highlight) {
        if (transform.FindChild("StarShotHighlight") == null) return;
        if (autoStartStarShotFlash && !highlight) return;

        foreach (UISlicedSprite sprite in transform.FindChild("StarShotHighlight").GetComponentsInChildren<UISlicedSprite>()) {
            sprite.enabled = highlight;
        }

        foreach (UILabel label in transform.FindChild("StarShotHighlight").GetComponentsInChildren<UILabel>()) {
            label.enabled = highlight;
        }

        foreach (UISlicedSprite sprite in transform.FindChild("StarShotButton").GetComponentsInChildren<UISlicedSprite>()) {
            sprite.enabled = !highlight;
        }

        foreach (UILabel label in transform.FindChild("StarShotButton").GetComponentsInChildren<UILabel>()) {
            label.enabled = !highlight;
        }

        // The tween is reset to 1.4 → 1.1 each time. It plays forward when highlighting and
        // backward when not.
        TweenScale tScale = transform.FindChild("StarShotHighlight").GetComponent<TweenScale>();
        tScale.Reset();
        tScale.from = new Vector3(1.4f, 1.4f, 1.4f);
        tScale.to = new Vector3(1.1f, 1.1f, 1.1f);
        tScale.Play(highlight);

        // The pulse is always stopped first, so at most one runs, and it is only restarted when
        // highlighting.
        StopCoroutine("PulseStarShot");
        if (highlight) StartCoroutine("PulseStarShot");
    }

    /// <summary>
    /// Sets the tween to 0.5 s and flips its direction every 0.5 s, so the scale swings between 1.4
    /// and 1.1. It runs until HighlightStarShot stops it.
    /// </summary>
    IEnumerator PulseStarShot () {
        bool playDir = true;
        TweenScale tScale = transform.FindChild("StarShotHighlight").GetComponent<TweenScale>();
        tScale.duration = 0.5f;

        while (true) {
            tScale.Play(playDir);
            playDir = !playDir;
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// The static flags are cleared in every case. Visuals are hidden only when a boomerang exists,
    /// GetStarShots() is at least 0 and the type is not EXPLODE.
    /// </summary>
    void DisableStarShot() {
        isStarShot = false;
        StarShotManager.starShotActive = false;
        Debug.Log ("Disable Star Shot") ;
        if (BoomerangType.GetInstance.currentBoomerang != null && StarShotManager.GetStarShots() >= 0 && BoomerangType.GetInstance.currentType != BoomerangType.BoomType.EXPLODE) {
            HighlightStarShot(false);
            StarShotManager.starShotActive = false;
            if (BoomerangType.GetInstance.currentType != BoomerangType.BoomType.SPLIT) {
                BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").renderer.enabled = false;
                BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarColliderTwo").renderer.enabled = false;
                BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").collider.enabled = false;
                BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").GetComponent<StarShotAnim>().enabled = false;
                BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarColliderTwo").GetComponent<StarShotAnim>().enabled = false;
            } else {
                // For SPLIT, the star objects sit under each of the boomerang's first three
                // children rather than under the boomerang itself.
                for (int i = 0; i < 3; i++) {
                    BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").renderer.enabled = false;
                    BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarColliderTwo").renderer.enabled = false;
                    BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").collider.enabled = false;
                    BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").GetComponent<StarShotAnim>().enabled = false;
                    BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarColliderTwo").GetComponent<StarShotAnim>().enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Toggles the star shot. It does nothing with no star shots left, during tutorials, while an
    /// achievement is shown or while the boomerang is moving. A second call turns the star shot off
    /// through the same steps as DisableStarShot.
    /// </summary>
    public void EnableStarShot() {
        if (StarShotManager.GetStarShots() <= 0) return;
        Debug.Log("ENABLED STAR SHOT");
        if (!InGameTutorials.tutorialsEnabled && !achievementEarned && !BoomerangControl.isMoving) {
            if (!isStarShot) {
                isStarShot = true;
                StarShotManager.starShotActive = true;
                // GameReset.hasStarShot is set only here, and nothing in this class clears it.
                GameReset.hasStarShot = true;
                if (BoomerangType.GetInstance.currentBoomerang != null && StarShotManager.GetStarShots() > 0 && BoomerangType.GetInstance.currentType != BoomerangType.BoomType.EXPLODE) {
                    HighlightStarShot(true);
                    StarShotManager.starShotActive = true;
                    if (BoomerangType.GetInstance.currentType != BoomerangType.BoomType.SPLIT) {
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").renderer.enabled = true;
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarColliderTwo").renderer.enabled = true;
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").collider.enabled = true;
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").GetComponent<StarShotAnim>().enabled = true;
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarColliderTwo").GetComponent<StarShotAnim>().enabled = true;
                    } else {
	                    for (int i = 0; i < 3; i++) {
                            // With hSplit set, each of the three children gets its star objects
                            // enabled. Otherwise every pass enables only the child at index 2.
                            if (BoomerangType.GetInstance.currentBoomerang.GetComponent<SplitBoom>().hSplit) {
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").renderer.enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarColliderTwo").renderer.enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").collider.enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").GetComponent<StarShotAnim>().enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarColliderTwo").GetComponent<StarShotAnim>().enabled = true;
                            } else {
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(2).transform.FindChild("StarCollider").renderer.enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(2).transform.FindChild("StarColliderTwo").renderer.enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(2).transform.FindChild("StarCollider").collider.enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(2).transform.FindChild("StarCollider").GetComponent<StarShotAnim>().enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(2).transform.FindChild("StarColliderTwo").GetComponent<StarShotAnim>().enabled = true;
                            }
	                    }
                    }
                    
                }
            } else {
                isStarShot = false;
                StarShotManager.starShotActive = false;
                if (BoomerangType.GetInstance.currentBoomerang != null && StarShotManager.GetStarShots() >= 0 && BoomerangType.GetInstance.currentType != BoomerangType.BoomType.EXPLODE) {
                    HighlightStarShot(false);
                    StarShotManager.starShotActive = false;
                    if (BoomerangType.GetInstance.currentType != BoomerangType.BoomType.SPLIT) {
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").renderer.enabled = false;
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarColliderTwo").renderer.enabled = false;
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").collider.enabled = false;
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").GetComponent<StarShotAnim>().enabled = false;
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarColliderTwo").GetComponent<StarShotAnim>().enabled = false;
                    } else {
	                    for (int i = 0; i < 3; i++) {
                            BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").renderer.enabled = false;
                            BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarColliderTwo").renderer.enabled = false;
                            BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").collider.enabled = false;
                            BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").GetComponent<StarShotAnim>().enabled = false;
                            BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarColliderTwo").GetComponent<StarShotAnim>().enabled = false;
	                    }
                    }
                }
            }
        }
    }
}
