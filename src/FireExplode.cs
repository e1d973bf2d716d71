/*
 * Plays a sprite-sheet explosion on the object whose name matches the one sent through
 * TreeState.startExplode, then switches to a looping fire clip. Start builds a SpriteAnim and the
 * frame list and subscribes. StartAnimation applies the sprite material and plays the clip. Update
 * advances the SpriteAnim every frame. When a non-looping play ends, Update either restores the
 * old material, resizes the collider and restarts with a looping sheet, or starts randomPlay for
 * random replays. OnDestroy unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles the fire explosion animation
/// </summary>
public class FireExplode : MonoBehaviour {

	//////////////////////////////////////////////////////////////
	//// SPRITE ANIMATION STUFF////
	//////////////////////////////////////////////////////////////

	/// <summary>
	///Callback for when the animation finishes.
	/// </summary>
	/// <param name="">Nothing</param>
	public delegate void AnimFinished(string name);
	/// <summary>
	/// Starting from an empty delegate means it can be invoked without a null check.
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

	/// <summary>
	/// Gates Update's end-of-play handling to once per play: it is cleared after handling and set
	/// again when a play starts.
	/// </summary>
	private bool replayed = true;

	/// <summary>
	/// Sets up the Animation. Assigns all of the neccessary variables.
	/// </summary>
	/// <param name="">Nothing</param>
	private void Start() {

		//Assignments and initial setup.
		spriteAnim = new SpriteAnim(this.gameObject, col, row);
		// Frames form the list 0 to maxFrames - 1, so each entry is a sheet cell index; maxFrames
		// 4 gives {0, 1, 2, 3}.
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

		// The lambda is kept in cDel so that DestroyListeners removes the same delegate instance;
		// a new lambda would not match and would stay subscribed.
		cDel += (string name) => {
			StartAnimation (name);
		};
		TreeState.startExplode += cDel;

	}

	/// <summary>
	/// Destroys the delegates for the class.
	/// </summary>
	/// <param name="">Nothing</param>
	private void DestroyListeners() {

		TreeState.startExplode -= cDel;

	}

	/// <summary>
	/// Called when the object is destroyed.
	/// </summary>
	/// <param name="">Nothing</param>
	private void OnDestroy() {

		DestroyListeners ();

	}

	private TreeState.FireEx cDel;

	public Material spriteTexture;
	public Material oldMaterial;

	private void StartAnimation(string name) {

		// Every FireExplode listens to the same static event, so only the object with the
		// broadcast name reacts.
		if (this.name == name) {

			replayed = true;
			
			renderer.material = spriteTexture;
			
			spriteAnim.addAnimation(shimmerName, frames, speed, loopable);
			// setFrame shows startFrame and clears SpriteAnim's current clip name, so the play
			// call below is not refused as already current.
			spriteAnim.setFrame(startFrame);

			transform.localScale = new Vector3(.5f, .5f, .5f);
			
			// The play stops after showing endFrame, or at the end of the frame list if endFrame
			// lies beyond it.
			spriteAnim.play(shimmerName, startFrame, false, endFrame);
			
		}
		
	}

	private static int animCount = 0;

	/// <summary>
	/// SpriteAnim takes columns first, so nCol goes before nRow. The whole SpriteAnim is replaced,
	/// which drops the previous clip's state.
	/// </summary>
	private void RestartAnim(int nRow, int nCol, float nSpeed, bool nLoopable, int nEndFrame) {
		
		spriteAnim = new SpriteAnim(this.gameObject, nCol, nRow);
		frames = new int[nEndFrame];
		for (int i = 0; i < nEndFrame; i++) {
			frames[i] = i;
		}
		
		spriteAnim.addAnimation("FireAnim", frames, nSpeed, nLoopable);
		spriteAnim.setFrame(0);
		spriteAnim.play("FireAnim", 0, false, nEndFrame);
		
	}

	private void Update () {
		
		spriteAnim.update();

		if (spriteAnim.animIsDone && !loopable && replayed) {

			if (!randomPlaying) {

				renderer.material = oldMaterial;
				
				transform.localScale = new Vector3(.4f, .4f, .4f);

				transform.GetComponent<BoxCollider>().center = new Vector3(0, 0, 0);
				transform.GetComponent<BoxCollider>().size = new Vector3(2, 3f, 1f);

				// animCount is static and shared by every FireExplode. It goes from 0 to 1 and
				// back to 0 in the same call, so every finish reaches RestartAnim.
				animCount += 1;

				if (animCount == 1) {
					// Gives an 8-column, 4-row sheet with 28 frames at 0.03 s each. Because it
					// loops, animIsDone never turns true again.
					RestartAnim(4, 8, 0.03f, true, 28);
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
	
	/// <summary>
	/// randomPlay rolls each frame while the clip is done. Random.Range on ints excludes randomEnd:
	/// with randomEnd 100 and randomChance 1, the rolls 0 and 1 replay, a 2% chance per frame. Once
	/// play runs, animIsDone is false and the loop ends.
	/// </summary>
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
