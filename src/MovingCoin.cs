/*
 * A coin that moves in a loop through waypoint objects taken from its parent's children. Start
 * fixes its score at 200, registers it and adds that score to the maximum. OnEnable calls
 * Collectable.Start, fills the waypoints, places the coin on the first one and starts the
 * movement. When startCollect names this coin, movement stops, the score is set and the coin plays
 * its disappearing animation before being destroyed.
 */
using UnityEngine;
using System.Collections;

public class MovingCoin : Collectable {
	//PUBLIC VARIABLES
	public float cSpeed = 0.03f;
	public int coinScore = 1000;
	public int movePoints;
	
	//PRIVATE VARIABLES
	private Collectable.Collect cDel;
	private GameReset.Reset rDel;
	private GameObject[] movingPoints;
	private int currentPosition = 1;
	private Vector3 target;
	private bool moving;
	
	protected override void Start() {
		coinScore = 200;
		Collectable.coinObjects.Add(gameObject);
		GameObject particlePrefab = Resources.Load("ParticleCoin", typeof(GameObject)) as GameObject;
		GameObject particle = Instantiate(particlePrefab, transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
		particle.transform.parent = gameObject.transform;
		setMaxCoinScore(coinScore);
	}
	
	void OnEnable() {
		StopAllCoroutines();
		
		coinScore = 200;
		base.Start();
		
		movingPoints = new GameObject[movePoints];
		
		if(transform.parent.childCount > 0) {
			// Child 0 is skipped: with movePoints 3, children 1, 2 and 3 fill slots 0, 1 and 2, so
			// the parent needs more than movePoints children.
			for(int i = 1; i < movePoints +1; i ++) {
				movingPoints[i-1] = transform.parent.GetChild(i).gameObject;
			}
		}
		transform.position = movingPoints[0].transform.position;
		
		SetUpListeners();
		StartCoroutine(CoinAction());
	}
	
	void SetUpListeners() {
		cDel = (name) => StartCoroutine(DestroyAction(name));
		Collectable.startCollect += cDel;
		rDel = DestroyListeners;
		GameReset.startReset += rDel;
	}
	
	void DestroyListeners() {
		Collectable.startCollect -= cDel;
		GameReset.startReset -= rDel;
	}
	
	// The next enable subscribes again, so a disable (the pause menu hides the tokens) drops
	// these subscriptions.
	void OnDisable() {
		DestroyListeners();
	}
	
	void OnDestroy() {
		DestroyListeners();
	}
	
	IEnumerator CoinAction() {
		moving = true;
		transform.position = movingPoints[0].transform.position;
		target = movingPoints[1].transform.position;
		while(moving) {
			yield return new WaitForEndOfFrame();
			// cSpeed is in units per second, since it is scaled by Time.deltaTime.
			transform.position = Vector3.MoveTowards(transform.position, target , Time.deltaTime * cSpeed);
			
			if(transform.position == target) {
				// With movePoints 3 and currentPosition starting at 1, the targets run 1, 2, 0, 1
				// and so on; at least two waypoints are needed because point 1 is the first
				// target.
				if(currentPosition < movePoints - 1) {
					currentPosition ++;
				}
				else {
					currentPosition = 0;
				}
				target = movingPoints[currentPosition].transform.position;
			}
		}
	}
	
	IEnumerator DestroyAction(string name) {
		if(this.name == name) {
			moving = false;
			SetScoreToAdd(coinScore);
			StartCoroutine(StartParticle());
		} else {
            yield return null;
		}
	}
	
	IEnumerator StartParticle() {
		renderer.material.mainTexture = Resources.Load("Spritesheets/token_disappear", typeof(Texture2D)) as Texture2D;
        this.gameObject.GetComponent<TokenAnim>().startAnim();
		yield return new WaitForSeconds(1f);
		Destroy (this.gameObject);
		DestroyListeners ();
	}
}
