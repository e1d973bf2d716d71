/*
 * A coin that fades its material out and back in on a loop and can be collected only while mostly
 * visible. Start registers it in Collectable.coinObjects, attaches a particle effect and adds its
 * score to the maximum. OnEnable subscribes to startCollect and startReset and restarts the fade
 * loop. When startCollect names this coin, it swaps to a disappearing sprite sheet and destroys
 * itself a second later.
 */
using UnityEngine;
using System.Collections;

public class FadingCoin : Collectable {
	//PUBLIC VARIABLES
	public float fadeSpeed = 1.0f;
	public int coinScore = 500;
	public float timeDelay;
	
	//PRIVATE VARIABLES
	private Collectable.Collect cDel;
	private GameReset.Reset rDel;
	private bool forward;
	
	protected override void Start() {
		Collectable.coinObjects.Add(gameObject);
		GameObject particlePrefab = Resources.Load("ParticleCoin", typeof(GameObject)) as GameObject;
		GameObject particle = Instantiate(particlePrefab, transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
		particle.transform.parent = gameObject.transform;
		setMaxCoinScore(coinScore);
	}
	
	void OnEnable() {
		StopAllCoroutines();
		SetUpListeners();
		forward = true;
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
		while(gameObject) {
			yield return new WaitForEndOfFrame();
			while(forward) {
				yield return new WaitForEndOfFrame();
				Color currentColor = renderer.material.color;
				// Alpha changes by half of fadeSpeed per second, so with fadeSpeed 1 a full fade
				// from 1 to 0 takes two seconds, and the last step can overshoot below 0.
				currentColor.a -= .5f * Time.deltaTime * fadeSpeed;
				renderer.material.color = currentColor;
				if(currentColor.a <= 0) {
					forward = false;
				}
				if(currentColor.a <= .1f) {
					// Below 0.1 alpha the collider is off, so a nearly invisible coin cannot be
					// picked up.
					collider.enabled = false;
				}
			}
			
			yield return new WaitForSeconds(timeDelay);

			while(!forward) {
				yield return new WaitForEndOfFrame();
				Color currentColor = renderer.material.color;
				currentColor.a += .5f * Time.deltaTime * fadeSpeed;
				renderer.material.color = currentColor;
				if(currentColor.a >= 1) {
					forward = true;
				}
				if(currentColor.a >= .1f) {
					collider.enabled = true;
				}
			}
		}
	}
	
	IEnumerator DestroyAction(string name) {		
		// This runs before the name check on every fading coin for any collection, so each one
		// sets its own scoreToAdd.
		SetScoreToAdd(coinScore);	
		if (this.name == name) {
			StartCoroutine (StartParticle ());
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
