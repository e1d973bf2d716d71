/*
 * Every frame, shows whether this object's collider is enabled as text on "BoomTriggerText".
 */
using UnityEngine;

public class BoomTriggerShow : MonoBehaviour 
{
	GameObject text;
	
	public BoomTriggerShow()
	{
		
	}
	
	void Start()
	{
		text = GameObject.Find("BoomTriggerText");
	}
	
	void Update()
	{
		text.guiText.text = collider.enabled.ToString();
	}	
}
