/*
 * Plays a full-screen intro movie chosen by screen width, the 640-by-960 file below 768 pixels,
 * then loads TitleScreen.
 */
using UnityEngine;
using System.Collections;

public class PlayMovie : MonoBehaviour
{
	IEnumerator Start ()
	{		
		if(Screen.width < 768)
		{
			iPhoneUtils.PlayMovie("640_960.mp4", Color.black, iPhoneMovieControlMode.CancelOnTouch);
		}
		else
		{
			iPhoneUtils.PlayMovie("768_1024.mp4", Color.black, iPhoneMovieControlMode.CancelOnTouch);
		}
		
		yield return null;
		
		Application.LoadLevel("TitleScreen");
	}
}
