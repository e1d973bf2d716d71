/*
 * Publishes a frame delta taken from real time each Update, so it keeps advancing when the time
 * scale is zero.
 */
using UnityEngine;

public class CustomDeltaTime : MonoBehaviour 
{
	public static float timeAtCurrentFrame = 0;
	public static float deltaTime = 0;
	private static float timeAtLastFrame = 0;

	void Update() 
	{
		timeAtCurrentFrame = Time.realtimeSinceStartup;
		deltaTime = timeAtCurrentFrame - timeAtLastFrame;
		timeAtLastFrame = timeAtCurrentFrame;
	}
}
