/*
 * Works as a pressure switch. It counts the character hit boxes overlapping the trigger, turns
 * every target platform on at the first entry and off when the last one leaves, and plays a sound
 * and sets the aura's "activated" flag each time.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlatformActivator : MonoBehaviour {
	
	public List<ActivatedPlatform2D> targets;
	public Animator auraAnim;

	public AudioClip activateSound;
	public AudioClip deactivateSound;

	private int inTriggerCount = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter2D(Collider2D other){
		if (other.gameObject.name.Contains ("CharacterHitBox")) {
			// For example, two hit boxes enter: the count goes 0 to 1, which activates, then to 2.
			// One leaves: 1, and nothing happens. The other leaves: 0, which deactivates.
			if (inTriggerCount < 1) {
				activateTargets ();
			}
			inTriggerCount++;
		}
	}
	
	void OnTriggerExit2D(Collider2D other) {
		if (other.gameObject.name.Contains ("CharacterHitBox")) {
			inTriggerCount--;
			if (inTriggerCount == 0) {
				deactivateTargets ();
			}
		}
	}

	void activateTargets() {
		foreach (ActivatedPlatform2D target in targets) {
			target.setPlatformActivated (true);
		}
		AudioManager.Instance.playSound (activateSound, auraAnim.transform.position, 10);
		auraAnim.SetBool ("activated", true);
	}

	void deactivateTargets() {
		foreach (ActivatedPlatform2D target in targets) {
			target.setPlatformActivated (false);
		}
		AudioManager.Instance.playSound (deactivateSound, auraAnim.transform.position, 1);
		auraAnim.SetBool ("activated", false);
	}
}
