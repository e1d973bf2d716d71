/*
 * Slides the menu background and the cloud camera between three screen positions whenever
 * Menu.startTransition fires with a screen index. Start finds the shared scene objects and
 * subscribes to that event. RestartMovement starts the InitTransition coroutine unless one is
 * already running. The coroutine waits 0.4 s, then eases the texture offset of both background
 * objects and the camera position toward the targets for that screen. Finally it clears the shared
 * busy flag and raises startFadeIn.
 */
using System.Collections;

using UnityEngine;

public class MenuTransition : MonoBehaviour {
    Vector2 screenOneX = new Vector2(0.31f,0); //beginning
    Vector2 screenTwoX = new Vector2(0,0); //end
    Vector2 screenThreeX = new Vector2(0.63f,0);
    
    Vector3 screenOneCamX = new Vector3(-3.8f,0,-34); //beginning
    Vector3 screenTwoCamX = new Vector3(0,0,-34); //end
    Vector3 screenThreeCamX = new Vector3(3.8f,0,-34);

    Vector2 currentPos;
    MScreens cScreen;
    float startTime;

    Menu.sTransition sDel;

    /// <summary>
    /// Static, so the lookup is shared by all instances. Unity objects test as false once
    /// destroyed, so an instance in a freshly loaded scene finds them again. Rocks is only
    /// refreshed together with backImage.
    /// </summary>
    static GameObject backImage;
    static GameObject Rocks;

    enum MScreens {
        MAIN1 = 0, MAIN = 1, MAIN2 = 2
    }

    int oldCurrentScreen;
    Vector3 currentCamPos;
    Camera cloudCam;

    void Start() {
        cloudCam = GameObject.Find("CloudCamera").camera;
        if (!backImage) {
            backImage = GameObject.Find("BackImage");
            Rocks = GameObject.Find("Rocks");
        }

        // Asking for the middle screen first takes the 1 s idle path.
        oldCurrentScreen = (int)MScreens.MAIN;
        //start camera at middle
        currentCamPos = screenTwoCamX;
        cScreen = MScreens.MAIN;
        currentPos = screenOneX;
        SetUpListeners();
    }

    private void SetUpListeners() {
        // Kept in a field so that DestroyListeners removes the same delegate instance this adds.
        sDel += (int currentScreen) => {
            RestartMovement(currentScreen);  
        };

        Menu.startTransition += sDel;
    }

    private void DestroyListeners() {
        Menu.startTransition -= sDel;
    }

    void OnDestroy() {
        DestroyListeners();
    }

    public void RestartMovement(int currentScreen) {
        if (!transInProgress) {
            // Stopping by name affects only coroutines this behaviour started with the same
            // string, so at most one InitTransition runs here.
            StopCoroutine("InitTransition");
            startTimeTrans = CustomDeltaTime.timeAtCurrentFrame;
            StartCoroutine("InitTransition", currentScreen);
            transInProgress = true;
        }
	}

	float startTimeTrans;
	public delegate void sFadeIn();
	/// <summary>
	/// Starts as an empty delegate, so the call at the end of InitTransition works even with no
	/// subscribers.
	/// </summary>
	public static sFadeIn startFadeIn = delegate {};
	
	/// <summary>
	/// Static: a transition running in any instance blocks requests to every instance until it
	/// finishes.
	/// </summary>
	static bool transInProgress = false;

    public IEnumerator InitTransition (int currentScreen) {
        while (CustomDeltaTime.timeAtCurrentFrame < startTimeTrans + 0.4f) yield return null;

        if (currentScreen != oldCurrentScreen) {
            cScreen = (MScreens)currentScreen;

            Vector2 target = Vector2.zero;
            Vector3 camTarget = Vector2.zero;

            // Each index picks its own offset and camera target. For example, going from MAIN to
            // MAIN2 moves the offset from 0.31 to 0.63 at 0.6 per second, about 0.53 s. The camera
            // x moves from 0 to 3.8 at 6 per second, about 0.63 s.
            switch (cScreen) {
                case MScreens.MAIN:
                    target = screenOneX;
                    camTarget = screenTwoCamX;
                    break;
                case MScreens.MAIN1:
                    target = screenTwoX;
                    camTarget = screenOneCamX;
                    break;
                case MScreens.MAIN2:
                    target = screenThreeX;
                    camTarget = screenThreeCamX;
                    break;
            }

            // Loop ends when both the texture offset and the camera arrive; the camera moves ten
            // times faster per unit, but its distance (3.8) is about 12 times the offset distance
            // (0.31), so it arrives last.
            while (currentPos != target || currentCamPos != camTarget) {
                yield return new WaitForEndOfFrame();
                currentPos = Vector2.MoveTowards (currentPos, target, CustomDeltaTime.deltaTime * 0.6f);

                backImage.renderer.material.SetTextureOffset("_MainTex", currentPos);
                Rocks.renderer.material.SetTextureOffset("_MainTex", currentPos);

                currentCamPos = Vector3.MoveTowards(currentCamPos, camTarget, CustomDeltaTime.deltaTime * 6f);
                cloudCam.transform.position = currentCamPos;
            }
        } else {
            startTimeTrans = CustomDeltaTime.timeAtCurrentFrame;
            while (CustomDeltaTime.timeAtCurrentFrame < startTimeTrans + 1f) yield return null;
        }

        // The screen is recorded only after the move, so a repeated request for it takes the idle
        // branch. Clearing the flag here re-opens RestartMovement.
        oldCurrentScreen = currentScreen;
        transInProgress = false;
        startFadeIn();
    }
}
