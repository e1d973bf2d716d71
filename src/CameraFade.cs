using UnityEngine;

/// <summary>
/// Draws a colour over the whole screen in OnGUI; CameraControl adds it to the main camera, and the
/// level end fades it in before the scene changes.
/// </summary>
public class CameraFade : MonoBehaviour
{
	private Texture2D overlayTexture;
	
	private Color overlayColor = new Color(0, 0, 0, 0);
	private Color startColor;
	private Color targetColor;
	
	private float fadeDuration;
	private float fadeTime;
	
	void Awake()
	{
		overlayTexture = new Texture2D(1, 1);
		overlayTexture.SetPixel(0, 0, Color.white);
		overlayTexture.Apply();
	}
	
	/// <summary>
	/// Sets the overlay at once and stops any fade.
	/// </summary>
	public void SetScreenOverlayColor(Color color)
	{
		overlayColor = color;
		fadeDuration = 0;
		fadeTime = 0;
	}
	
	/// <summary>
	/// Fades the overlay from its current colour to the given one over the given seconds.
	/// </summary>
	public void StartFade(Color color, float seconds)
	{
		startColor = overlayColor;
		targetColor = color;
		fadeDuration = seconds;
		fadeTime = 0;
	}
	
	void Update()
	{
		if(fadeTime < fadeDuration)
		{
			fadeTime += Time.deltaTime;
			overlayColor = Color.Lerp(startColor, targetColor, fadeTime / fadeDuration);
		}
	}
	
	void OnGUI()
	{
		if(overlayColor.a > 0)
		{
			GUI.matrix = Matrix4x4.identity;
			GUI.color = overlayColor;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlayTexture);
		}
	}
}
