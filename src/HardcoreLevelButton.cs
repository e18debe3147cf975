/*
 * Controls a chapter's hardcore-mode button. On Start it counts how many of the chapter's twenty
 * levels have all three heart pieces saved. Only when all twenty qualify does it tint the button,
 * hook the click and show the next hardcore level's number within the chapter. Otherwise it
 * disables the click item and shows progress out of 20. A full heart appears when the chapter's
 * saved completion flag equals 1.
 */
using UnityEngine;

public class HardcoreLevelButton : MonoBehaviour 
{
	public Color enabledColor;
	public GameObject greyHeart, fullHeart;
	public tk2dTextMesh nextLevelText, unlockProgressText;
	public int chapterNumber;

	int fullHearts;
	bool isUnlocked;
	int nextLevel;

	void Start () 
	{
		// checkUnlocked also fills fullHearts as a side effect, which the locked branch then
		// shows.
		if(isUnlocked = checkUnlocked())
		{
			transform.FindChild ("ButtonGraphic").GetComponent<tk2dSprite>().color = enabledColor;
			gameObject.GetComponent<tk2dUIItem>().OnClick += btnClicked;
			// The default is the chapter's last level before its first one. For chapter 2 with
			// nothing saved, that gives 20, then 21, minus 20, so the button shows 1.
			nextLevel = PlayerPrefs.GetInt("Ch" + chapterNumber + "HardcoreLastLevelComplete", (chapterNumber - 1) * 20);
			nextLevel = nextLevel + 1;
			nextLevel = nextLevel - (20 * (chapterNumber - 1));
			nextLevelText.text = nextLevel.ToString();
			unlockProgressText.gameObject.SetActive(false);
		}
		else
		{
			gameObject.GetComponent<tk2dUIItem>().enabled = false;
			nextLevelText.text = string.Empty;
			unlockProgressText.text = fullHearts + "/20";
		}
		if(checkComplete())
		{
			fullHeart.SetActive(true);	
		}
	}

	void btnClicked()
	{
		// This passes the absolute level number, such as 21 for chapter 2's first level, not the
		// chapter-relative number shown on the button.
		GameMode.Instance.startLevel (PlayerPrefs.GetInt("Ch" + chapterNumber + "HardcoreLastLevelComplete", (chapterNumber - 1) * 20) + 1, GameMode.Mode.hardcore);
	}	

	bool checkUnlocked()
	{
		int firstLevel = 1;
		firstLevel += (chapterNumber - 1) * 20;
		for(int i = firstLevel; i < firstLevel + 20; i++)
		{
			// A missing save reads as three false entries, so that level doesn't count.
			bool[] score = PlayerPrefsX.GetBoolArray("level" + i + "heartScore", false, 3);
			if(getTrueCount(score) == 3) 
			{
				fullHearts++;
			}
		}
		if(fullHearts == 20)
		{
			return true;	
		}
		return false;
	}

	bool checkComplete()
	{
		return (PlayerPrefs.GetInt("Ch"+ chapterNumber + "HardcoreComplete", 0) == 1);
	}
	
	int getTrueCount(bool[] score)
	{
		int trueCount = 0;
		for(int i = 0; i < score.Length; i++)
		{
			if(score[i] == true)
			{
				trueCount++;	
			}
		}
		return trueCount;
	}
}
