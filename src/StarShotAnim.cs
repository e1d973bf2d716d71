/*
 * Spins a star object and shimmers it. Start builds the SpriteAnim, applies the material and shows
 * the first frame. It then starts the rotation coroutine and a shimmer delayed by 2 seconds.
 * Update starts randomPlay when a play has ended and goingBack is clear. starRotate clears
 * goingBack every 25 frames, and randomPlay replays the shimmer with a 2-in-1000 chance per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles the spinning star shimmer
/// </summary>
public class StarShotAnim : MonoBehaviour {

	//////////////////////////////////////////////////////////////
	//// SPRITE ANIMATION STUFF////
	//////////////////////////////////////////////////////////////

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

	private bool replayed;

	private GameObject me;

	/// <summary>
	/// Sets up the Animation. Assigns all of the neccessary variables.
	/// </summary>
	/// <param name="">Nothing</param>
	private void Start() {

		me = this.gameObject;

		//Assignments and initial setup.
		spriteAnim = new SpriteAnim(this.gameObject, col, row);
		frames = new int[maxFrames];
		for (int i = 0; i < maxFrames; i++) {
			frames[i] = i;
		}

		renderer.material = spriteTexture;

		if (me.name != "StarColliderTwo") {
			
			spriteAnim.addAnimation(shimmerName, frames, speed, loopable);
			spriteAnim.setFrame(startFrame);
			
		} else {
			
			spriteAnim.addAnimation(shimmerName, frames, speed, loopable);
			// The object named StarColliderTwo first shows its last frame; shimmerWait later
			// resets it to startFrame before playing.
			spriteAnim.setFrame(endFrame - 1);
			
		}

		StartCoroutine(starRotate());
		// The first shimmer; Update then replays it at random.
		StartCoroutine(shimmerWait());

	}
	
	private int cycleCount = 0;

	private IEnumerator starRotate() {

		int cycleCount = 0;

		while(true) {

			yield return null;

			cycleCount += 1;

			// Turns the object 2 degrees about Z every frame, so a full turn takes 180 frames.
			me.transform.rotation *= Quaternion.Euler(new Vector3(0, 0, 2));

			// Clearing goingBack every 25 frames reopens Update's check. replayed still limits
			// randomPlay to one run per finished play.
			if (cycleCount % 25 == 0) {

				goingBack = false;

				cycleCount = 0;

			}

			if (me.transform.rotation.z == 360)
				me.transform.rotation = Quaternion.Euler(new Vector3(me.transform.rotation.x, me.transform.rotation.x, 0));


		}

	}

	private Collidable.Collided cDel;
	private ExplodeBoom.HasExploded exDel;
	private bool isPlaying;

	public Material spriteTexture;

	private static int animCount = 0;

	private bool goingBack;

	private void Update () {
		
		spriteAnim.update();

		if (spriteAnim.animIsDone && !goingBack) {

			// Set before the replayed check, so Update tests at most once per 25-frame window.
			goingBack = true;

			if (replayed) {

				StartCoroutine(randomPlay());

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
			
			yield return new WaitForEndOfFrame();
			
			int random = Random.Range(0, 1000);
			
			// Only 0 and 1 out of 0 to 999 pass, a 2-in-1000 chance per frame.
			if (random <= 1) {
				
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
