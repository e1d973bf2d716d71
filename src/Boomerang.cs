/*
 * Base component with empty Start, DestroyListeners and Destroy methods.
 */
using UnityEngine;

public class Boomerang : MonoBehaviour
{
	void Start()
	{
	}

	void DestroyListeners()
	{
	}

	public void Destroy()
	{
	}
}
