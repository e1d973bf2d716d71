/*
 * Draws the in-game HUD with Unity's immediate-mode GUI and connects its buttons to the rest of
 * the game: restart, pause menu, tutorials, boomerang switching and the star-shot toggle. It also
 * shows an achievement window while NguiGameGUI.achievementEarned is set. Start loads the skin and
 * textures, subscribes to three static events and starts two endless coroutines. ScoreMove eases
 * the white score circle toward the height SetTarget sets, and menuMove eases the achievement
 * scroll view toward the page the arrow buttons choose. The coroutines and handlers only change
 * fields; OnGUI reads those fields on each event and does all the drawing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGUI : MonoBehaviour
{
    /// <summary>
    /// Each handler is kept in a field so DestroyListeners can remove the same delegate instance it
    /// added. The events are static and outlive this component.
    /// </summary>
    Collectable.GuiUpdate guiDel;
    BoomerangSwitch.GCheck gDel;
    Collidable.GameAlert aDel;

    public delegate void ChangeBoom(bool boomMinus, bool boomChange);
    /// <summary>
    /// Both static delegates in this class start as empty anonymous methods, so invoking them with
    /// no subscribers does nothing instead of throwing.
    /// </summary>
    public static ChangeBoom changeBoom = delegate {};

    public delegate void LevelReset();
    public static LevelReset startLevelReset = delegate {};

    private Texture2D hudOver, scoreCircleGrey, scoreCircleWhite, scoreOverlay;
    private Vector2 scrollPosition;
    public static bool achievementEarned = false;
    public static bool starShotEnabled = false;

    /// <summary>
    /// Target offset for the achievement scroll view, stepped in 600-unit pages by the arrow
    /// buttons; menuMove pulls scrollPosition toward it.
    /// </summary>
    private Vector2 newScrollPos;
    /// <summary>
    /// One style per slot 0–4 of BoomerangType.levelBoomerangs, filled by CheckBooms.
    /// </summary>
    private GUIStyle[] gStyles;

    private GameObject level, oldLevel;
    private Vector3 oldPosition;
    /// <summary>
    /// While true, OnGUI skips syncing the star colliders with the toggle and leaves them as they
    /// are.
    /// </summary>
    public static bool noCheck;

    private Texture2D tickTexture;
    private Color tickColor, defaultColor;
    /// <summary>
    /// Both start at y 35, the height SetTarget gives for a score of 0%.
    /// </summary>
    private Vector2 scoreCurrentY = new Vector2(0, 35f), scoreTarget = new Vector2(0, 35f);
    private bool showTick;

    private Texture2D backWindow;

	private GUISkin mainSkin;
    private Texture2D kHappy;

    private Vector2 tickSize;

	// Use this for initialization
	void Start ()
    {
        gStyles = new GUIStyle[5];
        defaultColor = new Color(1,1,1,1);
        tickColor = new Color(1,1,1,1);
        // The star-shot flags are static and persist across scene loads, so each level starts with
        // both the toggle and the active state off.
        starShotEnabled = false;
        StarShotManager.starShotActive = false;
        SetUpListeners();

		backWindow = Resources.Load("GUI/Tutorials/Kangaroos/textbox uncropped", typeof(Texture2D)) as Texture2D;

		// The skin path includes the language name, so each language loads its own GameSkin asset.
		mainSkin = Resources.Load("GUISkins/" + LanguageManager.GetLanguageName() +  "/GameSkin",typeof(object)) as GUISkin;

		tickTexture = Resources.Load("MenuItems/TitleScreen/plain tick", typeof(Texture2D)) as Texture2D;

		hudOver = Resources.Load("GUI/Boomerang-Control-Area2",typeof(Texture2D)) as Texture2D;
		scoreCircleGrey = Resources.Load("GUI/grey_fill",typeof(Texture2D)) as Texture2D;
		scoreCircleWhite = Resources.Load("GUI/white_fill",typeof(Texture2D)) as Texture2D;
		scoreOverlay = Resources.Load("GUI/outline",typeof(Texture2D)) as Texture2D;
		kHappy = Resources.Load("GUI/Tutorials/Kangaroos/Kang1", typeof(Texture2D)) as Texture2D;

		// Must follow the skin load above, because CheckBooms indexes mainSkin.customStyles.
		// SetTarget reads the ScoreGUI component on this same object.
		CheckBooms();
		SetTarget();
		StartCoroutine(ScoreMove());
		StartCoroutine(menuMove());
    }

    private void SetUpListeners()
    {
        aDel += delegate {
            StartCoroutine(GameAlert());
        };
        Collidable.showAlert += aDel;

        gDel = CheckBooms;
        BoomerangSwitch.gameCheck += gDel;

        guiDel = SetTarget;
        Collectable.updateGUI += guiDel;
    }

    /// <summary>
    /// Pops up a "Tokens Lost!" text that grows by 0.02 a frame until its x scale reaches 0.4, then
    /// loses 0.01 alpha a frame and is destroyed. From a scale of 0 the growth takes 20 frames, and
    /// the fade from the opaque colour set below takes about 100.
    /// </summary>
    private IEnumerator GameAlert()
    {
        Debug.Log("Here");
        GameObject alertText = Instantiate(Resources.Load("AlertTextPrefab", typeof(GameObject))) as GameObject;
        alertText.guiText.text = "Tokens Lost!";
        alertText.guiText.font.material.color = new Color(1, 1, 1, 1);

        while(alertText.transform.localScale.x < 0.4f)
        {
            yield return new WaitForEndOfFrame();
            alertText.transform.localScale += new Vector3(0.02f, 0.02f, 0.02f);
        }

        Color currentColor = alertText.guiText.font.material.color;
        while (alertText.guiText.font.material.color.a > 0)
        {
            yield return new WaitForEndOfFrame();
            currentColor.a -= 0.01f;
            alertText.guiText.font.material.color = currentColor;
        }

        Destroy(alertText);
    }

    private void DestroyListeners()
    {
        BoomerangSwitch.gameCheck -= gDel;
        Collectable.updateGUI -= guiDel;
        Collidable.showAlert -= aDel;
    }

    private void OnDestroy()
    {
        DestroyListeners();
    }

    /// <summary>
    /// Maps each slot's value to a skin style: 0 gives custom style 2, 1 gives 3, 2 gives 4, and
    /// any other value gives 5. levelBoomerangs needs at least five entries. Runs at Start and
    /// whenever BoomerangSwitch.gameCheck fires.
    /// </summary>
    private void CheckBooms()
    {
        for(int i = 0; i < 5; i++)
        {
            if (BoomerangType.levelBoomerangs[i] == 0)
            {
                gStyles[i] = mainSkin.customStyles[2];
            }
            else if (BoomerangType.levelBoomerangs[i] == 1)
            {
                gStyles[i] = mainSkin.customStyles[3];
            }
            else if (BoomerangType.levelBoomerangs[i] == 2)
            {
                gStyles[i] = mainSkin.customStyles[4];
            }
            else
            {
                gStyles[i] = mainSkin.customStyles[5];
            }
        }
    }

    /// <summary>
    /// Maps the ScoreGUI percentage 0–100 onto a height of 35–105. For 50%, 70 × 0.5 = 35, so the
    /// target is y 70. Only the target changes here; ScoreMove animates toward it. Runs at Start
    /// and on Collectable.updateGUI.
    /// </summary>
    public void SetTarget()
    {
        float per = GetComponent<ScoreGUI>().percentage;
        float tPercentage = 70.0f*(per/100.0f);

        scoreTarget = new Vector2(0, 35.0f + tPercentage);
    }

    /// <summary>
    /// Moves at 30 units a second, so a jump from 0% to 100% (35 to 105) takes about 2.3 seconds.
    /// Time.deltaTime is 0 while Time.timeScale is 0, so the circle stops while the pause menu is
    /// open.
    /// </summary>
    private IEnumerator ScoreMove()
    {
        while(true)
        {
            yield return new WaitForEndOfFrame();
            scoreCurrentY = Vector2.MoveTowards(scoreCurrentY, scoreTarget, Time.deltaTime*30.0f);
        }
    }
	
	void OnGUI ()
    {
        // Scales everything from the reference size in ScreenRes to the real screen, so every Rect
        // below is given in reference units.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0,0,0),Quaternion.identity,new Vector3(Screen.width/ScreenRes.ScreenWidth,Screen.height/ScreenRes.ScreenHeight,1.0f));
        GUI.skin = mainSkin;
        GUI.color = defaultColor;

        // IMGUI draws in call order. The grey and white circles go first so that the HUD overlay
        // and score outline drawn later sit on top of them.
        GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth/1.09f - 40, ScreenRes.ScreenHeight/1.21f - 40, 80, 80), scoreCircleGrey);
        // Subtracting scoreCurrentY.y moves the white circle up as the score rises.
        GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth/1.09f - 40, ScreenRes.ScreenHeight/1.07f - 40 - scoreCurrentY.y, 80, 80), scoreCircleWhite);

        if (!NguiGameGUI.achievementEarned)
        {
            GameObject.Find("LaunchCircle").renderer.enabled = true;

            // GUI.Button comes first in the condition, so the button is drawn on every event; the
            // tutorial and achievement checks only block its action.
            if (GUI.Button(new Rect(ScreenRes.ScreenWidth / 9 - 75, ScreenRes.ScreenHeight / 9 - 75, 150, 150), string.Empty, mainSkin.customStyles[6]) && !InGameTutorials.tutorialsEnabled && !NguiGameGUI.achievementEarned)
            {
                AudioManager.PlayEffect("boomerang_button");

                // Restarts by reloading the current scene index with the boomerang count put back
                // to five and the fire list cleared. These are static fields, and a scene load
                // does not reset them.
                int tLevel = LevelLoad.currentLevelLoaded;
                BoomerangType.boomerangCount = 5;

                FireManager.fireObjects.Clear();
                // Time.timeScale is global: a restart from the pause menu would keep it at 0.
                Time.timeScale = 1;
                Application.LoadLevel(tLevel);
                GameReset.startReset();
            }
        }

        //Overlay for HUD
        GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth/1.99f - 515, ScreenRes.ScreenHeight/1.155f - 515, 1030, 1030), hudOver);
        GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth/1.09f - 65, ScreenRes.ScreenHeight/1.21f - 65, 130, 130), scoreOverlay);

        if (GUI.Button(new Rect(ScreenRes.ScreenWidth / 1.23f - 65, ScreenRes.ScreenHeight / 1.07f - 65, 130, 130), string.Empty, mainSkin.customStyles[0]) && !InGameTutorials.tutorialsEnabled && !NguiGameGUI.achievementEarned)
        {
            AudioManager.PlayEffect("boomerang_button");
            //Call and set all the objects we need for menu
            SceneObjects.LevelBase = GameObject.Find("DONOTNEEDTOTOUCH :)");
            SceneObjects.LevelCoins = GameObject.Find("Coin Objects");
            SceneObjects.LevelScenery = GameObject.Find("Scenery Objects");

            //Dont need button presses
            BoomerangType.GetInstance.currentBoomerang.GetComponent<BoomerangControl>().enabled = false;
            GameObject.Find("InputCamera2").tag = "Untagged";

            //Turn off the level
            SceneObjects.LevelBase.SetActiveRecursively(false);
            SceneObjects.LevelCoins.SetActiveRecursively(false);
            SceneObjects.LevelScenery.SetActiveRecursively(false);
            SceneObjects.inGameMenu.SetActiveRecursively(true);

            //Stop the time
            Time.timeScale = 0.0f;
        }

        // The star-shot toggle appears only for scene indices 3 through 21, labelled with the
        // remaining star-shot count. Elsewhere starShotEnabled keeps its last value.
        if(Application.loadedLevel >= 3 && Application.loadedLevel <= 21)
        {
            starShotEnabled = GUI.Toggle(new Rect(ScreenRes.ScreenWidth / 15 - 45, ScreenRes.ScreenHeight / 1.05f - 45, 90, 90), starShotEnabled, StarShotManager.GetStarShots().ToString());
        }

        // Runs on every OnGUI event, not only on clicks, so the star colliders are continuously
        // kept in step with the toggle.
        if (!noCheck)
        {
            if (starShotEnabled && !NguiGameGUI.achievementEarned)
            {
                // A star shot needs a boomerang in play, at least one star shot left and a type
                // other than EXPLODE. Otherwise nothing here changes, and starShotActive keeps its
                // value.
                if (BoomerangType.GetInstance.currentBoomerang != null && StarShotManager.GetStarShots() > 0 && BoomerangType.GetInstance.currentType != BoomerangType.BoomType.EXPLODE)
                {
                    StarShotManager.starShotActive = true;

                    // A non-split boomerang carries its StarCollider directly; a split one has a
                    // StarCollider on each child piece.
                    if (BoomerangType.GetInstance.currentType != BoomerangType.BoomType.SPLIT)
                    {
                       BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").renderer.enabled = true;
                       BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").collider.enabled = true;
                    }
                    else
                    {
                        for (int i = 0; i < BoomerangType.GetInstance.currentBoomerang.transform.childCount; i++)
                        {
                            // With hSplit set, the pieces still attached get star colliders; otherwise
                            // only child 2, while it is attached.
                            if (BoomerangType.GetInstance.currentBoomerang.GetComponent<SplitBoom>().hSplit)
                            {
                                BoomerangType.GetInstance.currentBoomerang .transform.GetChild(i).transform.FindChild("StarCollider").renderer.enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").collider.enabled = true;
                            }
                            else if (i == 2)
                            {
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(2).transform.FindChild("StarCollider").renderer.enabled = true;
                                BoomerangType.GetInstance.currentBoomerang.transform.GetChild(2).transform.FindChild("StarCollider").collider.enabled = true;
                            }
                        }
                    }
                }
            }
            else
            {
                // Turning the toggle off clears starShotActive and hides and disables every
                // StarCollider the current boomerang still has.
                if (BoomerangType.GetInstance.currentBoomerang != null && StarShotManager.GetStarShots() >= 0 && BoomerangType.GetInstance.currentType != BoomerangType.BoomType.EXPLODE)
                {
                    StarShotManager.starShotActive = false;

                    if (BoomerangType.GetInstance.currentType != BoomerangType.BoomType.SPLIT)
                    {
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").renderer.enabled = false;
                        BoomerangType.GetInstance.currentBoomerang.transform.FindChild("StarCollider").collider.enabled = false;
                    }
                    else
                    {
                        // Pieces that dropped off in flight are no longer children.
                        for (int i = 0; i < BoomerangType.GetInstance.currentBoomerang.transform.childCount; i++)
                        {
                            BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").renderer.enabled = false;
                            BoomerangType.GetInstance.currentBoomerang.transform.GetChild(i).transform.FindChild("StarCollider").collider.enabled = false;
                        }
                    }
                }
            }
        }

        // Opens the tutorial only if a TutorialCam exists in the scene. Setting tutorialsEnabled
        // also blocks the actions of the other HUD buttons.
        if (GUI.Button(new Rect(ScreenRes.ScreenWidth/1.07f - 70, ScreenRes.ScreenHeight/1.07f - 70, 130, 130), string.Empty, mainSkin.customStyles[1]) && !InGameTutorials.tutorialsEnabled && !NguiGameGUI.achievementEarned)
        {
            AudioManager.PlayEffect("boomerang_button");
            if (GameObject.Find("TutorialCam"))
            {
                InGameTutorials.tutorialsEnabled = true;
                GameObject.Find("TutorialCam").GetComponent<InGameTutorials>().enabled = true;
            }
        }

        // Switching is refused when no boomerangs are left, while coins are banking, or while a
        // boomerang is moving. The call goes to GUIBoomerang.changeBoom with the arguments false,
        // true.
        if (GUI.Button(new Rect(ScreenRes.ScreenWidth/5.82f - 35, ScreenRes.ScreenHeight/1.066f - 35, 90, 90), string.Empty, gStyles[0]) && !InGameTutorials.tutorialsEnabled && !NguiGameGUI.achievementEarned && BoomerangType.boomerangCount > 0 && !CoinBank.isBanking && !BoomerangControl.isMoving)
        {
            AudioManager.PlayEffect("boomerang_switch", false, AudioManager.GetSoundVolume() * 0.5f);
            GUIBoomerang.changeBoom(false, true);
        }

        // These two buttons are drawn only to show the styles of slots 1 and 2; their click
        // results are ignored.
        GUI.Button(new Rect(ScreenRes.ScreenWidth / 8.5f - 45, ScreenRes.ScreenHeight / 1.139f - 45, 90, 90), string.Empty, gStyles[1]);
        GUI.Button(new Rect(ScreenRes.ScreenWidth/16 - 45, ScreenRes.ScreenHeight/1.25f - 45, 90, 90), string.Empty, gStyles[2]);

        if (NguiGameGUI.achievementEarned)
        {
            // LaunchCircle is hidden while the window is up. The first branch of OnGUI turns it
            // back on once achievementEarned clears.
            GameObject.Find("LaunchCircle").renderer.enabled = false;

            GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth/2 - 550, ScreenRes.ScreenHeight/2.5f - 550, 1100, 1100), backWindow);
            GUI.Label(new Rect(ScreenRes.ScreenWidth/2 - 200, ScreenRes.ScreenHeight/2.8f - 75, 400, 150), LanguageManager.GetText("Achievements Earned"));

            List<AchievementType> curAchievements = AchievementTracker.GetLevelAchievements();

            // Each achievement takes a 600-wide page, and the content is Count × 600 − 100 wide.
            // With three achievements the content is 1700 wide, and the labels start at x 85, 685
            // and 1285.
            scrollPosition = GUI.BeginScrollView(new Rect(ScreenRes.ScreenWidth/2 - 300, ScreenRes.ScreenHeight/2.3f - 100, 500, 300), 
                                                 scrollPosition, new Rect(0,0, curAchievements.Count*600 - 100, 280), false, false);

            float mover = -10;
            for(int i = 0; i < curAchievements.Count; i++)
            {
				GUI.Label(new Rect(mover + 95, 60, 400, 150), AchievementTracker.GetAchievementName(curAchievements[i]), mainSkin.customStyles[8]);
                GUI.Label(new Rect(mover + 95, 50, 300, 150), AchievementTracker.GetAchievementDes(curAchievements[i]));

                mover += 600;
            }

            GUI.EndScrollView();

            GUI.DrawTexture(new Rect(ScreenRes.ScreenWidth/1.25f - 250, ScreenRes.ScreenHeight/2.4f - 225, 500, 450), kHappy);

            // The arrow buttons appear only with more than one achievement. The one at half width
            // steps newScrollPos forward by 600 up to 600 × (Count − 1), which is 1200 for three.
            // The one at a quarter width steps it back down to 0.
            if (curAchievements.Count > 1)
            {
                if (GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 75, ScreenRes.ScreenHeight / 1.95f - 75, 150, 150), string.Empty, mainSkin.customStyles[10]))
                {
                    AudioManager.PlayEffect("boomerang_button");
                    if (newScrollPos.x < 600 * (curAchievements.Count - 1))
                    {
                        newScrollPos.x += 600;
                    }
                }

                if (GUI.Button(new Rect(ScreenRes.ScreenWidth / 4 - 75, ScreenRes.ScreenHeight / 1.95f - 75, 150, 150), string.Empty, mainSkin.customStyles[9]))
                {
                    AudioManager.PlayEffect("boomerang_button");
                    if (newScrollPos.x > 0)
                    {
                        newScrollPos.x -= 600;
                    }
                }
            }

            // Continue clears the level's achievements. At 70% or more it fades to white and fires
            // winEvent, otherwise it fades to black and fires loseEvent. It then clears the flag
            // that keeps this window open.
            if (GUI.Button(new Rect(ScreenRes.ScreenWidth / 2 - 125, ScreenRes.ScreenHeight / 1.5f - 62.5f, 250, 125), "Continue", mainSkin.customStyles[7]))
            {
                AudioManager.PlayEffect("boomerang_button");
                AchievementTracker.ClearLevelAchievements();

                float percentage = GameReset.checkScore();
                if (percentage >= 70.0f)
                {
                    Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(1, 1, 1, 0/255.0f));
                    Camera.main.GetComponent<CameraFade>().StartFade(new Color(1, 1, 1, 255/255.0f), 1.0f);
					GameReset.winEvent();
                }
                else
                {
                    Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0, 0, 0, 0 / 255.0f));
                    Camera.main.GetComponent<CameraFade>().StartFade(new Color(0, 0, 0, 255 / 255.0f), 1.0f);
					GameReset.loseEvent();
                }

                NguiGameGUI.achievementEarned = false;

                // GameReset subscribes to this event and runs its levelWait coroutine, which leads
                // on to the LevelEnd scene.
                AchievementWindow.startLevelReset();
            }
        }
        GUI.color = defaultColor;
	}

    private IEnumerator ShowTick()
    {
        showTick = true;
        while (tickSize.x != 300)
        {
            yield return new WaitForEndOfFrame();
            tickSize += new Vector2(10, 10);
        }

        while (tickColor.a > 0)
        {
            yield return new WaitForEndOfFrame();
            tickColor.a -= 0.1f;
        }

        showTick = false;
        tickColor.a = 1;
        tickSize = new Vector2(0, 0);
    }

    /// <summary>
    /// With a factor of Time.deltaTime × 4, at 60 frames a second each step closes about 6.7% of
    /// the remaining distance. Like ScoreMove, it halts while Time.timeScale is 0.
    /// </summary>
    private IEnumerator menuMove()
    {
        while (true)
        {
            yield return new WaitForEndOfFrame();
            // The Lerp runs each frame, so the view eases toward newScrollPos and never quite lands
            // on it.
            scrollPosition = Vector2.Lerp(scrollPosition, newScrollPos, Time.deltaTime * 4);
        }
    }
}
