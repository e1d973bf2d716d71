/*
 * Flies the thrown boomerang along curve points and returns the game to the ready state.
 * StartMove, run on startBMove, updates throw achievements, places the boomerang at the first
 * point and starts BoomMove, which follows the points forward with MoveTowards or backward with
 * Lerp while spinning the body or each split piece. Collision and explosion reports go to
 * StopCoroutines, and the end of the curve, finished animations and cancels go to BoomerangReset,
 * which fires readyMove.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BoomerangMove : MonoBehaviour
{

	private Vector3[] movePositions;
	/// <summary>
	/// Index of the point being approached: forward flight starts at 1, backward flight at
	/// CurveGuide.mMaxPoints-1.
	/// </summary>
	private int currentPosition;
	/// <summary>
	/// Seconds per segment on the backward path: fracJourney is elapsed/0.03, so 0.015 s in gives
	/// 0.5 and 0.03 s moves on to the next point.
	/// </summary>
	private float bSpeed = 0.03f;
	private float bRotation = 16;
	private float startTime;
	private float boomerangSpeed;

	private BoomerangControl.bMove bDel;
	private GameReset.Reset rDel;
	private Collidable.Collided cDel;
	private ObjectAnim.AnimFinished aDel;
	private BoomExplode.AnimFinished abDel;
	private ExplodeBoom.HasExploded exDel;
	private BoomerangControl.cMove cancelDel;

	public delegate void RFire();
	public static RFire readyMove = delegate{};

	public delegate void CamReset(bool nBoom);
	public static CamReset resetCam = delegate{};

	/// <summary>
	/// Names reported by collision or explosion events, kept until BoomerangReset; a split piece
	/// whose first child has a listed name is detached and stops spinning.
	/// </summary>
	List <string> boomerangNames = new List<string>();

	Transform[] children;

	public delegate void ShowTick();
	public static ShowTick showTick = delegate{};
	

	void Start()
	{
		SetUpListeners();
		boomerangSpeed = GameObject.Find("GameSettings").GetComponent<LevelSettings>().boomerangSpeed;
		
		if(BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT)
		{
			children = new Transform[3];
		

			for(int i = 0;i < 3; i++)
			{
				if(transform.childCount > 0)
				{
					Transform child = transform.GetChild(i);
					if(child!=null)
						children[i] = child;
				}
			}
		}
	}

	void SetUpListeners()
	{
	bDel = new BoomerangControl.bMove(StartMove);
		BoomerangControl.startBMove += bDel;

		rDel = new GameReset.Reset(DestroyListeners);
		GameReset.startReset += rDel;
		
		cDel += delegate(string name)
		{
			StopCoroutines(name);
		};
		Collidable.hasCollided += cDel;

		aDel += delegate(bool changeBoom, bool c)
		{
			BoomerangReset (changeBoom, c);
		};
		ObjectAnim.animFin += aDel;

		abDel += delegate(bool changeBoom, bool c)
		{
			BoomerangReset (changeBoom, c);
		};
		BoomExplode.animFin += abDel;

		exDel += delegate(string name)
		{
			StopCoroutines(name);
		};
		ExplodeBoom.hasExploded += exDel;

		cancelDel += delegate(bool changeBoom, bool c)
		{
			BoomerangReset (changeBoom, c);
		};
		BoomerangControl.moveCanceled += cancelDel;
	}
	
	void DestroyListeners()
	{
		BoomerangControl.startBMove -= bDel;
		GameReset.startReset -= rDel;
		Collidable.hasCollided -= cDel;
		ObjectAnim.animFin -= aDel;
		ExplodeBoom.hasExploded -= exDel;
		BoomExplode.animFin -= abDel;
		BoomerangControl.moveCanceled -= cancelDel;
	}

	void OnDestroy()
	{
		DestroyListeners();
	}
	
	public void StartMove(bool backWards)
	{
		BoomerangSwitch.boomChanged = false;

		if(StarShotManager.starShotActive && !AchievementTracker.GetAchievementStatus(AchievementType.TEN))
		{
			Debug.Log ("EARNED");
				AchievementTracker.SetAchievementStatus(AchievementType.TEN,true);
			PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.TEN).ToString()+"A", true);
		}

		if(AchievementTracker.boomerangsThrown < 100)
		{
			AchievementTracker.boomerangsThrown += 1;
			PreviewLabs.PlayerPrefs.SetInt("BoomerangsThrown",AchievementTracker.boomerangsThrown);
		}

		// The check runs on every throw, so FOUR is granted on the hundredth throw or any later
		// one while the capped counter stays at 100.
		if(AchievementTracker.boomerangsThrown == 100 && !AchievementTracker.GetAchievementStatus(AchievementType.FOUR))
		{
			AchievementTracker.SetAchievementStatus(AchievementType.FOUR, true);
			PreviewLabs.PlayerPrefs.SetBool(((int)AchievementType.FOUR).ToString()+"A", true);
		}

		movePositions = CurvePoints.GetAllCurvePoints();
		currentPosition = 1;
		transform.position = movePositions[0];

		startTime = Time.time;

		StartCoroutine(BoomMove(backWards));
	}

	public IEnumerator BoomMove(bool backwards)
	{
		if(backwards == false)
		{
			Vector3 target = movePositions[1];

			// The flight ends on reaching point mMaxPoints-2: with 5 points the targets are 1, 2,
			// 3, and arriving at 3 makes currentPosition 4, which ends the loop.
			while(currentPosition < CurveGuide.mMaxPoints-1)
			{
				yield return new WaitForEndOfFrame();
				
				if(currentPosition == CurveGuide.mMaxPoints)
				{
					resetCam(false);
				}
				
				if(BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT)
				{
					//loop through boomerangs;
					
					foreach(Transform t in children)
					{
						if(t!=null)
						{
							if(boomerangNames.Contains(t.GetChild(0).name))
							{
								if(BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT)
								{
									t.parent = null;
									Transform star = t.FindChild("StarCollider");
									star.GetComponent<StarShotAnim>().enabled = false;
									star.renderer.enabled = false;
									star.collider.enabled = false;

									Transform starTwo = t.FindChild("StarColliderTwo");
									starTwo.renderer.enabled = false;
									starTwo.GetComponent<StarShotAnim>().enabled = false;
								}
							}
							else
							{
								t.rotation *= Quaternion.Euler(new Vector3(0, bRotation, 0));
							}
						}
					}
					
					transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * boomerangSpeed);
				}
				else
				{
					transform.rotation *= Quaternion.Euler(new Vector3(0, bRotation, 0));
					
					transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * boomerangSpeed);
				}

				// Exact equality holds because MoveTowards returns the target itself once it is
				// within one step.
				if(transform.position == target)
				{
					startTime = Time.time;
					if(currentPosition < CurveGuide.mMaxPoints-1)
					{
						currentPosition++;
					}
					else 
					{
						currentPosition = 0;
					}
					
					target = movePositions[currentPosition];
				}
			}
		}
		else
		{
			currentPosition = CurveGuide.mMaxPoints-1;

			// Arriving at point 1 drops the index to 0 and ends the loop before point 0 is
			// approached.
			while(currentPosition > 0)
			{
				yield return new WaitForEndOfFrame();
				
				if(currentPosition == CurveGuide.mMaxPoints)
				{
					resetCam(false);
				}

				// startTime is set in StartMove and again at each segment, so the first segment
				// counts from the throw.
				float fracJourney = (Time.time - startTime) / bSpeed;

				if(BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT)
				{
					//loop through boomerangs;
					
					foreach(Transform t in children)
					{
						if(t!=null)
						{
							if(boomerangNames.Contains(t.GetChild(0).name))
							{
								if(BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT)
								{
									t.parent = null;
								}
							}
							else
							{
								t.rotation *= Quaternion.Euler(new Vector3(0, bRotation, 0));
							}
						}
					}
					
					// Once a frame, as in the forward flight, whatever the number of pieces left.
					transform.position = Vector3.Lerp (transform.position,movePositions[currentPosition],fracJourney);
				}
				else
				{
					transform.rotation *= Quaternion.Euler(new Vector3(0, bRotation, 0));
					// Lerp starts from the current position each frame, so motion eases; once
					// fracJourney reaches 1 the point is hit exactly.
					transform.position = Vector3.Lerp (transform.position,movePositions[currentPosition],fracJourney);
				}

				if(fracJourney >= 1.0f)
				{
					startTime = Time.time;

					if(currentPosition > 0)
					{
						currentPosition-=1;
					}
				}
			}

		}

		AudioManager.StopLoopableEffect("boomerang_flight_loop_main");

		CoinBank.isBanking = true;

		BoomerangReset(true,true);
		yield break;
	}

	/// <summary>
	/// Every report is recorded, but only the first one since the last reset stops the flight, and
	/// only for NORMAL or EXPLODE; a split boomerang keeps flying with its other pieces.
	/// </summary>
	void StopCoroutines(string name)
	{
		boomerangNames.Add(name);


		if(boomerangNames.Count == 1)
		{
		

			if(BoomerangType.GetInstance.currentType == BoomerangType.BoomType.NORMAL ||
			   BoomerangType.GetInstance.currentType == BoomerangType.BoomType.EXPLODE)
			   {
			   	StopAllCoroutines();
			   }
		}


	}

	/// <summary>
	/// Shared by the end of the flight and the animation and cancel events: it stops this
	/// component's coroutines, asks the camera to zoom back, reattaches split groups found by the
	/// names BoomerangGroup1 to 3, and clears the reported names before readyMove so listeners
	/// start a fresh throw.
	/// </summary>
	void BoomerangReset(bool changeBoom, bool c)
	{
		BoomerangControl.isMoving = false;

		StopAllCoroutines();
		
		resetCam(false);

		if(BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT)
		{
			for(int i = 0; i < 3;i++)
			{
				GameObject group = GameObject.Find("BoomerangGroup"+(i+1).ToString());

				if(group.transform.parent == null)
				{
					group.transform.parent = this.gameObject.transform;
				}
			}
		}
	
		boomerangNames.Clear();

		readyMove();
	}
}
