using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles the rock explosion animation
/// </summary>
public class RockExplode : MonoBehaviour {

	//////////////////////////////////////////////////////////////
	//// SPRITE ANIMATION STUFF////
	//////////////////////////////////////////////////////////////

	/// <summary>
	///Callback for when the animation finishes.
	/// </summary>
	/// <param name="">Nothing</param>
	public delegate void AnimFinished(string name);
	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check.
	/// </summary>
	public static AnimFinished animFin = delegate(string a) { };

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

	private bool replayed = true;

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
		
		SetUpListeners ();

	}

	/// <summary>
	/// Sets up the Delegates for the class.
	/// </summary>
	/// <param name="">Nothing</param>
	private void SetUpListeners() {

		rDel = delegate(string name) {
			
			// StartAnimation is a coroutine and must run through StartCoroutine. Calling it
			// directly would only create the iterator.
			StartCoroutine (StartAnimation (name));

		};

		Collidable.hasHitRock += rDel;

	}

	/// <summary>
	/// Destroys the delegates for the class.
	/// </summary>
	/// <param name="">Nothing</param>
	private void DestroyListeners() {

		// Uses the same delegate instance that was added, so the removal matches.
		Collidable.hasHitRock -= rDel;

	}

	/// <summary>
	/// Called when the object is destroyed.
	/// </summary>
	/// <param name="">Nothing</param>
	private void OnDestroy() {

		DestroyListeners ();

	}

	private Collidable.RockHit rDel;

	public Material spriteTexture;
	public Material oldMaterial;

	private IEnumerator StartAnimation(string name) {

		// The name check happens only after 0.2 s. If the object is destroyed first, its
		// coroutines stop with it.
		yield return new WaitForSeconds(0.2f);

		if (this.name == name) {
			
			replayed = true;
			
			renderer.material = spriteTexture;
			
			// Re-registering replaces any earlier entry of the same name rather than throwing.
			spriteAnim.addAnimation(shimmerName, frames, speed, loopable);
			spriteAnim.setFrame(startFrame);
			
			transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
			
			spriteAnim.play(shimmerName, startFrame, false, endFrame);
			
		}
		
	}
	
	private static int animCount = 0;

	/// <summary>
	/// Columns come before rows in the SpriteAnim constructor. The frames are 0..nEndFrame-1.
	/// </summary>
	private void RestartAnim(int nRow, int nCol, float nSpeed, bool nLoopable, int nEndFrame) {
		
		spriteAnim = new SpriteAnim(this.gameObject, nCol, nRow);
		frames = new int[nEndFrame];
		for (int i = 0; i < nEndFrame; i++) {
			frames[i] = i;
		}
		
		spriteAnim.addAnimation("RockAnim", frames, nSpeed, nLoopable);
		spriteAnim.setFrame(0);
		spriteAnim.play("RockAnim", 0, false, nEndFrame);
		
	}

	private void Update () {
		
		spriteAnim.update();

		// replayed limits this to once per finished play.
		if (spriteAnim.animIsDone && !loopable && replayed) {

			if (!randomPlaying) {
				
				animCount += 1;
	
				if (animCount == 1) {

					// Destroy takes effect at the end of the frame, so the lines below still run.
					// OnDestroy then unsubscribes.
					Destroy(this.gameObject);
				
					animCount = 0;

				}

			} else {
				
				StartCoroutine(randomPlay());
				
			}

			replayed = false;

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
			
			// Random.Range with ints excludes randomEnd, so values run 0..randomEnd-1.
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
