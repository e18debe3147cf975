/*
 * Runs the end-of-level menu. onLevelCompleted blocks pausing, the level viewer and character
 * input, lays out the quit, next and retry buttons for the current mode and level, fades in the
 * bar and slides the buttons in. Each button click, subscribed in Start, fades a black overlay and
 * after half a second asks GameMode to start a level, with 0 as the quit target. Focus passes to
 * UIFocusController only after the buttons finish moving.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class LevelTransition : MonoBehaviour {

    public tk2dUIItem quitBtn;
    public tk2dUIItem nextBtn;
    public tk2dUIItem retryBtn;
    public tk2dSprite menuBar;
    public Color targetColor;
    public GameObject blackScreen;

    private Vector3 quitTargetPos;
    private Vector3 nextTargetPos;
    private Vector3 retryTargetPos;
    private tk2dUIItem focusTarget;

	// Use this for initialization
	void Start () {
        quitBtn.OnClick += quitBtnPressed;
        nextBtn.OnClick += nextBtnPressed;
        retryBtn.OnClick += retryBtnPressed;
	}
	
    public void onLevelCompleted() {
        //disable moving and pausing during the level completion sequence
        PauseManager p = GameObject.Find("tk2dCamera").GetComponent<PauseManager>();
        p.moveGameUIOff(false);
        p.canBePaused = false;
        GameObject.Find("LevelViewer").GetComponent<LevelViewer>().canBeViewed = false;

        // Delayed by 0.2 s; toggleControlsEnabled flips the current state, so it must run exactly
        // once per completion or the controls come back on.
        StartCoroutine(disableCharacterInput());

        // Target positions and focus must be chosen before tweenInButtons reads them.
        setButtonTargetPositions();
        fadeInBar();
        tweenInButtons();
    }

    private void retryBtnPressed() {
        if(GameMode.Instance.currentMode == GameMode.Mode.normal) {
            // startLevel receives the level number (scene index minus one), so this replays the
            // current level.
            StartCoroutine(waitAndTransition(Application.loadedLevel-1, GameMode.Mode.normal));
        }
        else if(GameMode.Instance.currentMode == GameMode.Mode.hardcore) {
            Debug.LogWarning("Cannot retry a hardcore leve!!!");
        }
    }

    private void nextBtnPressed() {
        int currentLevel = Application.loadedLevel - 1;
        if(GameMode.Instance.currentMode == GameMode.Mode.normal) {
            bool unlocked = true;
            //check and see if the transition is goign to a place that needs unlocking
            if ((currentLevel > 40 && PlayerPrefs.GetInt("world3Purchased", 0) != 1) 
                || (currentLevel > 20 && PlayerPrefs.GetInt("world2Purchased",0) != 1)) {
                unlocked = false;
            }
            if (unlocked) {
                // loadedLevel equals current level + 1, which is the next level's number.
                StartCoroutine(waitAndTransition(Application.loadedLevel,GameMode.Mode.normal));
            }
            else {
                StartCoroutine(waitAndTransition(0,GameMode.Mode.normal));
            }
        }
        else if(GameMode.Instance.currentMode == GameMode.Mode.hardcore) {
            StartCoroutine(waitAndTransition(currentLevel+1,GameMode.Mode.hardcore));
        }
    }

    private void quitBtnPressed() {
        if(GameMode.Instance.currentMode == GameMode.Mode.normal) {
            StartCoroutine(waitAndTransition(0,GameMode.Mode.normal));
        }
        else if(GameMode.Instance.currentMode == GameMode.Mode.hardcore) {
            StartCoroutine(waitAndTransition(0,GameMode.Mode.hardcore));
        }
    }

    private IEnumerator disableCharacterInput() {
        yield return new WaitForSeconds(0.2f);
        GameObject.Find("BoyCharacter").GetComponent<SimpleCharacterInput>().toggleControlsEnabled();
        GameObject.Find("GirlCharacter").GetComponent<SimpleCharacterInput>().toggleControlsEnabled();

    }

    /// <summary>
    /// Picks one of four layouts from two facts: hardcore mode (no retry) and last level of a world
    /// (no next). Shown buttons sit at x -0.03, 0 or 0.03, and hidden ones are parked at -0.08.
    /// Only shown buttons are linked as neighbors. Focus goes to next when it is shown, otherwise
    /// to quit.
    /// </summary>
    private void setButtonTargetPositions() {
        bool notLastLevelOfWorld = true;
        //Can't retry in hardcore mode
        bool notHardcore = true;
        if (GameMode.Instance.currentMode == GameMode.Mode.hardcore) {
            notHardcore = false;
        }

        int level = Application.loadedLevel-1;
        // Levels 20, 40 and 60 end their worlds. For example, hardcore level 40 takes the last
        // branch and shows only quit, at 0.
        if (level % 20 == 0) {
            notLastLevelOfWorld = false;
        }

        if(notLastLevelOfWorld && notHardcore) {           
            retryTargetPos = new Vector3(-0.03f,0,0);   
            quitTargetPos = new Vector3(0f,0,0);
            nextTargetPos = new Vector3(0.03f,0,0);
            retryBtn.neighborRight = quitBtn;
            quitBtn.neighborLeft = retryBtn;
            quitBtn.neighborRight = nextBtn;
            nextBtn.neighborLeft = quitBtn;
            focusTarget = nextBtn;
        }
        else if(notLastLevelOfWorld && !notHardcore) {
            quitTargetPos = new Vector3(-0.03f,0,0);
            nextTargetPos = new Vector3(0.03f,0,0);
            retryTargetPos = new Vector3(-0.08f,0,0);
            quitBtn.neighborRight = nextBtn;
            nextBtn.neighborLeft = quitBtn;
            focusTarget = nextBtn;
        }
        else if(!notLastLevelOfWorld && notHardcore) {
            quitTargetPos = new Vector3(-0.03f,0,0);
            retryTargetPos = new Vector3(0.03f,0,0);
            nextTargetPos = new Vector3(-0.08f,0,0);
            quitBtn.neighborRight = retryBtn;
            retryBtn.neighborLeft = quitBtn;
            focusTarget = quitBtn;
        }
        else if(!notLastLevelOfWorld && !notHardcore) {
            quitTargetPos = new Vector3(0f,0,0);
            nextTargetPos = new Vector3(-0.08f,0,0);
            retryTargetPos = new Vector3(-0.08f,0,0);
            focusTarget = quitBtn;
        }
        // The 0.5 s wait equals the button tween duration, so focus starts once they arrive.
        StartCoroutine(waitAndEnableFocus());

    }


    private IEnumerator waitAndEnableFocus() {
        yield return new WaitForSeconds(0.5f);
        UIFocusController focusController = GameObject.Find("tk2dCamera").GetComponent<UIFocusController>();
        focusController.defaultItem = focusTarget;
        focusController.enabled = true;
    }

    private void fadeInBar() {
        TweenParms tp = new TweenParms().Prop("color",targetColor)
                                        .UpdateType(UpdateType.TimeScaleIndependentUpdate);
        // Time-scale independent, like the button tweens, so it runs even with game time stopped.
        HOTween.To(menuBar, 0.3f, tp);
    }

    private void tweenInButtons() {
        TweenParms tp = new TweenParms().Prop("localPosition",quitTargetPos)
                                         .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                                        .Ease(EaseType.EaseOutQuad);
        TweenParms tp2 = new TweenParms().Prop("localPosition",nextTargetPos)
                                         .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                                         .Ease(EaseType.EaseOutQuad);
        TweenParms tp3 = new TweenParms().Prop("localPosition",retryTargetPos)
                                         .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                                         .Ease(EaseType.EaseOutQuad);
        HOTween.To(quitBtn.transform, 0.5f, tp);
        HOTween.To(nextBtn.transform, 0.5f, tp2);
        HOTween.To(retryBtn.transform, 0.5f, tp3);
    }

    private IEnumerator waitAndTransition(int targetLevel,GameMode.Mode targetMode) {
        // The overlay is activated before fading so the fade is visible; the 0.5 s wait lets it
        // play before the level changes.
        blackScreen.SetActive(true);
        blackScreen.GetComponent<Overlay>().fadeOut();
        yield return new WaitForSeconds(0.5f);
        GameMode.Instance.startLevel(targetLevel, targetMode);
    }
}
