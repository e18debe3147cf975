using UnityEngine;
using InControl;

/// <summary>
/// Escape or the pad's Start pauses and resumes the level while canBePaused. The game clock stops
/// while paused and the title bar slides in.
/// </summary>
public class PauseManager : MonoBehaviour {

	public bool canBePaused = true;
	public Transform gameUI;

	private bool paused;

	void Start () {
		// A level restarted while paused begins with the clock running
		Time.timeScale = 1f;
	}

	void Update () {
		if (canBePaused && (Input.GetKeyDown(KeyCode.Escape) || InputManager.ActiveDevice.GetControl(InputControlType.Start).WasPressed)) {
			paused = !paused;
			Time.timeScale = paused ? 0f : 1f;
			FindObjectOfType<LevelTitleBar>().onPause(paused);
		}
	}

	// Takes the in-level controls off the screen at once, as the level ends
	public void moveGameUIOff(bool tween) {
		gameUI.localPosition = new Vector3(0f, -20f, 0f);
	}
}
