/*
 * Builds the level-select grid and wires up directional navigation between its buttons. Start
 * creates one LevelButton per level under the "Anchor (UpperCenter)" child, then calls
 * initButtonNeighbors. That method reads each world's last unlocked level from PlayerPrefs and
 * links tk2dUIItem neighbors for the unlocked buttons only. Every method shares the buttons list,
 * indexed by level number minus one, so Start must fill it before any other public method runs.
 * The purchase callbacks write PlayerPrefs first and then rerun the neighbor setup, and the tween
 * methods pass each call on to every button.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelPicker : MonoBehaviour {

    public LevelButton buttonPrefab;

    /// <summary>
    /// Because this is a float, totalLevels/5 keeps its fraction: 15/5 gives three rows in Start,
    /// and 17/5 = 3.4 gives four.
    /// </summary>
    public float totalLevels = 15;
    /// <summary>
    /// Filled once in Start; index i holds the button for level i+1.
    /// </summary>
    private List<LevelButton> buttons;

    public float levelsUnlocked;

    //Set up level list
    void Start () {
        buttons = new List<LevelButton>();

        // Umm..I'm not sure why we can't use the save prefs
        //for the level1 button
        PlayerPrefs.SetInt("level1Unlocked",1);

	    // Counts levels from 1; it is both the number given to the button and the value checked
	    // against totalLevels.
	    int levelCount = 0;
        // Rows of five columns each, so 15 levels run r from 0 to 2 and c from 0 to 4.
        for (int r = 0; r < (totalLevels/5); r ++) {

            for (int c = 0; c < 5; c ++) {

                levelCount ++;
                // Trims a partial last row: with totalLevels 17, four rows give 20 iterations but
                // only levels 1-17 get buttons.
                if (levelCount < totalLevels +1) {
                    //create a button
                    LevelButton levelButton = Instantiate(buttonPrefab, Vector3.zero, Quaternion.identity) as LevelButton;

                    //set it's parent to the container
                    levelButton.transform.parent = this.transform.FindChild("Anchor (UpperCenter)");
                    //set it's number
                    levelButton.initialize(levelCount);
                    // Added in level order, so level n sits at index n-1, and neighbor setup can
                    // use i±1 for left/right and i±5 for up/down.
                    buttons.Add(levelButton);
                }
            }
        }
        // Needs the full list, so it runs only after every button exists.
        initButtonNeighbors();
    }

    /// <summary>
    /// Runs one loop per world, starting at that world's first index (0, 20, 40) and stopping
    /// before the last unlocked level number stored in PlayerPrefs, so locked buttons get no links.
    /// Assignments only overwrite and never clear, so calling this again after more levels unlock
    /// replaces the old edge links with links to the new buttons. The chapter buttons and
    /// BackButton are looked up by name and must exist in the scene.
    /// </summary>
    public void initButtonNeighbors() {
        // set up world 1 (levels 1-20) navigation
        int world1LastLevel = PlayerPrefs.GetInt("World1LastLevel", 1);
        // Example: World1LastLevel 7 covers indices 0-6, which are levels 1-7.
        for (int i = 0; i < world1LastLevel; i++) {
            LevelButton currentButton = buttons[i];
            // set column navigation
            if (currentButton.col == 0) { // left column
                // A right link is made only to a button that is also unlocked in this world.
                if (i+1 < world1LastLevel) {
                    currentButton.btn.neighborRight = buttons[i+1].btn;
                }
                if (i > 19){
                    currentButton.btn.neighborLeft = GameObject.Find("PrevChapterBtn").GetComponent<tk2dUIItem>();
                }
            }
            else if (currentButton.col == 4) { // right column
                // A button in column 4 always has a button to its left in the same row, so i-1
                // needs no guard.
                currentButton.btn.neighborLeft = buttons[i-1].btn;
                if (i < 40){
                    currentButton.btn.neighborRight = GameObject.Find("NextChapterBtn").GetComponent<tk2dUIItem>();
                }
            }
            else { // middle columns
                if (i+1 < world1LastLevel) {
                    currentButton.btn.neighborRight = (buttons[i+1].btn);
                }
                currentButton.btn.neighborLeft = (buttons[i-1].btn);
            };

            // set row navigation
            if (currentButton.row == 0) { // top row
                if (i+5 < world1LastLevel) {
                    currentButton.btn.neighborBelow = buttons[i+5].btn;
                }
                // Any top-row button moves up to the back button.
                currentButton.btn.neighborAbove = GameObject.Find("BackButton").GetComponent<tk2dUIItem>();
            }
            else if (currentButton.row == 3) { // bottom row
                // Row 3 is the bottom of the world's 5 by 4 grid, so only the upward link is set.
                currentButton.btn.neighborAbove = (buttons[i-5].btn);
            }
            else { // all other row
                if (i+5 < world1LastLevel) {
                    currentButton.btn.neighborBelow = buttons[i+5].btn;
                }
                currentButton.btn.neighborAbove = (buttons[i-5].btn);
            }
            // hook up the last level
            if (i == world1LastLevel -1) {
                // Runs after the column block so it replaces any in-row link: the last unlocked
                // button steps right to the next-chapter button.
                buttons[i].btn.neighborRight = GameObject.Find("NextChapterBtn").GetComponent<tk2dUIItem>();
            }
        }

        // set up world 2 (levels 21-40) navigation
        int world2LastLevel = PlayerPrefs.GetInt("World2LastLevel", 1);
        // World2LastLevel is compared with absolute indices, so it holds an absolute level number.
        // For example, 23 covers indices 20-22 (levels 21-23), and the default 1 runs no
        // iterations.
        for (int i = 20; i < world2LastLevel; i++) {
            LevelButton currentButton = buttons[i];
            // set column navigation
            if (currentButton.col == 0) { // left column
                if (i+1 < world2LastLevel) {
                    currentButton.btn.neighborRight = buttons[i+1].btn;
                }
                if (i > 19){
                    currentButton.btn.neighborLeft = GameObject.Find("PrevChapterBtn").GetComponent<tk2dUIItem>();
                }
            }
            else if (currentButton.col == 4) { // right column
                currentButton.btn.neighborLeft = buttons[i-1].btn;
                if (i < 40){
                    currentButton.btn.neighborRight = GameObject.Find("NextChapterBtn").GetComponent<tk2dUIItem>();
                }
            }
            else { // middle columns
                if (i+1 < world2LastLevel) {
                    currentButton.btn.neighborRight = (buttons[i+1].btn);
                }
                currentButton.btn.neighborLeft = (buttons[i-1].btn);
            };

            // set row navigation
            if (currentButton.row == 0) { // top row
                if (i+5 < world2LastLevel) {
                    currentButton.btn.neighborBelow = buttons[i+5].btn;
                }
                currentButton.btn.neighborAbove = GameObject.Find("BackButton").GetComponent<tk2dUIItem>();
            }
            else if (currentButton.row == 3) { // bottom row
                currentButton.btn.neighborAbove = (buttons[i-5].btn);
            }
            else { // all other row
                if (i+5 < world2LastLevel) {
                    currentButton.btn.neighborBelow = buttons[i+5].btn;
                }
                currentButton.btn.neighborAbove = (buttons[i-5].btn);
            }
            // hook up the last level
            if (i == world2LastLevel -1) {
                buttons[i].btn.neighborRight = GameObject.Find("NextChapterBtn").GetComponent<tk2dUIItem>();
            }
        }

        // set up world 3 (levels 41-60) navigation
        int world3LastLevel = PlayerPrefs.GetInt("World3LastLevel", 0);
        // Same rules for indices 40 and up; the default 0 runs nothing until Chapter3Purchased
        // writes 41 or 42.
        for (int i = 40; i < world3LastLevel; i++) {
            LevelButton currentButton = buttons[i];
            // set column navigation
            if (currentButton.col == 0) { // left column
                if (i+1 < world3LastLevel) {
                    currentButton.btn.neighborRight = buttons[i+1].btn;
                }
                if (i > 19){
                    currentButton.btn.neighborLeft = GameObject.Find("PrevChapterBtn").GetComponent<tk2dUIItem>();
                }
            }
            else if (currentButton.col == 4) { // right column
                currentButton.btn.neighborLeft = buttons[i-1].btn;
                if (i < 40){
                    currentButton.btn.neighborRight = GameObject.Find("NextChapterBtn").GetComponent<tk2dUIItem>();
                }
            }
            else { // middle columns
                if (i+1 < world3LastLevel) {
                    currentButton.btn.neighborRight = (buttons[i+1].btn);
                }
                currentButton.btn.neighborLeft = (buttons[i-1].btn);
            };

            // set row navigation
            if (currentButton.row == 0) { // top row
                if (i+5 < world3LastLevel) {
                    currentButton.btn.neighborBelow = buttons[i+5].btn;
                }
                currentButton.btn.neighborAbove = GameObject.Find("BackButton").GetComponent<tk2dUIItem>();
            }
            else if (currentButton.row == 3) { // bottom row
                currentButton.btn.neighborAbove = (buttons[i-5].btn);
            }
            else { // all other row
                if (i+5 < world3LastLevel) {
                    currentButton.btn.neighborBelow = buttons[i+5].btn;
                }
                currentButton.btn.neighborAbove = (buttons[i-5].btn);
            }
        }
    }

    public void tweenInButtons(){
        // The animation itself is in LevelButton; this just forwards to every button, locked or
        // not.
        foreach (LevelButton lb in buttons) {
            lb.tweenIn();
        }
    }

    public void tweenOutButtons(){
        foreach (LevelButton lb in buttons) {
            lb.tweenOut();
        }
    }

    public void tweenNextChapter() {
        //set up the next lot of tweens
        foreach (LevelButton lb in buttons) {
            // Moves every button with tweenLeft; tweenPrevChapter does the same with tweenRight.
            lb.tweenLeft();
        }
    }

    public void tweenPrevChapter()
    {
        //set up the next lot of tweens
        foreach (LevelButton lb in buttons)
        {
            lb.tweenRight();
        }
    }

    public void Chapter2Purchased()
    {
        // Only rebuilds navigation; it reads World2LastLevel from PlayerPrefs, so that key must
        // already be written.
        initButtonNeighbors();
    }

    public void Chapter3Purchased()
    {
        // Unlocks level 41, plus level 42 when its save flag is set, and stores the matching
        // World3LastLevel before the rebuild, which reads that key. For example, level42Unlocked =
        // 1 stores 42, so the world 3 loop links indices 40 and 41.
        if (PlayerPrefs.GetInt("level42Unlocked", 0) == 1)
        {
            buttons[41].unlock();
            PlayerPrefs.SetInt("World3LastLevel", 42);
        }
        else
        {
            PlayerPrefs.SetInt("World3LastLevel", 41);
        }
        buttons[40].unlock();
        
        initButtonNeighbors();

        // Set the FocusManager to the first level button of the chapter
        FindObjectOfType<UIFocusController>().setFocus(buttons[40].btn);
        // The previous-chapter button steps right into level 41, the first button of the new
        // chapter.
        GameObject.Find("PrevChapterBtn").GetComponent<tk2dUIItem>().neighborRight = buttons[40].btn;
    }

    /// <summary>
    /// Returns the button of a world's last unlocked level. Any world other than 1 or 2 reads the
    /// world 3 key. A stored 0 means nothing in that world is unlocked, so the previous-chapter
    /// button is returned instead; world 1 defaults to 1 and so always yields a level button.
    /// </summary>
    public tk2dUIItem getLastLevelBtn(int world)
    {
        if (world == 1)
        {
            int lastLevelNum = PlayerPrefs.GetInt("World1LastLevel", 1);
            // Example: World1LastLevel 7 returns buttons[6], the level 7 button.
            return buttons[lastLevelNum-1].btn;

        }
        else if (world == 2)
        {
            int lastLevelNum = PlayerPrefs.GetInt("World2LastLevel", 0);
            if (lastLevelNum == 0)
            {
                return GameObject.Find("PrevChapterBtn").GetComponent<tk2dUIItem>();
            }
            else
            {
                return buttons[lastLevelNum - 1].btn;
            }
        }
        else
        {
            int lastLevelNum = PlayerPrefs.GetInt("World3LastLevel", 0);
            if (lastLevelNum == 0)
            {
                return GameObject.Find("PrevChapterBtn").GetComponent<tk2dUIItem>();
            }
            else
            {
                return buttons[lastLevelNum - 1].btn;
            }
        }
    }
}
