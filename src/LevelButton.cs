using UnityEngine;
using Holoville.HOTween;

public class LevelButton : MonoBehaviour {

	public tk2dUIItem btn;
	public int row;
	public int col;

	private int levelNumber;
	private float gridY;

	// Called right after the button is made, before LevelPicker links the buttons
	public void initialize(int levelNumber) {
		this.levelNumber = levelNumber;
		name = "LevelButton" + levelNumber;
		col = (levelNumber - 1) % 5;
		row = ((levelNumber - 1) % 20) / 5;
		int world = (levelNumber - 1) / 20 + 1;

		// Each chapter's grid sits 120 units right of the previous one, as the chapter titles do.
		// The buttons wait below the view until tweenIn.
		gridY = -row * 10f;
		transform.localPosition = new Vector3((world - 1) * 120 + (col - 2) * 12, gridY - 100, 0);

		btn = gameObject.GetComponent<tk2dUIItem>();
		btn.OnClick += btnClicked;
		btn.enabled = PlayerPrefs.GetInt("level" + levelNumber + "Unlocked", 0) == 1;
		if (btn.enabled) {
			// Buttons are made in order, so the last unlocked level of the chapter is saved last
			PlayerPrefs.SetInt("World" + world + "LastLevel", levelNumber);
		}
	}

	public void unlock() {
		PlayerPrefs.SetInt("level" + levelNumber + "Unlocked", 1);
		btn.enabled = true;
	}

	void btnClicked() {
		GameMode.Instance.startLevel(levelNumber, GameMode.Mode.normal);
	}

	public void tweenIn() {
		tweenTo(transform.localPosition.x, gridY);
	}

	public void tweenOut() {
		tweenTo(transform.localPosition.x, gridY - 100);
	}

	public void tweenLeft() {
		tweenTo(transform.localPosition.x - 120, transform.localPosition.y);
	}

	public void tweenRight() {
		tweenTo(transform.localPosition.x + 120, transform.localPosition.y);
	}

	void tweenTo(float x, float y) {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(x, y, 0));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(transform, .5f, parms);
	}
}
