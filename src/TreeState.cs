/*
 * Tracks whether a tree is on fire and reacts to Collidable.hasHitTree when it names this tree.
 * The first hit marks the tree on fire, disables its collider and raises startExplode. A later hit
 * while on fire, if the tree has a BoxCollider, makes that collider solid, resizes it to 10 by 10
 * by 1 and raises startExplode again.
 */
using UnityEngine;

public class TreeState : MonoBehaviour {
	public delegate void FireEx(string objectName);
	public static TreeState.FireEx startExplode = delegate(string a) {};
	
	public enum treeState {
		NORMAL,
		FIRE
	}
	
	public treeState currentState;
	
	private bool stateChanged;
	private Collidable.TreeHit tDel;
	private FireExplode.AnimFinished aDel;
		
	void Start() {
		currentState = treeState.NORMAL;
		SetUpListeners();
	}
	
	private void SetUpListeners() {
		// Using += on the null field yields just the lambda, which DestroyListeners can later
		// remove.
		tDel += (name) => ChangeState(name);
		Collidable.hasHitTree += tDel;
		
		aDel += (name) => DisableTree(name);
		FireExplode.animFin += aDel;
	}
	
	private void DestroyListeners() {
		Collidable.hasHitTree -= tDel;
		FireExplode.animFin -= aDel;
	}
	
	private void OnDestroy() {
		DestroyListeners();
	}
	
	private void ChangeState(string name) {
		if(this.name == name) {
			BoxCollider boxCollider = transform.GetComponent<BoxCollider>();
			if(currentState == treeState.FIRE) {
				if(boxCollider != null) {
					Debug.Log(currentState);
					boxCollider.isTrigger = false;
					boxCollider.size = new Vector3(10, 10, 1);
					startExplode(this.name);
				}
			}

			if(!stateChanged) {
				stateChanged = true;
				currentState = treeState.FIRE;
				boxCollider.collider.enabled = false;
				startExplode(this.name);
			}
		}
	}
	
	private void DisableTree(string name) {
		if(this.name == name) {
			
		}
	}
}
