/*
 * Reacts to another collider entering a trigger on an obstacle such as a tree or rock. The first
 * hit within a second clears ScoreGUI.collectedValue and raises hasCollided with the other
 * collider's name. For objects with a parent it also plays an explode or break sound; on a break
 * with coins held it raises showAlert and bursts the lost coins as particles. Trees hit by
 * "BoomerangE" raise hasHitTree, and parented rocks hit that way raise hasHitRock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Collidable : MonoBehaviour {
	//PUBLIC DELEGATES
	public delegate void Collided(string name); // does the rotation in BoomerangOutro class
	public static Collidable.Collided hasCollided = delegate(string name) {};
	public delegate void GameAlert();
	public static Collidable.GameAlert showAlert = delegate() {};
	
	public delegate void TreeHit(string name);
	public static Collidable.TreeHit hasHitTree = delegate(string name) {};
	
	public delegate void RockHit(string name);
	public static Collidable.RockHit hasHitRock = delegate(string name) {};
	
	private bool hasHit;

	void Start () {
	
	}
	
	private void OnTriggerEnter(Collider cObject) {	
		// hasHit ignores repeat triggers until resetHit clears it one second later, and the
		// collider named "StarCollider" never counts.
		if(!hasHit && cObject.name != "StarCollider") {
			hasHit = true;
			ScoreGUI.collectedValue.Clear();
			StartCoroutine(resetHit());
			hasCollided(cObject.name);
			if(transform.parent != null) {
				AudioManager.StopLoopableEffect("boomerang_flight_loop_main");
				
				if(cObject.name == "BoomerangE" || cObject.name.Contains("Tree")) {
					AudioManager.PlayEffect("explode");
					if(transform.parent.name.Contains("Rock")) {
						hasHitRock(transform.parent.name);
					}
					
					if(name.Contains("Cliff")) {
					}
				} else {
					// Play sound and particles
					AudioManager.PlayEffect("rang_break");
					
					// Each nonzero count in Collectable.collectedCoins emits that many particles
					// from its own prefab, two units above the other collider; for example, a
					// count of 3 at index 0 emits three particles from ParticleCoinLoss.
					if(Collectable.coinsCollected > 0) {
						showAlert();
						if(Collectable.collectedCoins[0] > 0) {
							GameObject emittedParticle = Instantiate(Resources.Load("ParticleCoinLoss"), cObject.transform.position + new Vector3(0, 2, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
							emittedParticle.particleSystem.Emit(Collectable.collectedCoins[0]);
						}
						if(Collectable.collectedCoins[1] > 0) {
							GameObject emittedParticle = Instantiate(Resources.Load("ParticleCoinLossFading"), cObject.transform.position + new Vector3(0, 2, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
							emittedParticle.particleSystem.Emit(Collectable.collectedCoins[1]);
						}
						if(Collectable.collectedCoins[2] > 0) {
							GameObject emittedParticle = Instantiate(Resources.Load("ParticleCoinLossMoving"), cObject.transform.position + new Vector3(0, 2, 0), Quaternion.Euler(0, 0, 0)) as GameObject;
							emittedParticle.particleSystem.Emit(Collectable.collectedCoins[2]);
						}
					}
				}
			}
			if(transform.name.Contains("Tree") && cObject.name == "BoomerangE") {
				// A tree with a parent has played it above.
				if(transform.parent == null)
					AudioManager.PlayEffect("explode");
				hasHitTree(name); // triggers boom explosion event 
			}
		}
	}
	
	IEnumerator resetHit() {
		yield return new WaitForSeconds(1f);
		hasHit = false;
	}
	
	private void TriggerEnter(string objectName) { // called from BoomerangMovement class
		hasCollided(objectName);
		// An instantiated prefab gets "(Clone)" added to its name, so this matches an instance
		// spawned from the BoomerangE prefab and then destroys the whole rock parent.
		if(transform.parent != null && objectName == "BoomerangE(Clone)" &&
			transform.parent.name.Contains("Rock")) {
			Destroy(gameObject.transform.parent.gameObject);
		} 
		
		if(transform.name.Contains("Tree") && BoomerangType.GetInstance.currentBoomerang.name == "BoomerangE") {
			hasHitTree(name); // triggers boom explosion event 
		}
	}
}
