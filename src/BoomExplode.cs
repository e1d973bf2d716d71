using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Inspector (on the explosive piece "BoomerangE", with ExplodeBoom): row, col, maxFrames, startFrame, endFrame, speed, shimmerName, spriteTexture (the blast sheet).

/// <summary>
/// Handles the blast animation of the explosive boomerang
/// </summary>
public class BoomExplode : MonoBehaviour
{
	//////////////////////////////////////////////////////////////
	//// SPRITE ANIMATION STUFF////
	//////////////////////////////////////////////////////////////

	/// <summary>
	///Callback for when the animation finishes.
	/// </summary>
	public delegate void AnimFinished(bool changeBoom, bool c);
	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check.
	/// </summary>
	public static AnimFinished animFin = delegate(bool a, bool b) { };

	public int row, col;
	public int maxFrames;
	public int startFrame, endFrame;
	public float speed;
	public string shimmerName;

	public Material spriteTexture;

	private SpriteAnim spriteAnim;
	private int[] frames;

	/// <summary>
	/// Set while the blast plays, so the hits its own blast makes do not restart it.
	/// </summary>
	private bool isPlaying;

	private Collidable.Collided cDel;
	private ExplodeBoom.HasExploded exDel;

	/// <summary>
	/// Sets up the Animation. Assigns all of the neccessary variables.
	/// </summary>
	private void Start()
	{
		//Assignments and initial setup.
		spriteAnim = new SpriteAnim(this.gameObject, col, row);
		frames = new int[maxFrames];
		for (int i = 0; i < maxFrames; i++)
		{
			frames[i] = i;
		}

		spriteAnim.addAnimation(shimmerName, frames, speed, false);

		SetUpListeners();
	}

	/// <summary>
	/// The blast plays when this boomerang is tapped in flight or hits an obstacle.
	/// </summary>
	private void SetUpListeners()
	{
		cDel = delegate(string name)
		{
			StartAnimation(name);
		};
		Collidable.hasCollided += cDel;

		exDel = delegate(string name)
		{
			StartAnimation(name);
		};
		ExplodeBoom.hasExploded += exDel;
	}

	private void DestroyListeners()
	{
		Collidable.hasCollided -= cDel;
		ExplodeBoom.hasExploded -= exDel;
	}

	private void OnDestroy()
	{
		DestroyListeners();
	}

	private void StartAnimation(string name)
	{
		if (this.name == name && !isPlaying)
		{
			isPlaying = true;

			renderer.material = spriteTexture;

			spriteAnim.setFrame(startFrame);
			spriteAnim.play(shimmerName, startFrame, false, endFrame);
		}
	}

	private void Update()
	{
		spriteAnim.update();

		// The blast's end hands the turn on.
		if (isPlaying && spriteAnim.animIsDone)
		{
			isPlaying = false;
			animFin(true, true);
		}
	}

	////////////////////////////////////////////////////////////
	//// END SPRITE ANIMATION STUFF ////
	////////////////////////////////////////////////////////////
}
