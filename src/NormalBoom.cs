using UnityEngine;

/// <summary>
/// Boomerang variant with no behaviour beyond its base class.
/// </summary>
public class NormalBoom : Boomerang {

	// Use this for initialization
	void Start () {
	
	}
}
