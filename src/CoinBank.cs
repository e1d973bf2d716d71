using UnityEngine;

// Inspector (on "GUI", with ScoreGUI): nothing to set.

/// <summary>
/// Banks the token values of a finished throw into the level score. BoomerangMove sets isBanking when
/// a flight ends; the next boomerang and the level check wait until it is cleared.
/// </summary>
public class CoinBank : MonoBehaviour
{
	public static bool isBanking = false;

	void Update()
	{
		if(isBanking)
		{
			foreach(int value in ScoreGUI.collectedValue)
			{
				ScoreGUI.levelScore += value;
			}

			ScoreGUI.collectedValue.Clear();

			// The gauge moves to the new percentage.
			Collectable.updateGUI();

			isBanking = false;
		}
	}
}
