using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles the hit animation of an object
/// </summary>
public class ObjectAnim : MonoBehaviour {

	//////////////////////////////////////////////////////////////
	//// SPRITE ANIMATION STUFF////
	//////////////////////////////////////////////////////////////

	/// <summary>
	///Callback for when the animation finishes.
	/// </summary>
	/// <param name="">Nothing</param>
	public delegate void AnimFinished(bool changeBoom, bool c);
	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check.
	/// </summary>
	public static AnimFinished animFin = delegate(bool a, bool b) { };

	public int row, col;
	public int maxFrames;
	public int startFrame, endFrame;
	public float speed;
	public bool loopable;
	public string shimmerName;
	public bool randomPlaying;
	public int randomEnd;
	public int randomChance;

	private SpriteAnim spriteAnim;
	private int[] frames;

	/// <summary>
	/// False by default, so a finish does nothing until StartAnimation sets it.
	/// </summary>
	private bool replayed;

	/// <summary>
	/// Sets up the Animation. Assigns all of the neccessary variables.
	/// </summary>
	/// <param name="">Nothing</param>
	private void Start() {

		//Assignments and initial setup.
		spriteAnim = new SpriteAnim(this.gameObject, col, row);
		frames = new int[maxFrames];
		for (int i = 0; i < maxFrames; i++) {
			frames[i] = i;
		}

		// Registered once here, so StartAnimation only plays it.
		spriteAnim.addAnimation(shimmerName, frames, speed, loopable);
		spriteAnim.setFrame(startFrame);

		// Every throw brings a new boomerang, so the shared count of finishes starts again here
		// and not at each hit, which would drop the finishes of the pieces that hit earlier.
		animCount = 0;

		SetUpListeners ();

	}

	/// <summary>
	/// Sets up the Delegates for the class.
	/// </summary>
	/// <param name="">Nothing</param>
	private void SetUpListeners() {

		cDel += (string name) => {
			StartAnimation (name);
		};
		Collidable.hasCollided += cDel;

	}

	/// <summary>
	/// Destroys the delegates for the class.
	/// </summary>
	/// <param name="">Nothing</param>
	private void DestroyListeners() {

		Collidable.hasCollided -= cDel;

	}

	/// <summary>
	/// Called when the object is destroyed.
	/// </summary>
	/// <param name="">Nothing</param>
	private void OnDestroy() {

		DestroyListeners ();

	}

	private Collidable.Collided cDel;
	private ExplodeBoom.HasExploded exDel;
	private bool isPlaying;

	public Material spriteTexture;
	public Material oldMaterial;

	private void StartAnimation(string name) {

		// For SPLIT, isPlaying blocks a second hit from restarting the animation. It is cleared
		// only when animFin fires.
		if (BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT) {

			Debug.Log ("AnimStarted");

			if (this.name == name && isPlaying == false) {
				
				replayed = true;

				isPlaying = true;

				renderer.material = spriteTexture;
				
				spriteAnim.play(shimmerName, startFrame, false, endFrame);
				
			}

		} else if (this.name == name && BoomerangType.GetInstance.currentType != BoomerangType.BoomType.EXPLODE) {
			
			replayed = true;
			animCount = 0;
			
			renderer.material = spriteTexture;
			
			spriteAnim.play(shimmerName, startFrame, false, endFrame);
			
		}
		
	}

	private static int animCount = 0;

	private void Update () {
		
		spriteAnim.update();

		if (spriteAnim.animIsDone && !loopable) {

			if (replayed) {

				if (!randomPlaying) {

					transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);

					animCount += 1;

					// animCount is static. With hSplit, animFin fires only after three finishes
					// counted across all ObjectAnim objects, for example three split pieces each
					// finishing once.
					if (BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT && BoomerangType.GetInstance.currentBoomerang.GetComponent<SplitBoom>().hSplit) {
						
						if (animCount == 3) {
							
							Debug.Log ("Here");
							
							isPlaying = false;
							// Listeners get (true, true) and the counter restarts.
							animFin(true, true);
							
							animCount = 0;
							
						}
						
					} else if (animCount == 1) {
						
						isPlaying = false;
						animFin(true, true);
						
						animCount = 0;
						
					}

				} else {
					
					// Replays with chance (randomChance+1)/randomEnd per frame until the animation
					// restarts.
					StartCoroutine(randomPlay());
					
				}

				replayed = false;

			}

		}
		
	}

	private IEnumerator shimmerWait() {
		
		yield return new WaitForSeconds(2f);
		
		spriteAnim.setFrame(startFrame);
		spriteAnim.play(shimmerName, startFrame, false, endFrame);
		
		replayed = true;
		
	}
	
	private IEnumerator randomPlay() {
		
		while (spriteAnim.animIsDone) {
			
			yield return null;
			
			int random = Random.Range(0, randomEnd);
			
			if (random <= randomChance) {
				
				spriteAnim.setFrame(startFrame);
				spriteAnim.play(shimmerName, startFrame, false, endFrame);
				
				replayed = true;
				
			}
			
		}
		
	}

	////////////////////////////////////////////////////////////
	//// END SPRITE ANIMATION STUFF ////
	////////////////////////////////////////////////////////////

}
