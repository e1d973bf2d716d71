/*
 * Decides when a level is over and closes it out. Each BoomerangSwitch.gameCheck runs GameCheck,
 * which ends the level when no boomerangs are left, the score is 100% or no coins remain. It then
 * grants achievements, saves the score, stops the music, and either raises the achievement window
 * or starts levelWait directly. levelWait fades the screen, fires the win or lose event, waits
 * half a second and loads the LevelEnd scene. The achievement window also reaches levelWait
 * through AchievementWindow.startLevelReset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameReset : MonoBehaviour
{
    BoomerangSwitch.GCheck gDel;
    AchievementWindow.LevelReset lDel;
    public delegate void Reset();
    public static Reset startReset = delegate { };
    public static Reset winEvent = delegate { };
    public static Reset loseEvent = delegate { };

    public delegate float ScoreCheck();
    /// <summary>
    /// With only this default the score is always 0, so the 100% test never holds and levelWait
    /// always takes the lose path.
    /// </summary>
    public static ScoreCheck checkScore = delegate { return 0; };

    public delegate void AchievementEarned();
    public static AchievementEarned showAchievement = delegate { };
    public static bool hasStarShot = false;

    void Start()
    {
        SetUpListeners();
    }

    private void SetUpListeners()
    {
        gDel = GameCheck;
        BoomerangSwitch.gameCheck += gDel;

        // The anonymous handler is kept in lDel so DestroyListeners can remove the same instance
        // from the static event.
        lDel += delegate
        {
            StartCoroutine(levelWait());
        };
        AchievementWindow.startLevelReset += lDel;
    }

    private void DestroyListeners()
    {
        BoomerangSwitch.gameCheck -= gDel;
        AchievementWindow.startLevelReset -= lDel;
    }

    private void OnDestroy()
    {
        DestroyListeners();
    }

    private void GameCheck()
    {
        float sPercent = checkScore();
        if (BoomerangType.boomerangCount <= 0 || sPercent == 100f || Collectable.coinObjects.Count == 0 ||
            (BoomerangType.boomerangCount == 0 && BoomerangType.GetInstance.currentType == BoomerangType.BoomType.EXPLODE))
        {
            // Each achievement persists under its enum number followed by "A". EIGHT needs zero
            // boomerangs left and at least 70%. NINE, below, needs exactly one left, which can
            // only happen when the level ended on a 100% score or with no coins left.
            if (BoomerangType.boomerangCount == 0 && !AchievementTracker.GetAchievementStatus(AchievementType.EIGHT) && sPercent >= 70.0f)
            {
                AchievementTracker.SetAchievementStatus(AchievementType.EIGHT, true);
                PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.EIGHT).ToString() + "A", true);
            }

            if (hasStarShot && !AchievementTracker.GetAchievementStatus(AchievementType.TEN))
            {
                // hasStarShot is cleared at the moment TEN is granted.
                hasStarShot = false;
                AchievementTracker.SetAchievementStatus(AchievementType.TEN, true);
                PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.TEN).ToString() + "A", true);
            }

            if (BoomerangType.boomerangCount == 1 && !AchievementTracker.GetAchievementStatus(AchievementType.NINE) && sPercent >= 70.0f)
            {
                AchievementTracker.SetAchievementStatus(AchievementType.NINE, true);
                PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.NINE).ToString() + "A", true);
            }

            // Unlike the others, FIVE has no status check, so it is set again on every qualifying
            // finish.
            if (Application.loadedLevel == 5 && BoomerangType.boomerangCount == 3)
            {
                AchievementTracker.SetAchievementStatus(AchievementType.FIVE, true);
                PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.FIVE).ToString() + "A", true);
            }

            // Scene index 21 grants ONE at 70%, TWO at a star score of 60 or more, and THREE at a
            // gold star score of exactly 60.
            if (Application.loadedLevel == 21)
            {
                if (!AchievementTracker.GetAchievementStatus(AchievementType.ONE) && sPercent >= 70f)
                {
                    AchievementTracker.SetAchievementStatus(AchievementType.ONE, true);
                    PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.ONE).ToString() + "A", true);
                }

                if (!AchievementTracker.GetAchievementStatus(AchievementType.TWO) && AchievementTracker.GetStarScore() >= 60)
                {
                    AchievementTracker.SetAchievementStatus(AchievementType.TWO, true);
                    PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.TWO).ToString() + "A", true);
                }

                if (!AchievementTracker.GetAchievementStatus(AchievementType.THREE) && AchievementTracker.GetGoldStarScore() == 60)
                {
                    AchievementTracker.SetAchievementStatus(AchievementType.THREE, true);
                    PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.THREE).ToString() + "A", true);
                }
            }

            FireManager.fireObjects.Clear();

            // The best score is replaced only when matched or beaten, while lPercentage always
            // takes the latest. With a best of 80 and a finish at 65, Percentage stays 80 and
            // lPercentage becomes 65.
            if (sPercent >= PreviewLabs.PlayerPrefs.GetFloat(Application.loadedLevelName + "Percentage"))
            {
                PreviewLabs.PlayerPrefs.SetFloat(Application.loadedLevelName + "Percentage", sPercent);
                PreviewLabs.PlayerPrefs.SetFloat(Application.loadedLevelName + "lPercentage", sPercent);
            }
            else
            {
                PreviewLabs.PlayerPrefs.SetFloat(Application.loadedLevelName + "lPercentage", sPercent);
            }
     
            LevelLoad.lastLevelLoaded = Application.loadedLevelName;
            List<AchievementType> curAchievements = AchievementTracker.GetLevelAchievements();

            if (curAchievements.Count > 0)
            {
                NguiGameGUI.achievementEarned = true;
                showAchievement();
            }

            // Scene indices 2–6, 7–11 and 12–16 each stop their own track; every other index stops
            // level_15.
            if (Application.loadedLevel >= 2 && Application.loadedLevel <= 6)
            {
                AudioManager.StopMusic("level_1", 0.005f);
            }
            else if (Application.loadedLevel >= 7 && Application.loadedLevel <= 11)
            {
                AudioManager.StopMusic("level_5", 0.005f);
            }
            else if (Application.loadedLevel >= 12 && Application.loadedLevel <= 16)
            {
                AudioManager.StopMusic("level_10", 0.005f);
            }
            else
            {
                AudioManager.StopMusic("level_15", 0.005f);
            }

            // When the achievement window opens, levelWait waits until that window's Continue
            // button fires AchievementWindow.startLevelReset.
            if (!NguiGameGUI.achievementEarned)
            {
                StartCoroutine(levelWait());
            }
        }
    }

    private IEnumerator levelWait()
    {
        // The score is read again here because levelWait is also reached later from the
        // achievement window.
        float percentage = checkScore();
        if (percentage >= 70.0f)
        {
            Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(1f, 1f, 1f, 0f));
            Camera.main.GetComponent<CameraFade>().StartFade(new Color(1f, 1f, 1f, 1f), 1.0f);
            winEvent();
        }
        else
        {
            Camera.main.GetComponent<CameraFade>().SetScreenOverlayColor(new Color(0f, 0f, 0f, 0f));
            Camera.main.GetComponent<CameraFade>().StartFade(new Color(0f, 0f, 0f, 1f), 1.0f);
            loseEvent();
        }

        yield return new WaitForSeconds(0.5f);
        startReset();
        LevelLoad.lastLevelInt = Application.loadedLevel;
        Application.LoadLevel("LevelEnd");
        // Collectable.coinObjects is static and survives the scene change, so it is emptied here.
        // Left full, the next level's "no coins left" test would count this level's entries.
        Collectable.coinObjects.Clear();
    }

   /// <summary>
   /// Saved values are written out on Flush, so the scores and achievements set above are flushed
   /// whenever the app is paused or quits.
   /// </summary>
   void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            PreviewLabs.PlayerPrefs.Flush();
        }
    }

    void OnApplicationQuit()
    {
        PreviewLabs.PlayerPrefs.Flush();
    }
}
