/*
 * Animates a token from its sprite sheet and emits particles when a non-looping play ends. Start
 * names the clip after the GameObject, registers frames 0 to maxFrames - 1 and begins play after a
 * random 0 to 2 second delay, so tokens started together begin at different times. startAnim
 * rebuilds the SpriteAnim as a fast one-shot clip and plays it at once. Update advances the clip
 * and emits 10 particles from the first child's ParticleSystem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handles the token animation
/// </summary>
public class TokenAnim : MonoBehaviour {

	//////////////////////////////////////////////////////////////
	//// SPRITE ANIMATION STUFF////
	//////////////////////////////////////////////////////////////

	/// <summary>
	///Callback for when the animation finishes.
	/// </summary>
	/// <param name="">Nothing</param>
	public delegate void AnimFinished();
	public static AnimFinished animFin = delegate() { };
	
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
	/// Nothing in this class resets hasEmit, so the first emit happens once per component.
	/// </summary>
	bool hasEmit;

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
		// The inspector's shimmerName is replaced, and the clip's dictionary key becomes the
		// GameObject's name.
		shimmerName = this.gameObject.name;

		spriteAnim.addAnimation(shimmerName, frames, speed, loopable);
		spriteAnim.setFrame(startFrame);
		
		StartCoroutine(staggerPlay());
		
	}

	public void startAnim() {
		
		// SpriteAnim shows at most one sheet frame per update call. A 0.012 s delay is shorter
		// than a typical frame time, so the clip effectively advances one cell per Update.
		speed = 0.012f;
		// A non-looping clip sets animIsDone at its end, which Update's emit check needs.
		loopable = false;
		
		//Assignments and initial setup.
		spriteAnim = new SpriteAnim(this.gameObject, col, row);
		frames = new int[maxFrames];
		for (int i = 0; i < maxFrames; i++) {
			frames[i] = i;
		}
		
		shimmerName = this.gameObject.name;
		
		spriteAnim.addAnimation(shimmerName, frames, speed, false);
		spriteAnim.setFrame(startFrame);
		
		spriteAnim.play(shimmerName, startFrame, false, endFrame);
		
	}

	private IEnumerator staggerPlay() {

		float randomTime = Random.Range(0f, 2f);

		yield return new WaitForSeconds(randomTime);

		spriteAnim.play(shimmerName, startFrame, false, endFrame);

	}

	private static int animCount = 0;

	/// <summary>
	/// Called every frame.
	/// </summary>
	/// <param name="">Nothing</param>
	private void Update () {
		
		spriteAnim.update();
		
		if (spriteAnim.animIsDone && !loopable && !hasEmit) {
			
			this.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(10);

			hasEmit = true;
			
			// replayed starts false and only shimmerWait or randomPlay set it, so this block runs
			// only after one of them has restarted the clip.
			if (replayed) {
				
				if (!randomPlaying) {
					
					animCount += 1;
	
					// animCount is static and shared by all tokens. With a split boomerang whose
					// hSplit is set, it counts three finishes before resetting. Otherwise each
					// finish shows startFrame again and emits another 10 particles.
					if (BoomerangType.GetInstance.currentType == BoomerangType.BoomType.SPLIT && BoomerangType.GetInstance.currentBoomerang.GetComponent<SplitBoom>().hSplit) {
						
						if (animCount == 3) {
							
							animCount = 0;
							
						}
						
					} else if (animCount == 1) {
						
						animCount = 0;

						loopable = false;
						
						// setFrame clears the current clip, so SpriteAnim.update stops advancing
						// until play is called again.
						spriteAnim.setFrame(startFrame);
						
						Debug.Log("HerE");
						
						this.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>().Emit(10);

					}
					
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
			
			// Random.Range on ints excludes randomEnd: with randomEnd 50 and randomChance 0, only
			// a roll of 0 replays, a 1-in-50 chance per frame.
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
