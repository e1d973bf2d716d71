using UnityEngine;

/// <summary>
/// Counts the star shots the player owns; the count is saved in PreviewLabs.PlayerPrefs and starts
/// at none.
/// </summary>
public static class StarShotManager
{
	/// <summary>
	/// Set while the current boomerang is to be thrown as a star shot.
	/// </summary>
	public static bool starShotActive;
	
	public static int GetStarShots()
	{
		return PreviewLabs.PlayerPrefs.GetInt("StarShots");
	}
	
	/// <summary>
	/// Adds the amount (negative to use one up).
	/// </summary>
	public static void SetStarShots(int amount)
	{
		PreviewLabs.PlayerPrefs.SetInt("StarShots", GetStarShots() + amount);
	}
}
