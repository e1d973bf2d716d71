using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A simple Sprite Animater intedned to be individual from a class and work on it's own. Built for each object that needs one
/// 
/// Example:
/// 			
/// 			void Start() {
/// 
///				sprite = new SpriteAnim(this.gameObject, 4, 1);
///			
///				int[] mod = new int[] {0, 1, 2, 3};
///			
///				sprite.addAnimation("mod", mod, 0.18f, false);
///
///				sprite.setFrame(0);
///			}
/// 
/// 
///			void Update() {
///			
///				sprite.update();
///
///				if (sprite.animIsDone) {
///					sprite.setFrame(0);
///					sprite.play("mod", 0, false, 4);
///
///				}
///			}
/// </summary>
public class SpriteAnim {
	
	//////////////////////////////////////////////////////////////
	//// VARIABLES ////
	//////////////////////////////////////////////////////////////
	
	//The object that will be animated.
	private GameObject go;
	//The material on the object that will be animated
	private Material mat;
	
	//Current animation name and sprite sheet layout.
	public string currentAnim;
	/// <summary>
	/// Sheet layout. Cells are numbered row by row from the top left.
	/// </summary>
	private int colCount;
	private int rowCount;
	/// <summary>
	/// One cell as a fraction of the texture. For example, 4 columns and 2 rows give (0.25, 0.5).
	/// </summary>
	private Vector2 size;
	
	//The array of frames to run through.
	private int[] currentFrames;
	//Currently located on the "currentFrames" Array
	private int arrayIndex;
	
	//Variables that control the pacing.
	private float currentDelay;
	/// <summary>
	/// Seconds each cell stays on screen.
	/// </summary>
	private float currentDelayMax;
	private bool currentLoops;
	private bool playBackWards;
	
	//Bool that returns whether an animation is playing or not.
	public bool animIsDone = false;
	
	//Integer that holds the current frame number.
	public int frameNumber;
	
	/// <summary>
	/// A cell value, not an array index. A forward, non-looping play ends once this cell has been
	/// shown.
	/// </summary>
	private int finalFrame;
	/// <summary>
	/// Array index a forward loop restarts at. Only setFrame sets it.
	/// </summary>
	private int startFrame;
	
	//Covered below, but a delegate for when the Animation is finished.
	public delegate void AnimDoneDel(string animName);
	/// <summary>
	/// Raised once when a non-looping play ends.
	/// </summary>
	public event AnimDoneDel animDone;
	
	//////////////////////////////////////////////////////////////
	//// END VARIABLES ////
	//////////////////////////////////////////////////////////////
	
	//////////////////////////////////////////////////////////////
	//// COVERED METHODS ////
	//////////////////////////////////////////////////////////////

	//Holds an array of Arrays that are the different animations added.
	private Dictionary<string, int[]> animFrameDict = new Dictionary<string, int[]>();
	//Holds all of the different diplay times for the different animations added.
	private Dictionary<string, float> animDelayDict = new Dictionary<string, float>();
	//Holds all values that dictate whether an animation will loop.
	private Dictionary<string, bool> animLoopDict = new Dictionary<string, bool>();

	/// <summary>
	/// Constructor, the initial setup.
	/// </summary>
	/// <param name="animObject">The GameObject that will play its animation. Its renderer's material is animated.</param>
	/// <param name="columns">Columns of the sprite "tilemap".</param>
	/// <param name="rows">Rows of the sprite "tilemap"</param>
	public SpriteAnim(GameObject animObject, int columns, int rows) {
		
		//Setting all of the neccessary values.
		go = animObject;
		
		// Both counts must be non-zero, because the integer division by colCount in update and
		// setFrame throws on 0.
		colCount = columns;
		rowCount = rows;
		
		//Calculations for UVs 
		size = new Vector2(1f / colCount, 1f / rowCount);

		
	}
	
	/// <summary>
	/// Unused Function in this case.
	/// </summary>
	/// <returns>Integer of the current frame number.</returns>
	public int getFrame() {
		
		return frameNumber;
		
	}
	
	//Called from a monobehavior or an object with a monobehavior.
	public void update() {
		
		//Returning if no animation is playing.
		if (currentAnim == null || animIsDone)
			return;
		
		// Names containing "Star" advance on CustomDeltaTime.deltaTime, so renaming an animation
		// changes its clock. Leftover time is dropped when the delay resets, so at most one cell
		// advances per call.
		if (currentAnim.Contains("Star")) {
			
			//Iterating the current delay by CustomDeltaTime
			currentDelay += CustomDeltaTime.deltaTime;
			
		} else {
			
			//Iterating the current delay by Time.Delta
			currentDelay += Time.deltaTime;
			
		}
		
		//If the current delay has gone over reset then proceed with animation.
		if (currentDelay > currentDelayMax)
			currentDelay = 0f;
		else
			return;
		
		//Getting the frame number
		int frame = currentFrames[arrayIndex];
		
		frameNumber = frame;
		
		//Calculations for UVs 
		int colNum = frame % colCount;
		// Example: 8 columns, 4 rows, frame 11 gives column 3, row 1. The offset is (0.375, 1 -
		// 0.25 - 0.25 = 0.5), because UV y counts up from the bottom.
		int rowNum = frame / colCount;
		
		//Building UV Vectpr
		Vector2 offset = new Vector2(colNum * size.x, 1f - size.y - rowNum * size.y);
		
		//Setting the UV Vector Offset
		go.renderer.material.SetTextureOffset("_MainTex", offset);
		// Scale is set with the offset so one cell fills the mesh.
		go.renderer.material.SetTextureScale("_MainTex", size);


		if (!playBackWards) {

			//Itearing to next array in frames List if we don't have to play backwards.
			arrayIndex += 1;
			// The index has already moved on, so finalFrame is compared with the cell just drawn.
			// A loop restarts at startFrame, not 0.
			if (arrayIndex >= currentFrames.Length || frame == finalFrame) {
				
				//If we loop set frame to the start frame and start sprite again.
				if (currentLoops)
					arrayIndex = startFrame;
				else {
					
					//Animation is done and we won't loop, set the bool and call the delegate.
					animIsDone = true;
					
					// The event is null when nothing has subscribed.
					if (animDone != null)
						animDone(currentAnim);
					
				}
				
			}

		} else {

			// Going backward, finalFrame is not checked, and a loop restarts at the last index.
			Debug.Log ("Reached: " + arrayIndex);
			//Itearing to previous array in frames List as we play backwards.
			arrayIndex -= 1;
			if (arrayIndex < 0) {
				
				//If we loop set frame to the last one and start sprite again.
				if (currentLoops)
					arrayIndex = currentFrames.Length - 1;
				else {
					
					//Animation is done and we won't loop, set the bool and call the delegate.
					animIsDone = true;
					
					if (animDone != null)
						animDone(currentAnim);
					
				}
				
			}

		}
		
	}
	
	/// <summary>
	/// Adds an animation to the current sprite. 
	/// </summary>
	/// <param name="animName">The name of the animation, for the dictionary and for calling.</param>
	/// <param name="frames">Integer array containing frames. Needs to be build outside this class.</param>
	/// <param name="delay">The Animation delay time in seconds.</param>
	/// <param name="loops">Whether or not the animation will loop forever or just run once.</param>
	public void addAnimation(string animName, int[] frames, float delay, bool loops) {
		
		//Dictionary check, if the animation is not in the dicts yet we just add it.
		if (!animFrameDict.ContainsKey(animName)) {
			
			// The array is stored as given, so later changes by the caller change this animation.
			animFrameDict.Add(animName, frames);
			animDelayDict.Add(animName, delay);
			animLoopDict.Add(animName, loops);
			
		} else {
			
			//If we find the anim there already we need to remove it and then add the new one.
			animFrameDict.Remove(animName);
			// All three dictionaries keep the same keys.
			animDelayDict.Remove(animName);
			animLoopDict.Remove(animName);
			
			animFrameDict.Add(animName, frames);
			animDelayDict.Add(animName, delay);
			animLoopDict.Add(animName, loops);
			
		}
		
	}
	
	/// <summary>
	/// A different SpriteAnim Play function that allows one to force play an animation even if it's current.
	/// </summary>
	/// <param name="name">The name of the animation in the dictionary that will be playing.</param>
	/// <param name="forceRestart">Whether or not to force playing the animation.</param>
	/// <param name="frameNo">The frame the animation should start at.</param>
	/// <returns>Whether or not the animation was successful.</returns>
	public bool play(string name, bool forceRestart, int frameNo, bool back, int final) {
		
		//Some final checks.
		if (name == currentAnim && forceRestart == false)
			return false;
		
		// A non-forced play of the name that is already current returns false above and changes
		// nothing. setFrame clears currentAnim, which is why callers call it before replaying.
		finalFrame = final;
		
		//Setting the proper variables for Update() to use to run the current Anim.
		currentAnim = name;
		// The name must have been added first, or the dictionary lookup throws.
		currentFrames = animFrameDict[name];
		animIsDone = false;
		// frameNo is an array index. It equals the cell only when frames is 0..n-1.
		arrayIndex = frameNo;
		
		//Getting animation delay and making sure we start the stream.
		currentDelayMax = animDelayDict[name];
		// A value above any normal delay, so the first update draws at once.
		currentDelay = 1f;
		
		//Getting Loop values.
		currentLoops = animLoopDict[name];
		
		playBackWards = back;
		
		return true;
		
	}
	
	/// <summary>
	/// Sets the sprite frame manually. Turns the Update Function off.
	/// </summary>
	/// <param name="frameNum">The desired frame.</param>
	/// <returns></returns>
	public bool setFrame(int frameNum) {
		
		//Setting variables.
		currentAnim = null;
		// With currentAnim null, update does nothing until the next play.
		startFrame = frameNum;

		//Calculations for UVs 
		int colNum = frameNum % colCount;
		int rowNum = frameNum / colCount;
		
		Vector2 offset = new Vector2(colNum * size.x, 1f - size.y - rowNum * size.y);
		
		//Sets the new UVs
		go.renderer.material.SetTextureOffset("_MainTex", offset);
		go.renderer.material.SetTextureScale("_MainTex", size);
		
		return true;
		
	}
	
	/// <summary>
	/// Normal play function that does not force a restart of the current animation.
	/// </summary>
	/// <param name="name">The desired animation to play.</param>
	/// <param name="frame">The desired frame to start at.</param>
	/// <returns>The same as the other play.</returns>
	public bool play(string name, int frame, bool back, int final) {
		return play(name, false, frame, back, final);		
	}
	
	//////////////////////////////////////////////////////////////
	//// END COVERED METHODS ////
	//////////////////////////////////////////////////////////////
	
}
