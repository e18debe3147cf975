/*
 * Melts frozen characters. When a collider tagged CharHitBox enters, every CharHitBox-tagged
 * object is unfrozen through its Freezable, the flame particles stop looping, and the trigger
 * deactivates itself, so it fires only once.
 */
using UnityEngine;

public class MeltTrigger : MonoBehaviour {

	public ParticleSystem flameEffect;

	void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.tag == "CharHitBox") {
			
			GameObject[] frozenObjects = GameObject.FindGameObjectsWithTag ("CharHitBox");

			foreach (GameObject frozenObj in frozenObjects) {
				Debug.Log ("unfreezing " + frozenObj.name);
				frozenObj.GetComponent<Freezable> ().unfreeze ();
			}

			if (flameEffect != null) {
				flameEffect.loop = false;

				ParticleSystem[] childParticles = flameEffect.transform.GetComponentsInChildren<ParticleSystem> ();

				foreach (ParticleSystem child in childParticles) {
					child.loop = false;
				}
			}
			gameObject.SetActive (false);
		}
	}

}
