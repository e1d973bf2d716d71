/*
 * Runs the drag-to-throw gesture for the current boomerang; Update calls select, aim and throw in
 * that order every frame. Selection raycasts the trigger layer, shrinks the boomerang model and
 * records the start pointer. Aiming moves and turns this object, and broadcasts the curve shape
 * and camera rotation through static delegates. On release the boomerang is launched, or the
 * camera is reset, or control passes to the next boomerang. selectedTransform is the shared state:
 * non-null means a boomerang is held. Listeners are added on enable and removed on disable,
 * destroy or game reset.
 */
using UnityEngine;

/*
 * ***** USE OF THIS SCRIPT *****
 * 
 * This script located on the boomerangs controls much the gameplay. 
 * Originally, the gameplay only worked on desktop devices using a mousedevice.
 * As such a mousedevice version is included but the version being used now will be the one using touches or Input.GetTouch as opposed to Input.mousePosition.
 * Below you will find contained scripts, some for a mousedevice and some for a mobile touch device.
 * Don't worry Input.mousePosition can do single and double touches on a mobile device.
 */

public class BoomerangControl : MonoBehaviour 
{
	/// <summary>
	/// These values are what startCShape sends until an aim frame has a drag between 0 and 150
	/// pixels.
	/// </summary>
	private float currentHeight = 0.9f;
	private float currentWidth = 0.5f;
	private float maxWidth = 25.0f;
	
	private float pathRot = -90;
	
	private GameReset.Reset resetDel;
	private CameraControl.BoomPosition bPositionDel;
	/// <summary>
	/// Starts as a no-op. SetUpListeners replaces it with a wrapper around BoomerangPos and folds
	/// it into bPositionDel, which is what gets registered on CameraControl.
	/// </summary>
	private CameraControl.BoomPosition boomPosDel = delegate(Vector3 a){};
	
	public delegate void bMove(bool backwards);
	/// <summary>
	/// Each static delegate starts as an empty anonymous method, so invoking it with no subscribers
	/// does not throw a NullReferenceException.
	/// </summary>
	public static bMove startBMove = delegate(bool a){};
	
	public delegate void cMove(bool changeBoom, bool c);
	public static cMove moveCanceled = delegate(bool a, bool b){};
	
	public delegate void bRot();
	public static bRot startBRot = delegate(){};
	
	public delegate void CameraRot(float percentage);
	public static CameraRot startCamRot = delegate(float a){};
	
	public delegate void CameraCon();
	public static CameraCon startCamCon = delegate(){};
	
	public delegate void ReadySplit();
	public static ReadySplit splitReady = delegate(){};
	
	public delegate void cShape(float width, float height, float angle);
	public static cShape startCShape = delegate(float a, float b, float c){};
	
	GameObject curve;
	/// <summary>
	/// Aiming broadcasts only when this counter is even. The sequence runs 0 (fire, becomes 1),
	/// then 1 (skip, becomes 2), then 2 (fire, reset to 0, becomes 1), so the broadcast happens
	/// every other aim frame.
	/// </summary>
	int eventFire = 0;
	
	/// <summary>
	/// Set true on a throw; nothing in this class sets it back to false.
	/// </summary>
	public static bool isMoving;
	private Vector3 startMousePos;
	private Vector3 currentMousePos;
	private float boomPull;
	private Quaternion bRotation = new Quaternion();
	private Camera inputCamera;
	private Transform selectedTransform;
	private Vector3 oldScale;
	private Vector3 lastPosition;
	private float oldPercent;
	private Touch userTouch;
	private Transform moveTransform;
	
	void Start () 
	{
	}
	
	/// <summary>
	/// Each enable subscribes again. Removal happens on a disable, a game reset or destroy.
	/// </summary>
	void OnEnable() 
	{
		curve = GameObject.Find("CurveGroup");
		inputCamera = GameObject.Find("BoomCam").camera;
		SetUpListeners();
	}
		
	private void SetUpListeners()
	{
		resetDel = new GameReset.Reset(DestroyListeners);
		GameReset.startReset += resetDel;
		
		boomPosDel = delegate(Vector3 position){BoomerangPos(position);};
		bPositionDel += boomPosDel;
		CameraControl.cBoomPosition += bPositionDel;
	}
	
	/// <summary>
	/// This can run several times in a row, for example on reset, then disable, then destroy.
	/// Removing a delegate that is not in an invocation list leaves the list unchanged, so repeated
	/// calls have no further effect.
	/// </summary>
	private void DestroyListeners()
	{
		Debug.Log ("Destroyed Boomerang Control Listeners");
		GameReset.startReset -= resetDel;
		CameraControl.cBoomPosition -= bPositionDel;
		bPositionDel -= boomPosDel;
	}
	
	void OnDisable()
	{
		DestroyListeners();
	}
	
	void OnDestroy()
	{
		DestroyListeners();
	}
	
	/// <summary>
	/// Reads touches only. With zero touches or two or more, the state is Up, and a Canceled phase
	/// also maps to Up.
	/// </summary>
	private InputState GetInputState() 
	{
		InputState currentState = InputState.Up;
		if(Input.touchCount == 1) 
		{ 
			switch (Input.GetTouch(0).phase) 
			{
				case TouchPhase.Began: 
					currentState = InputState.OnDown;
					break; 
				case TouchPhase.Ended: 
					currentState = InputState.OnUp;
					break; 
				case TouchPhase.Moved: 
					currentState = InputState.Down;
					break; 
				case TouchPhase.Stationary: 
					currentState = InputState.Down;
					break; 
				default: 
					currentState = InputState.Up;
					break; 
			} 
		}
		return currentState; 
	} 
	
	/// <summary>
	/// Falls back to the mouse position whenever there is not exactly one touch.
	/// </summary>
	private Vector2 GetInputPosition() 
	{ 
		if(Input.touchCount == 1) 
		{ 
			return Input.GetTouch(0).position; 
		} 
		
		return Input.mousePosition; 
	} 
	
	
	/**************************/
	/****** USE MOUSEDEVICE ***/
	/**************************/
	
	private bool BoomerangSelect()
	{
		if(GetInputState() == InputState.OnDown || GetInputState() == InputState.Down)
		{
			// Once a press arrives while nothing is held and tutorials are off, this returns true
			// even if the raycast hits nothing.
			if(selectedTransform == null && !InGameTutorials.tutorialsEnabled)
			{
				selectedTransform = RaycastHelper.PerformRaycast(1 << LayerMask.NameToLayer("BoomerangTrigger"),inputCamera);
				
				if(selectedTransform != null)
				{
					moveTransform = transform;
					startCamCon();
					
					CameraControl.manualZoom = false;
			
					selectedTransform.collider.enabled = false;
										
					// For a split boomerang the model sits under child 2, then child 0. For every
					// other type it is child 0.
					if(BoomerangType.GetInstance.currentType != BoomerangType.BoomType.SPLIT)
						selectedTransform = BoomerangType.GetInstance.currentBoomerang.transform.GetChild(0);
					else
					{
						selectedTransform = BoomerangType.GetInstance.currentBoomerang.transform.GetChild(2).GetChild(0);
					}
					
					selectedTransform.collider.enabled = false;
					
					// Recorded before the 0.4 scale is set, so BoomerangNext restores the scale the
					// boomerang had.
					if(selectedTransform.parent.childCount > 0)
						oldScale = selectedTransform.localScale;
					
					selectedTransform.localScale = new Vector3 (0.4f,0.4f,0.4f);
					
					AudioManager.PlayEffect("boomerang_select");
					
					startMousePos = Input.mousePosition;
					pathRot = -90.0f;
				}
				
				return true;
			}
		}
		
		return false;
	}
	
	private void BoomerangAim()
	{   
		if(Input.GetMouseButton(0) && selectedTransform != null)
		{
			// Aiming works only while the pointer is in the bottom 1/4.5 of the screen; on a
			// 1080-pixel-high screen that means y is at most 240.
			if(Input.mousePosition.y <= Screen.height/4.5f)	
			{
				currentMousePos = Input.mousePosition;
	           	
				Vector3 newPosition = inputCamera.ScreenToWorldPoint(Input.mousePosition);
				Vector3 movePos = new Vector3(newPosition.x, moveTransform.position.y, newPosition.z);
				// Keeps the aim position within 4 units of the world origin on the horizontal
				// plane.
				moveTransform.position = Vector3.ClampMagnitude(movePos, 4.0f);
				
				// Vector3.Angle is unsigned (0 to 180), so the sign is flipped when the object is
				// right of centre. pathRot is this angle shifted by -90.
				float aRot = Vector3.Angle((new Vector3(0.0f, 0.0f, 2.5f) - moveTransform.position), Vector3.forward);
				if(moveTransform.position.x > 0.0f)
					aRot = -aRot;
				moveTransform.rotation = Quaternion.Euler(0.0f,aRot,0.0f);
				
				pathRot = aRot - 90;
				
				// m is the downward drag in pixels, and percentageB equals m/50. For example, m =
				// 25 gives percentageC = 0.5 and percentageB = 0.5.
				float m = startMousePos.y - currentMousePos.y;
				float percentageC = (50.0f - m) / 50.0f;
				
				float percentageB = 1.0f - percentageC;
				
				float f = 0;
				
				if(eventFire % 2 == 0)
				{
					if(percentageB >= 0)
					{		
						// For example, m = 10 gives percentage 0, so f = 1 and the width becomes
						// the full maxWidth of 25.
						float percentage = (10.0f - m) / 10.0f;			
						f = 1.0f - (percentage * (0.0724f * ((CameraControl)Camera.mainCamera.GetComponent(typeof(CameraControl))).maxZoom));
					}
					
					// Width and height are updated only for drags from 0 to 150 pixels
					// (percentageB up to 3); beyond that the previous values stay. After the clamp
					// below, the range check always passes, and percentageC itself is passed on
					// without clamping.
					if(percentageB <= 3 && percentageB >= 0)
					{
						currentHeight = 10.0f;
						currentWidth = (maxWidth * f);
					}
						
	
					if(percentageB < 0)
						percentageB = 0;
				
					else if (percentageB > 1)
						percentageB = 1;
					
	
					if(percentageB <= 1.0f && percentageB >= 0.0f)
						startCamRot (percentageC);
				
					// The width is scaled by 0.06 before sending, so a width of 25 is sent as 1.5.
					startCShape (currentWidth * 0.06f, currentHeight, pathRot);
					
					if(eventFire == 2)
						eventFire = 0;
					
				}		
				// The curve update fires on every aim frame, including frames where the shape
				// broadcast is skipped.
				Curve.startGUpdate ();
				eventFire ++;
				
			}
		}
	}
	
	private void BoomerangThrow()
	{
		// A release at or below the start height launches the boomerang only when x is above 20
		// and no more than 99% of the screen width (21 to 990 on a 1000-pixel-wide screen);
		// otherwise the camera is reset.
		if(GetInputState() == InputState.OnUp && selectedTransform != null)
		{
			if(Input.mousePosition.y <= startMousePos.y)
			{
				if(GetInputPosition().x <= Screen.width * 0.99f)
				{
					if(GetInputPosition().x > 20)
					{
						GUIBoomerang.updateBoomerang();
						AudioManager.PlayLoopableEffect("boomerang_flight_loop_main", true, AudioManager.GetSoundVolume() * 0.5f);
						
						BoomerangSwitch.hasChecked = false;
						selectedTransform.gameObject.layer = LayerMask.NameToLayer("BoomerangPlay");
						// When the parent has more than one child, the first two siblings after
						// the model are moved to the play layer as well.
						if(selectedTransform.parent.childCount > 1)
						{
							selectedTransform.parent.GetChild(1).gameObject.layer = LayerMask.NameToLayer("BoomerangPlay");
							selectedTransform.parent.GetChild(2).gameObject.layer = LayerMask.NameToLayer("BoomerangPlay");
						}
						
						if(BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT)
						{
							
							// A split boomerang has three children under the grandparent. Each one
							// goes to the play layer, and its first two children get the flight
							// scales.
							for(int i = 0; i < 3; i++)
							{
								Transform boom = selectedTransform.parent.parent.GetChild(i);
								boom.gameObject.layer = LayerMask.NameToLayer("BoomerangPlay");
								if(boom.childCount > 0)
								{
									boom.GetChild(0).gameObject.layer = LayerMask.NameToLayer("BoomerangPlay");
									boom.GetChild(0).localScale = new Vector3 (0.1f,0.1f,0.1f);
									boom.GetChild(1).localScale = new Vector3 (0.15f,0.15f,0.15f);
								}
							}
						}
						else
						{
							selectedTransform.localScale = new Vector3 (0.1f,0.1f,0.1f);
							
							if(selectedTransform.parent.childCount > 1)
							{
								selectedTransform.parent.GetChild(1).localScale = new Vector3 (0.2f,0.2f,0.2f);	
							}
						}
					
						selectedTransform.collider.enabled = true;
												
						splitReady();
						
						// selectedTransform is cleared before StartMove, so the later checks in
						// this call see nothing held.
						selectedTransform = null;
						
						StartMove();
						isMoving = true;
					}
					else
					{
						BoomerangReset();
					}
				}
				else
				{
					BoomerangReset();
				}
				return;
			}
		}	
		
		if(GetInputState() == InputState.OnUp && selectedTransform != null)
		{
			// A release above the start point cancels the throw and resets the camera.
			if(Input.mousePosition.y > startMousePos.y)
			{
				BoomerangReset();
				return;
			}
		}
		
		if(Input.GetMouseButton(0) && selectedTransform != null)
		{
			// Dragging while held above Screen.height/3.5 (about 308 pixels on a 1080-pixel
			// screen) restores the old scale and moves to the next boomerang.
			if(Input.mousePosition.y >= Screen.height/3.5f)
			{
				BoomerangNext();
				return;
			}
		}
		
		// Reached on a button release that none of the touch-state checks above handled, such as
		// when there is not exactly one touch.
		if(Input.GetMouseButtonUp(0) && selectedTransform != null)
		{
			BoomerangNext();
		}
	}
	
	private void BoomerangReset()
	{
		BoomerangMove.resetCam (true);
		GUIBoomerang.changeBoom (false, false);
	}
	
	private void BoomerangNext()
	{
		selectedTransform.localScale = oldScale;
		selectedTransform = null;
		GUIBoomerang.changeBoom (false,false);
	}
	
	void Update() 
	{
		BoomerangSelect();
		BoomerangAim();
		BoomerangThrow();
	}
	
	void StartMove()
	{
		// rotation.y here is the quaternion's y component, not an Euler angle; its sign decides
		// whether the movement starts backwards.
		StopAllCoroutines();
		
		if(curve.transform.rotation.y < 0)
			startBMove (true);
		else
			startBMove (false);
	}
	
	private void BoomerangPos(Vector3 cMovePos)
	{
		// Camera-driven repositioning applies only while a boomerang is held, and uses a 5.5-unit
		// clamp instead of the 4-unit clamp used in aiming.
		if(selectedTransform != null)
		{
			Vector3 movePos = new Vector3(cMovePos.x, transform.position.y, cMovePos.z);
			transform.position = Vector3.ClampMagnitude(movePos, 5.5f);
		}
	}
	
	private enum InputState 
	{ 
	  OnDown, 
	  Down, 
	  OnUp, 
	  Up 
	}
}
