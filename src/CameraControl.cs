/*
 * Zooms this orthographic camera toward targets clamped to 8..maxZoom and reports pointer
 * positions near the bottom of the screen. CameraContinue eases the size toward amountToZoom,
 * which startCamRot sets through CameraZoom, while manualZoom is off; a pinch sets manualZoom and
 * stops it, and double taps run short DoubleTapZoom bursts. startBMove stops every coroutine here,
 * resetCam runs ResetCamera to zoom back to 8 and destroy the current boomerang, and startCamCon
 * restarts CameraContinue.
 */
using UnityEngine;
using System.Collections;

public class CameraControl : MonoBehaviour
{
	private float maxCameraZoom = 35.0f;

	float currentCameraZoom;


	public delegate void BoomPosition(Vector3 newPos);

	public static BoomPosition cBoomPosition = delegate{};

	private float amountToZoom;
	private float speed = 1.5f;
	/// <summary>
	/// Offset on the pinch change: the size grows only when the fingers close by 4 pixels or more
	/// in a frame, say touchDelta -4; any smaller change, even -3, shrinks it.
	/// </summary>
	private float varianceInDistances = 5.0f;
	private float minPinchSpeed = 1.0f;

	private BoomerangControl.CameraRot cDel;
	private BoomerangMove.CamReset rDel;
	private BoomerangControl.bMove mDel;
	private GameReset.Reset resetDel;
	private BoomerangControl.CameraCon ccDel;

	bool isResetting = false;
	
	public float maxZoom;

	public static bool manualZoom = false;

	Vector3 curDist;
	Vector3  prevDist;
	float touchDelta;
	float speedTouch0;
	float speedTouch1;

	Camera inputCamera;

	/// <summary>
	/// Static, so shared by every instance: set when ResetCamera finishes with newBoom false and
	/// cleared 0.2 s later by boolReset; while set, ResetCamera does not destroy currentBoomerang.
	/// </summary>
	static bool hasReset = false;


    private bool doubleTapReady = false;

	void Start()
	{
		if(!GetComponent<CameraFade>())
		{
			if(tag == "MainCamera")
			{
				gameObject.AddComponent<CameraFade>();
			}
		}
		hasReset = false;

		// World positions are taken from the BoomCam camera, not from this one.
		inputCamera = GameObject.Find("BoomCam").camera;
		SetUpListeners();
		
		amountToZoom = maxZoom;
		
		//set cameras zoom level
		StartCoroutine("CameraContinue");
	}

	void SetUpListeners()
	{
		resetDel = new GameReset.Reset(DestroyListeners);
		GameReset.startReset += resetDel;

		cDel += delegate(float percentage)
		{
			CameraZoom(percentage);
		};
		BoomerangControl.startCamRot += cDel;

		rDel += delegate(bool nBoom)
		{
			StopCoroutinesZoom(nBoom);
		};
		BoomerangMove.resetCam += rDel;

		ccDel += delegate()
		{
			StartCoroutinesZoom();
		};
		BoomerangControl.startCamCon += ccDel;

		mDel += delegate(bool notImportant)
		{
			StopCoroutines(notImportant);
		};
		BoomerangControl.startBMove += mDel;
	}

	void DestroyListeners()
	{
		BoomerangControl.startCamRot -= cDel;
		BoomerangMove.resetCam -= rDel;
		BoomerangControl.startBMove -= mDel;
		GameReset.startReset -= resetDel;
		BoomerangControl.startCamCon -= ccDel;
	}

	void OnDestroy()
	{
		DestroyListeners();
	}

	static bool newBoom;

	void StopCoroutinesZoom(bool nBoom)
	{
		StartCoroutine(ResetCamera(nBoom));
	}

	void StartCoroutinesZoom()
	{
		StopAllCoroutines();
		StartCoroutine("CameraContinue");
	}
	
	/// <summary>
	/// isResetting keeps a second call from starting another zoom loop; the loop stops at 8.05
	/// because Lerp toward 8 only approaches it, and amountToZoom follows so CameraContinue does
	/// not zoom back out later.
	/// </summary>
	IEnumerator ResetCamera(bool nBoom)
	{
		newBoom = nBoom;

		if(!hasReset && BoomerangType.GetInstance.currentBoomerang != null)
		{
			Destroy(BoomerangType.GetInstance.currentBoomerang);
		}

		if(!isResetting)
		{
			isResetting = true;
			
			while(camera.orthographicSize > 8.05f)
			{
				yield return new WaitForEndOfFrame();
				camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 8.0f, Time.deltaTime * 4);
				amountToZoom = camera.orthographicSize;
			}
			isResetting = false;
			
			if(!newBoom && !hasReset)
			{
				hasReset = true;
				StartCoroutine(boolReset());
				newBoom = true;
			}

			newBoom = true;
		}
	}

	IEnumerator boolReset()
	{
		yield return new WaitForSeconds(0.2f);
		hasReset = false;
	}

	void StopCoroutines(bool notImportant)
	{
		StopAllCoroutines();
		// Stopping ResetCamera midway would otherwise leave isResetting true and make later resets
		// skip the zoom.
		isResetting = false;
	}

	void CameraZoom(float percentage)
	{
		newBoom = false;
	
		float differenceInPercentage = 1.0f - percentage;
		// Percentage 0 gives 35 * 1 * 0.2 = 7, raised to 8; percentage -1 gives 14, which maxZoom
		// then caps if lower.
		amountToZoom = maxCameraZoom * (differenceInPercentage * 0.2f);
		
		if(amountToZoom > maxZoom)
		{
			amountToZoom = maxZoom;
		}
		else if(amountToZoom <= 8.0f)
		{
			amountToZoom = 8.0f;
		}
	}


	void PinchZoom()
	{
		if(Input.GetTouch(0).phase == TouchPhase.Moved)
		{
			if(Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				curDist = Input.GetTouch(0).position - Input.GetTouch(1).position; //current distance between finger touches
				prevDist = ((Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition)); //difference in previous locations using delta positions
				touchDelta = curDist.magnitude - prevDist.magnitude;
				// Speeds are pixels per second; both fingers must exceed minPinchSpeed for either
				// branch.
				speedTouch0 = Input.GetTouch(0).deltaPosition.magnitude/Input.GetTouch(0).deltaTime;
				speedTouch1 = Input.GetTouch(1).deltaPosition.magnitude/Input.GetTouch(1).deltaTime;
				
				if(touchDelta+varianceInDistances <= 1f && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed)
				{
					camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, Mathf.Clamp(camera.orthographicSize + speed, 8.0f, maxZoom), Time.deltaTime * 14f);
				}
				if(touchDelta+varianceInDistances > 1f && speedTouch0 > minPinchSpeed && speedTouch1 > minPinchSpeed)
				{
					camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, Mathf.Clamp(camera.orthographicSize - speed, 8.0f, maxZoom), Time.deltaTime * 14f);
				}
			}
		}
	}
	
	private IEnumerator DoubleTapZoom(float percentPerFrame)
	{
		float timeToZoom = 0.4f;

		while(timeToZoom > 0)
		{
			timeToZoom -= Time.deltaTime;
			
			// Each frame eases toward size plus percentPerFrame, clamped to 8..maxZoom, for 0.4 s
			// in all.
			camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, Mathf.Clamp(camera.orthographicSize + percentPerFrame, 8.0f, maxZoom), Time.deltaTime * 14f);
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	

    private IEnumerator StartDoubleTapTimer()
    {
        doubleTapReady = true;
        yield return new WaitForSeconds(0.25f);
        doubleTapReady = false;
    }

    private void CheckDoubleTap()
    {
		if(BoomerangControl.isMoving)
		{
			return;
		}

        if(Input.GetMouseButtonDown(0) && doubleTapReady)
        {
            doubleTapReady = false;

			float maxZoomInAdjust = maxZoom - 8.0f;
			float currentZoomAdjust = camera.orthographicSize - 8.0f;


			StopCoroutine("DoubleTapZoom");
			StopCoroutine("CameraContinue");

			Debug.Log("amount : " + currentZoomAdjust + " : " + (maxZoomInAdjust / 2.0f));

			// Above the midpoint of 8..maxZoom it zooms in: with maxZoom 20 the midpoint offset is
			// 6, so size 15 (offset 7) zooms in and size 13 zooms out.
			if(currentZoomAdjust > maxZoomInAdjust / 2.0f)
			{
				Debug.Log("Zoom In");
				StopCoroutine("DoubleTapZoom");
				StartCoroutine("DoubleTapZoom", -5.0f);
			}
			else
			{
				Debug.Log("Zoom Out");
				StopCoroutine("DoubleTapZoom");
				StartCoroutine("DoubleTapZoom", 5.0f);
			}
        }
        else if (Input.GetMouseButtonDown(0))
        {
            StartCoroutine(StartDoubleTapTimer());
        }
    }

	void Update()
	{
		if(InGameTutorials.tutorialsEnabled)
		{
			return;
		}
  
        CheckDoubleTap();
		
		if(Input.touchCount > 0 && Input.touchCount == 2)
		{
			manualZoom = true;
			PinchZoom();
			// Here CameraContinue is restarted by StartCoroutinesZoom when startCamCon fires.
			StopCoroutine("CameraContinue");
		}
	}
	
	IEnumerator CameraContinue()
	{
		while(true)
		{
			yield return null;
			if(!manualZoom)
			{
				camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, amountToZoom, Time.deltaTime * 4);

				// Only a pointer in the bottom sixth of the screen, measured from the bottom edge,
				// is reported through cBoomPosition.
				if(Input.mousePosition.y <= Screen.height / 6f)
				{
					Vector3 newPos = inputCamera.ScreenToWorldPoint(Input.mousePosition);
						
					cBoomPosition(newPos);
				}
			}
		}
	}
	
}
