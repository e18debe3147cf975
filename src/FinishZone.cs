/*
 * Ends a level when both characters stand inside this trigger while the zone is activated. In
 * hardcore mode the zone starts inactive until activateZone is called. ScoreManager does this once
 * all three heart pieces are collected. The trigger callbacks keep one flag per character. Update
 * checks the flags and runs winLevel, which is guarded so it runs once: it hides the finish
 * arrows, plays effects, saves the score and tells the transition menu.
 */
using UnityEngine;
using System.Collections;

public class FinishZone : MonoBehaviour {

	// Particle Systems
	public ParticleSystem winEffect;
	public ParticleSystem starburst;

	public AudioClip winSound;
	
	public Color activeColor;
	public Color unactiveColor;

	private bool boyIsOn;
	private bool girlIsOn;
	
	private bool finished;

	private GameObject blackScreen;

	private bool activated;

	void Start() {
	
		blackScreen = GameObject.Find("BlackScreen");

		if (GameMode.Instance.currentMode == GameMode.Mode.hardcore) {
			deactivateZone();
		} else {
			activateZone();
		}
	
	}
	
	void Update() {
		// finished ensures winLevel runs only once per level.
		if (girlIsOn && boyIsOn && activated && !finished) {
			winLevel();
		}
	}
	
	public void activateZone() {
		activated = true;
		// The particle start color shows whether the zone is active; a ParticleSystem must be on
		// this object.
		this.gameObject.GetComponent<ParticleSystem>().startColor = activeColor;
	}
	
	public void deactivateZone() {
		activated = false;
		this.gameObject.GetComponent<ParticleSystem>().startColor = unactiveColor;
	}
	
	void OnTriggerEnter2D (Collider2D other) {
		// Characters are recognised by the name of the collider's parent, and colliders without a
		// parent are ignored.
		if (other.transform.parent != null) {
			if (other.transform.parent.name == "GirlCharacter") {
				girlIsOn = true;
			} else if (other.transform.parent.name == "BoyCharacter") {
				boyIsOn = true;
			}
		}
	}
	
	void OnTriggerExit2D (Collider2D other) {
		if (other.transform.parent != null) {
			if (other.transform.parent.name == "GirlCharacter") {	
				girlIsOn = false;
			} else if (other.transform.parent.name == "BoyCharacter") {
				boyIsOn = false;
			}
		}
	}
	
	private void winLevel() {
		finished = true;
		
		disableArrows();
		
		StartCoroutine(  waitAndFinish() );
	}
	
	private void disableArrows() {
		PointToFinish[] arrows = FindObjectsOfType(typeof(PointToFinish)) as PointToFinish[];
		foreach(PointToFinish arrow in arrows)
		{
			arrow.gameObject.SetActive(false);
		}
	}
	
	private IEnumerator waitAndFinish() {
		// Play the victory effects
		playVictoryEffects();
		
		// Scores are saved before the transition menu is told the level is done.
		ScoreManager.Instance.onLevelFinished();
		
		LevelTransition transitionMenu = FindObjectOfType(typeof(LevelTransition)) as LevelTransition;
		if (transitionMenu != null) {
			transitionMenu.onLevelCompleted();
		}
		
		yield return new WaitForSeconds(1.5f);
	}

	private void playVictoryEffects()
	{
		if (winEffect != null) {
			winEffect.Play();
		}
		if (starburst != null) {
				starburst.Play();
		}
		// Routed through AudioManager so the sound setting is respected.
		if (winSound != null) {
			AudioManager.Instance.playSound(winSound, transform.position);
		}
	}
}
