/*
 * Tracks the three heart pieces of the current level and records results when the level ends.
 * onHeartCollected marks a piece and animates its icon. Once all three are set, it fuses the heart
 * and activates the finish zone. onLevelFinished branches on game mode. Normal mode saves
 * completion, the next unlock, the best heart pattern, achievements and analytics. Hardcore mode
 * saves progress within each chapter and restarts play when a chapter's last level is cleared.
 */
using UnityEngine;
using Holoville.HOTween;

public class ScoreManager : MonoBehaviour {

	public static ScoreManager Instance;

	public GameObject heartGrey;
	public GameObject hp1;
	public GameObject hp2;
	public GameObject hp3;
	public tk2dSprite heartGlow;
	public tk2dSprite heartColor;

	/// <summary>
	/// Indices 0–2 match hp1–hp3; a pieceNum outside that range throws an index error.
	/// </summary>
	private bool[] heartStatus = new bool[3];
	
	void Start() {
		Instance = this;
	}
	
	public void onHeartCollected(int pieceNum) {
		// Collecting the same piece again repeats the tween and, when all three are set, the fuse
		// and zone activation.
		heartStatus[pieceNum] = true;
		addPiece(pieceNum);
	}
	
	public void onLevelFinished() {
	
		// Scene index minus one is the level number used in keys. For example, scene 5 writes
		// "level4complete".
		int currentLevel = Application.loadedLevel-1;
		PlayerPrefs.SetInt("showTutorial", 0);
		
		switch(GameMode.Instance.currentMode) {
		case GameMode.Mode.normal:
			PlayerPrefs.SetInt("level"+currentLevel+"complete",1);

			PlayerPrefs.SetInt("level"+(currentLevel+1)+"Unlocked",1);

			string currentLevelKey = "level"+currentLevel+"heartScore";
			int heartScoreCollected = getTrueCount(heartStatus);
			bool[] precedingLevelStatus = PlayerPrefsX.GetBoolArray(currentLevelKey,false,3);
			int precedingHeartScore = getTrueCount(precedingLevelStatus);
			// Only saving pieces if it the new high score
			if (precedingHeartScore <= heartScoreCollected) {
				PlayerPrefsX.SetBoolArray(currentLevelKey,heartStatus);
			}
			// Runs after saving, so the achievement checks read this level's updated heart array.
			AchievementManager.Instance.OnNormalLevelBeaten(getTrueCount(heartStatus), (Application.loadedLevel - 1));

			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("gameplay");
			GoogleAnalytics.Client.SetEventAction("completedLevelNormal");
			GoogleAnalytics.Client.SetEventLabel("level"+currentLevel);
			GoogleAnalytics.Client.SetEventValue(heartScoreCollected);
			GoogleAnalytics.Client.Send();

			break;
		case GameMode.Mode.hardcore:
			// Levels 20, 40 and 60 end a chapter. On any other level, the level number is stored
			// as that chapter's last completed level.
			if ((currentLevel%20) == 0) {


				AchievementManager.Instance.OnHardcoreChapterBeaten();
				switch (currentLevel) 
				{
				case 20:
					PlayerPrefs.SetInt("Ch1HardcoreComplete",1);
					PlayerPrefs.SetInt("Ch1HardcoreLastLevelComplete",0);
					break;
				case 40:
					PlayerPrefs.SetInt("Ch2HardcoreComplete",1);
					PlayerPrefs.SetInt("Ch2HardcoreLastLevelComplete",20);
					break;
				case 60:
					PlayerPrefs.SetInt("Ch3HardcoreComplete",1);
					PlayerPrefs.SetInt("Ch3HardcoreLastLevelComplete",40);
					break;
				}

				// Loop back to beginning of chapter
				GameMode.Instance.startLevel(0,GameMode.Instance.currentMode);

			} else if (currentLevel < 21) {
				PlayerPrefs.SetInt("Ch1HardcoreLastLevelComplete",currentLevel);
			} else if (currentLevel < 41) {
				PlayerPrefs.SetInt("Ch2HardcoreLastLevelComplete",currentLevel);
			} else {
				PlayerPrefs.SetInt("Ch3HardcoreLastLevelComplete",currentLevel);
			}


			GoogleAnalytics.Client.CreateHit(GoogleAnalyticsHitType.EVENT);
			GoogleAnalytics.Client.SetEventCategory("gameplay");
			GoogleAnalytics.Client.SetEventAction("completedLevelHardcore");
			GoogleAnalytics.Client.SetEventLabel("level"+currentLevel);
			GoogleAnalytics.Client.Send();

			break;
		}
		
	}
	
	
	// PRIVATE
	
	private void addPiece(int pieceNum) {
		// Tweens use TimeScaleIndependentUpdate, so they run even when Time.timeScale is zero.
		switch(pieceNum) {
		case 0:
			tweenPiece(hp1.transform);
			break;
		case 1:
			tweenPiece(hp2.transform);
			break;
		case 2:
			tweenPiece(hp3.transform);
			break;
		}
		
		if (heartStatus[0] && heartStatus[1] && heartStatus[2]) {
			fusePieces();
			// Requires a scene object named "FinishZone".
			GameObject.Find("FinishZone").GetComponent<FinishZone>().activateZone();
		}
	}
	
	private void tweenPiece(Transform target) {
		TweenParms tParms = new TweenParms();
		tParms.Prop("localScale", new Vector3(1,1,1));
		tParms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
		tParms.Ease(EaseType.EaseInQuad);
		HOTween.To( target.transform, 0.2f, tParms);
	}
	
	private void fusePieces() {
			TweenParms tParms = new TweenParms();
			// The glow and color sprites share one parameter set and both fade to opaque white
			// over 2 seconds.
			tParms.Prop("color",new Color( 1, 1, 1, 1 ));
			tParms.UpdateType(UpdateType.TimeScaleIndependentUpdate);
			tParms.Ease(EaseType.EaseInQuad);
			HOTween.To( heartGlow, 2f, tParms );
			HOTween.To( heartColor, 2f, tParms );
	}
	
	/// <summary>
	/// Counts the true entries; for example, [T,F,T] gives 2.
	/// </summary>
	private int getTrueCount(bool[] score) {
		int count = 0;
		for (int i = 0; i < score.Length; i++) {
			if (score[i]) {
				count++;
			}
		}
		return count;
	}
}
