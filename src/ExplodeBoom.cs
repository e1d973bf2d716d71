/*
 * Detonates an explode-type boomerang on the first click after splitReady, ignoring clicks in a
 * 100-pixel square near the bottom-right corner. The click enlarges the box collider and raises
 * hasExploded with this object's name, which BoomerangMove uses to stop the flight; readyMove
 * clears the click state.
 */
using UnityEngine;

public class ExplodeBoom : Boomerang
{
	public delegate void HasExploded(string name);
	public static HasExploded hasExploded = delegate{};

	BoomerangControl.ReadySplit rDel;
	BoomerangMove.RFire readyDel;
	bool sReady;
	int clickCount;

	Vector2 mousePos;
	Rect menuRect = new Rect(Screen.width / 1.15f - 50, Screen.height / 1.08f - 50, 100, 100);

	void Start()
	{
		SetUpListeners();
	}

	void SetUpListeners()
	{
		rDel += delegate
		{
			SetReady();
		};
		BoomerangControl.splitReady += rDel;

		readyDel += delegate
		{
			ResetClicks();
		};
		BoomerangMove.readyMove += readyDel;
	}

	void DestroyListeners()
	{
		BoomerangControl.splitReady -= rDel;
		BoomerangMove.readyMove -= readyDel;
	}

	void OnDestroy()
	{
		DestroyListeners();
	}

	void ResetClicks()
	{
		sReady = false;
		clickCount = 0;
	}

	void SetReady()
	{
		sReady = true;
	}

	void Update()
	{
		mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

		if(Input.GetMouseButtonDown(0) && sReady && !menuRect.Contains(mousePos))
		{
			
			// This checks the BoomerangControl on the parent; later clicks only raise clickCount,
			// so there is one explosion until readyMove resets the count.
			if(transform.parent.GetComponent<BoomerangControl>().enabled)
			{
				AudioManager.StopLoopableEffect("boomerang_flight_loop_main");

				clickCount++;
				
				if(clickCount == 1)
				{
					GetComponent<BoxCollider>().size = new Vector3(3,4,2);
					
					hasExploded(this.name);
				}
			}
		}
	}
}
