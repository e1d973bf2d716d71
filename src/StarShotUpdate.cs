/*
 * Shows StarShotManager's star shot count in the UILabel, refreshed every frame.
 */
using UnityEngine;

public class StarShotUpdate : MonoBehaviour
{
	UILabel label;

	void Start()
	{
		label = GetComponent<UILabel>();
	}

	void Update()
	{
		label.text = StarShotManager.GetStarShots().ToString ();
	}
}
