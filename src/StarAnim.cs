/*
 * Plays a star shimmer once at start and then replays it at random moments. Start builds the
 * SpriteAnim with frames 0 to maxFrames - 1, applies the sprite material and plays from
 * startFrame. Update advances the clip, and when a non-looping play ends it starts randomPlay,
 * which rolls each frame until a replay begins.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles the star shimmer
/// </summary>
public class StarAnim : MonoBehaviour {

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

		renderer.material = spriteTexture;

		spriteAnim.addAnimation(shimmerName, frames, speed, loopable);
		// setFrame clears the current clip name, so the play below is not refused as already
		// playing.
		spriteAnim.setFrame(startFrame);

		replayed = true;
		
		spriteAnim.animIsDone = false;
		
		// If shimmerName contains "Star", SpriteAnim advances this clip by CustomDeltaTime instead
		// of Time.deltaTime.
		spriteAnim.play(shimmerName, startFrame, false, endFrame);

	}

	private Collidable.Collided cDel;
	private ExplodeBoom.HasExploded exDel;
	private bool isPlaying;

	public Material spriteTexture;

	private static int animCount = 0;

	private void Update () {
		
		spriteAnim.update();
		
		if (spriteAnim.animIsDone && !loopable && replayed) {

			StartCoroutine(randomPlay());

			// Limits Update to one randomPlay per finished play; randomPlay sets replayed again
			// when it restarts the clip.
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
			
			yield return new WaitForEndOfFrame();
			
			// Random.Range on ints excludes 1000, so only 0 and 1 pass. That is a 2-in-1000 chance
			// per frame, about one replay every 500 frames on average.
			int random = Random.Range(0, 1000);
			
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
