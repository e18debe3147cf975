using UnityEngine;
using Holoville.HOTween;

public class Flower : MonoBehaviour {
	
	private float rotation;
	private float animTime;
	
	// Use this for initialization
	void Start () {
		// A random tilt of ±20 degrees and a period of 2 to 5 s keep the flowers swaying out of
		// step.
		rotation = Random.Range(-20f,20f);
		animTime = Random.Range(2f,5f);
		TweenParms tParms = new TweenParms();		
		tParms.Prop("localRotation",Quaternion.Euler(0f, 0f, rotation));
		// Loops(-1, Yoyo) swings back and forth forever.
		tParms.Loops(-1,LoopType.Yoyo);
		tParms.Ease(EaseType.EaseInOutQuad);
		HOTween.To( transform, animTime, tParms );
	}
	
	// Update is called once per frame
	void Update () {
	}
}
