using UnityEngine;

public class GameMode : MonoBehaviour {

	public static GameMode Instance;

	public enum Mode {normal, hardcore}

	public Mode currentMode;

	void Start () {
		DontDestroyOnLoad(gameObject);
		Instance = this;
		// Scene 0 only starts the game, so go on to the main menu
		Application.LoadLevel(1);
	}

	// Level 0 is the main menu, level N is scene N+1
	public void startLevel(int level, Mode mode) {
		currentMode = mode;
		if (level > 0) {
			PlayerPrefs.SetInt("lastWorldPlayed", (level - 1) / 20 + 1);
		}
		Application.LoadLevel(level + 1);
	}
}
