/*
 * Shows a "Level world - n" title bar that slides in while the pause view or the level view is
 * open. onPause and onShowLevel each track their own flag: the bar slides on when the first view
 * opens and slides off only once both are closed. Start builds the text once from the scene index
 * and the shared Localizer, swapping in a CJK font when one of those languages is selected.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelTitleBar : MonoBehaviour {

    public tk2dTextMesh text;

    // this bar will display if either of the viewers are open
    private bool levelViewOn;
    private bool pauseViewOn;

    public Localizer localizer;

    // Use this for initialization
    void Start () {
        setText();
    }

    public void onPause(bool pausing) {
        if (pausing) {
            pauseViewOn = true;
            // Tweens only when the other view is closed; if that view is open, the bar is already
            // shown and must stay put.
            if (!levelViewOn){
                tweenOn();
            }
        }
        else {
            pauseViewOn = false;
            if (!levelViewOn){
                tweenOff();
            }
        }
    }

    public void onShowLevel(bool showing) {
        if (showing) {
            levelViewOn = true;
            if (!pauseViewOn) {
                tweenOn();
            }
        }
        else {
            levelViewOn = false;
            if (!pauseViewOn) {
                tweenOff();
            }
        }
    }

    private void setText() {
        int worldSubtract = 0;
        int worldNumber = 1;
        // Scene index minus one is the level number. Scene 27 gives level 26, which is world 2,
        // level 6. Level 40 is not > 40, so it stays in world 2 as level 20.
        if (Application.loadedLevel-1 > 40)
        {
            worldSubtract = 40;
            worldNumber = 3;
        }
        else if (Application.loadedLevel-1 > 20)
        {
            worldSubtract = 20;
            worldNumber = 2;
        }
        int levelInWorld = Application.loadedLevel - 1 - worldSubtract;
        if (localizer.language.Equals("Chinese"))
        {
            text.font = localizer.chinFont;
        }
        else if (localizer.language.Equals("ChineseTraditional"))
        {
            text.font = localizer.chinTraditionalFont;
        }
        else if (localizer.language.Equals("Japanese"))
        {
            text.font = localizer.japFont;
        }
        string newText = localizer.getString("Level") + " " + worldNumber + " - " + levelInWorld;
        text.text = newText;
        // maxChars is set to the exact length so the mesh can hold the whole string.
        text.maxChars = newText.Length;
    }

    private void tweenOn() {
        // Time-scale independent, so the bar still moves while the game is paused; tweenOff parks
        // it at x -2.5.
        TweenParms tp = new TweenParms().Prop("localPosition",new Vector3(0f,0f,0f))
                                         .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                                         .Ease(EaseType.EaseOutQuad);
        HOTween.To(transform, 0.5f, tp);
    }

    private void tweenOff() {
        TweenParms tp = new TweenParms().Prop("localPosition",new Vector3(-2.5f,0f,0f))
                                         .UpdateType(UpdateType.TimeScaleIndependentUpdate)
                                        .Ease(EaseType.EaseInQuad);
        HOTween.To(transform, 0.5f, tp);
    }
}
