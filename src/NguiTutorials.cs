/*
 * Runs a four-page tutorial overlay built from this object's children. OnEnable caches the
 * children in order and hides them, then shows the overlay at once in scene indices 2, 3, 5 and 6.
 * enableTutorials turns on the panel parts if they are hidden and picks a sprite and localized
 * text from the loaded scene and the shared page counter. On the last page it swaps children 4 and
 * 5. MoveRight and MoveLeft step the counter within 1 to 4 and redraw through enableTutorials,
 * while ExitTutorials hides everything and resets the counter.
 */
using UnityEngine;

public class NguiTutorials : MonoBehaviour
{
	private Transform[] tutorialObjects;
	private GameObject thisObject;
	/// <summary>
	/// Static, so every instance shares one page counter; it is set back to 1 on each enable and
	/// each exit.
	/// </summary>
	private static int currentScreen = 1;
	private UISprite kangSprite;
	private UILabel tutorialLabel;
	
	
	void Start ()
	{
	}
	
	private void OnEnable()
	{
		thisObject = gameObject;
		currentScreen = 1;
		// At least six children are needed, since indices 0 to 5 are used below, and the child
		// order fixes what each part is.
		tutorialObjects = new Transform[thisObject.transform.childCount];
		
		for(int i = 0; i < thisObject.transform.childCount; i++)
		{
			tutorialObjects[i] = thisObject.transform.GetChild(i);
			tutorialObjects[i].gameObject.SetActiveRecursively(false);
		}
		
		// Looked up only on the first enable; later enables reuse the cached sprite on child 2 and
		// label on child 1.
		if(kangSprite == null)
		{
			kangSprite = tutorialObjects[2].gameObject.GetComponent<UISprite>();
		}
		
		if(tutorialLabel == null)
		{
			tutorialLabel = tutorialObjects[1].gameObject.GetComponent<UILabel>();
		}
		
		// The label font is replaced only when the language manager supplies one; otherwise the
		// prefab font stays.
		if(LanguageManager.GetUIFont() != null)
		{
			tutorialLabel.font = LanguageManager.GetUIFont();
		}
		
		if(Application.loadedLevel == 3 || Application.loadedLevel == 5 || Application.loadedLevel == 6 || Application.loadedLevel == 2)
		{
			enableTutorials();
		}
	}
	
	public void enableTutorials()
	{
		// While achievementEarned is set nothing is shown, and tutorialsEnabled keeps its previous
		// value.
		if(!NguiGameGUI.achievementEarned)
		{
			InGameTutorials.tutorialsEnabled = true;
			
			// A hidden child 0 means the panel is closed, so the parts are switched on only on the
			// first call and not on each page turn. Children 1 and 3 are activated
			// non-recursively, so their own children keep their state.
			if(!tutorialObjects[0].gameObject.active)
			{
				tutorialObjects[0].gameObject.SetActiveRecursively(true);
				tutorialObjects[2].gameObject.SetActiveRecursively(true);
				tutorialObjects[5].gameObject.SetActiveRecursively(true);
				tutorialObjects[1].gameObject.active = true;
				tutorialObjects[3].gameObject.active = true;
				
				if(currentScreen == 1)
				{
					// The first child of child 0 is dimmed to 0.3 alpha on page 1; MoveRight and
					// MoveLeft restore or dim it as the page changes.
					tutorialObjects[0].GetChild(0).GetComponent<UISlicedSprite>().alpha = 0.3f;
				}
			}
				
			// Each scene index has its own text key prefix: 2 uses Tut01, 5 Tut02, 6 Tut03 and 3
			// Tut04, with the page number as the suffix. Any other scene leaves the sprite and
			// text as they were.
			switch(Application.loadedLevel)
			{
				case 2:						
					switch(currentScreen)
					{
						case 1:
							kangSprite.spriteName = "Kang1";
							tutorialLabel.text = LanguageManager.GetText("Tut01_01");
							break;
						case 2:
							kangSprite.spriteName = "Kang4";
							tutorialLabel.text = LanguageManager.GetText("Tut01_02");
							break;
						case 3:
							kangSprite.spriteName = "Kang3";
							tutorialLabel.text = LanguageManager.GetText("Tut01_03");
							break;
						case 4:
							kangSprite.spriteName = "Kang4";
							tutorialLabel.text = LanguageManager.GetText("Tut01_04");
							break;						
					}
					break;
				case 5:
					switch(currentScreen)
					{
						case 1:
							kangSprite.spriteName = "Kang1";
							tutorialLabel.text = LanguageManager.GetText("Tut02_01");
							break;
						case 2:
							kangSprite.spriteName = "Kang3";
							tutorialLabel.text = LanguageManager.GetText("Tut02_02");
							break;
						case 3:
							kangSprite.spriteName = "Kang4";
							tutorialLabel.text = LanguageManager.GetText("Tut02_03");
							break;
						case 4:
							kangSprite.spriteName = "Kang3";
							tutorialLabel.text = LanguageManager.GetText("Tut02_04");
							break;						
					}
					break;
				case 6:
					switch(currentScreen)
					{
						case 1:
							kangSprite.spriteName = "Kang1";
							tutorialLabel.text = LanguageManager.GetText("Tut03_01");
							break;
						case 2:
							kangSprite.spriteName = "Kang3";
							tutorialLabel.text = LanguageManager.GetText("Tut03_02");
							break;
						case 3:
							kangSprite.spriteName = "Kang4";
							tutorialLabel.text = LanguageManager.GetText("Tut03_03");
							break;
						case 4:
							kangSprite.spriteName = "Kang3";
							tutorialLabel.text = LanguageManager.GetText("Tut03_04");
							break;						
					}
					break;
				case 3:
					switch(currentScreen)
					{
						case 1:
							kangSprite.spriteName = "Kang1";
							tutorialLabel.text = LanguageManager.GetText("Tut04_01");
							break;
						case 2:
							kangSprite.spriteName = "Kang3";
							tutorialLabel.text = LanguageManager.GetText("Tut04_02");
							break;
						case 3:
							kangSprite.spriteName = "Kang4";
							tutorialLabel.text = LanguageManager.GetText("Tut04_03");
							break;
						case 4:
							kangSprite.spriteName = "Kang3";
							tutorialLabel.text = LanguageManager.GetText("Tut04_04");
							break;							
					}	
					break;
			}
			
			// The sprite is sized to its pixel dimensions first and then halved, so repeated calls
			// give the same half size instead of shrinking it again each time.
			kangSprite.MakePixelPerfect();
			kangSprite.transform.localScale = new Vector3(kangSprite.transform.localScale.x * 0.5f, kangSprite.transform.localScale.y * 0.5f, kangSprite.transform.localScale.z * 0.5f);
			
			// On page 4 child 4 takes the place of child 5; any other page shows child 5.
			if(currentScreen == 4)
			{
				tutorialObjects[5].gameObject.SetActiveRecursively(false);
				tutorialObjects[4].gameObject.SetActiveRecursively(true);
			}
			else
			{
				tutorialObjects[5].gameObject.SetActiveRecursively(true);
				tutorialObjects[4].gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public void MoveRight()
	{
		// The counter stops at 4: on page 4 no sound plays and the page stays the same, but it is
		// still redrawn.
		if(currentScreen <= 3)
		{
			AudioManager.PlayEffect("boomerang_button");
			currentScreen++;
		}
		
		if(currentScreen > 1)
		{
			tutorialObjects[0].GetChild(0).GetComponent<UISlicedSprite>().alpha = 1f;
		}
		
		enableTutorials();
	}
	
	public void MoveLeft ()
	{
		// The counter stops at 1 the same way, with no sound on page 1.
		if(currentScreen >= 2)
		{
			AudioManager.PlayEffect("boomerang_button");
			currentScreen--;
		}
		
		if(currentScreen == 1)
		{
			tutorialObjects[0].GetChild(0).GetComponent<UISlicedSprite>().alpha = 0.3f;
		}

		enableTutorials();
	}
	
	public void ExitTutorials()
	{
		AudioManager.PlayEffect("boomerang_button");
		
		InGameTutorials.tutorialsEnabled = false;
		
		// Hiding child 0 here means the next enableTutorials call goes back through the show
		// branch.
		foreach(Transform currentObject in tutorialObjects)
		{
			currentObject.gameObject.SetActiveRecursively(false);
		}	
	
		currentScreen = 1;
	}
}
