/*
 * Splits a split-type boomerang on click once splitReady has fired, ignoring clicks in a 100-pixel
 * square near the bottom-right corner. The first click raises hasSplit and enables the first child
 * piece of groups 0 and 1, with their star colliders when a star shot is active; the second click
 * hides those pieces again by group name and waits for the next splitReady. readyMove from
 * BoomerangMove clears the click count.
 */
using UnityEngine;

public class SplitBoom : Boomerang
{
	public delegate void HasSplit();
	public static HasSplit hasSplit = delegate{};

	string[] BoomerangNames = new string[2]{"BoomerangGroup1","BoomerangGroup2"};

	BoomerangControl.ReadySplit rDel;
	BoomerangMove.RFire readyDel;
	bool sReady;
	int clickCount;

	public bool hSplit = false;

	Vector2 mousePos;
	Rect menuRect = new Rect(Screen.width / 1.15f - 50, Screen.height / 1.08f - 50, 100, 100);

	void Start()
	{
		SetUpListeners();
		
		// Star colliders of all three child groups start hidden; the object needs at least three
		// children, each holding a StarCollider.
		for(int i = 0;i<3;i++)
		{
			Transform star = transform.GetChild (i).FindChild("StarCollider");
			star.renderer.enabled = false;
			star.collider.enabled = false;
		}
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
			// Unlike ExplodeBoom, the BoomerangControl checked is on this object.
			if(transform.GetComponent<BoomerangControl>().enabled)
			{
				AudioManager.PlayEffect("boomerang_button");
				
				// hSplit stays true once set; nothing here clears it.
				hSplit = true;
				
				clickCount++;
				
				if(clickCount == 1)
				{
					hasSplit();

					for(int i = 0; i<2;i++)
					{
						// The first child of each group is the piece made visible; group 2 is left
						// as it is.
						Transform toSplit = transform.GetChild(i).GetChild(0);

						toSplit.renderer.enabled = true;
						toSplit.collider.enabled = true;
						toSplit.GetComponent<ObjectAnim>().enabled = true;

						if(StarShotManager.starShotActive)
						{
							Transform star = transform.GetChild(i).FindChild("StarCollider");
							star.GetComponent<StarShotAnim>().enabled = true;
							star.renderer.enabled = true;
							star.collider.enabled = true;

							Transform starTwo = transform.GetChild(i).FindChild("StarColliderTwo");
							starTwo.renderer.enabled = true;
							starTwo.GetComponent<StarShotAnim>().enabled = true; 
						}
					}
				}
				else if(clickCount ==2)
				{
					// Groups are found by name but star colliders by child index, so
					// BoomerangGroup1 and 2 must be children 0 and 1.
					for(int i = 0; i < 2; i++)
					{
						Transform bGroup = transform.FindChild(BoomerangNames[i]);

						if(bGroup!=null)
						{
							Transform toDisable = bGroup.GetChild(0);
						
							if(toDisable!= null)
							{
								toDisable.renderer.enabled = false;
								toDisable.collider.enabled = false;
								toDisable.GetComponent<ObjectAnim>().enabled = false;

								if(StarShotManager.starShotActive)
								{
									Transform star = transform.GetChild(i).FindChild("StarCollider");
									star.GetComponent<StarShotAnim>().enabled = false;
									star.renderer.enabled = false;
									star.collider.enabled = false;

									Transform starTwo = transform.GetChild(i).FindChild("StarColliderTwo");
									starTwo.renderer.enabled = false;
									starTwo.GetComponent<StarShotAnim>().enabled = false; 
								}
							}
						}
					}
					clickCount = 0;
					sReady = false;
				}
			}
		}
	}

	
}
