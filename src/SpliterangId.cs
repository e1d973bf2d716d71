/*
 * Component with empty Start and Update; it attaches no behavior.
 */
using UnityEngine;

public class SpliterangId : MonoBehaviour
{

	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
