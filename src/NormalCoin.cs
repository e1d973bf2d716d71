/*
 * A coin that calls Collectable.Start so the shared reset listeners are subscribed, then registers
 * itself, adds its score to the maximum and attaches a particle effect. It listens to
 * startCollect, and when its own name is announced it sets its score and plays the disappearing
 * animation before destroying itself. startReset only removes its listeners.
 */
using UnityEngine;
using System.Collections;

public class NormalCoin : Collectable {
	public int coinScore = 500;
	
	//PRIVATE VARIABLES
	private Collectable.Collect cDel;
	private GameReset.Reset rDel;
	
	
	protected override void Start() {
		base.Start();
		Collectable.coinObjects.Add(gameObject);
		SetUpListeners();
		setMaxCoinScore(coinScore);
		GameObject particlePrefab = Resources.Load("ParticleCoin", typeof(GameObject)) as GameObject;
		GameObject particle = Instantiate(particlePrefab, transform.position, Quaternion.Euler(-90, 0, 0)) as GameObject;
		particle.transform.parent = gameObject.transform;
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
	
	void OnDestroy() {
		DestroyListeners();
	}
	
	IEnumerator CoinAction() {	
		while(gameObject) {
			yield return new WaitForEndOfFrame();
			transform.Rotate (0, 70 * Time.deltaTime , 0);
		}
	}
	
	IEnumerator DestroyAction(string name) {			
		// Every coin receives each startCollect, so this name check picks out the one that was
		// collected.
		if(this.name == name) {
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
