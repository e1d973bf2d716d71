/*
 * Each instance adds its GameObject to the static fireObjects list when it starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireManager : MonoBehaviour {
	public static List<GameObject> fireObjects = new List<GameObject>();
	
	void Start() {
		fireObjects.Add(gameObject);
	}
}
