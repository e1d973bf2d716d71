// Stand-in for the NGUI widget library: tweens the transform's localScale between from and to over duration seconds.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float duration = 1f;

	float factor;
	float direction = 1f;

	public void Reset()
	{
		factor = 0f;
	}

	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		enabled = true;
	}

	void Update()
	{
		factor = Mathf.Clamp01(factor + direction * Time.deltaTime / duration);
		transform.localScale = Vector3.Lerp(from, to, factor);
		if (factor == (direction > 0f ? 1f : 0f))
		{
			enabled = false;
		}
	}
}
