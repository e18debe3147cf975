using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Full-screen sprite that fades in (shown) and out (hidden) in 0.5 s, also while the game is paused.
/// </summary>
public class Overlay : MonoBehaviour {

	public void fadeIn() {
		fadeTo(1f);
	}

	public void fadeOut() {
		fadeTo(0f);
	}

	void fadeTo(float alpha) {
		tk2dSprite sprite = gameObject.GetComponent<tk2dSprite>();
		Color c = sprite.color;
		TweenParms tp = new TweenParms().Prop("color", new Color(c.r, c.g, c.b, alpha))
		                                .UpdateType(UpdateType.TimeScaleIndependentUpdate);
		HOTween.To(sprite, 0.5f, tp);
	}
}
