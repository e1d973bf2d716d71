using UnityEngine;

public class StarShotUpdate : MonoBehaviour
{
	UILabel text;

	void Start()
	{
		text = GetComponent<UILabel>();
	}

	/// <summary>
	/// Rewrites the label every frame with the current star shot count.
	/// </summary>
	void Update()
	{
		text.text = StarShotManager.GetStarShots().ToString ();
	}
}
