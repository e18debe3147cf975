/*
 * Handles a collectible heart piece. The first trigger contact with an object tagged CharHitBox
 * marks it collected and plays an optional sound and particle effect. It then reports pieceNumber,
 * 0 to 2, to the score manager and deactivates its GameObject.
 */
using UnityEngine;

public class HeartPickup : MonoBehaviour 
{
	public AudioClip collectedSound;
	public ParticleSystem pickupEffect;
	[Range(0,2)]
	public int pieceNumber;

	bool isCollected;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(!isCollected)
		{
			if(other.gameObject.tag == "CharHitBox")
			{
				isCollected = true;
				playSound();
				playEffect();
				updateScore();
				killObject();
			}
		}
	}

	void playSound()
	{
		if(collectedSound != null)
		{
			AudioManager.Instance.playSound(collectedSound, transform.position, 0.25f);
		}
	}

	void playEffect()
	{
		if(pickupEffect != null)
		{
			// The effect is unparented so that deactivating this object doesn't also deactivate
			// the effect.
			pickupEffect.transform.parent = null;
			pickupEffect.gameObject.SetActive(true);
			pickupEffect.Play();
		}
	}

	void updateScore()
	{
		ScoreManager.Instance.onHeartCollected(pieceNumber);
	}

	void killObject()
	{
		gameObject.SetActive(false);
	}
}
