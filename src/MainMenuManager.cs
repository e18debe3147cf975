/*
 * Drives the main menu as a state machine over MenuState. Start looks up scene objects by name and
 * hooks their click events. Update maps Escape and controller buttons onto the same handlers. Each
 * handler tweens the menu root and its panels with HOTween, sets currentState, and rewires the
 * tk2dUIItem neighbor links so that controller focus only reaches buttons that are on screen.
 * disableInput blocks repeated presses during transitions, and the purchase flags decide whether
 * lock buttons and the IAP menu sit in the navigation path. Start must run before any handler,
 * since it fills every reference.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using InControl;

public class MainMenuManager : MonoBehaviour {

	private UIFocusController focusController;

	private tk2dUIItem playBtn;
	private tk2dUIItem hardcoreBtn;
	private tk2dUIItem settingsBtn;
	private tk2dUIItem aboutBtn;
	private tk2dUIItem backBtn;
	private tk2dUIItem lockBtn1;
	private tk2dUIItem lockBtn2;
	private tk2dUIItem nextChptBtn;
	private tk2dUIItem prevChptBtn;
	private WorldPurchaseButton wpBtn2;
	private WorldPurchaseButton wpBtn3;
	private Transform musicSetting;
	private Transform soundSetting;
	private Transform backgroundSetting;
	private Transform restoreSetting;
	private Transform aboutContentText;
	private Overlay foreground;
	private Transform hcLevelButtons;
	private LevelPicker levelPicker;
	private IAPMenu iapMenu;
	/// <summary>
	/// True from lockBtnPressed until onIAPMenuClose. While it is set, back closes the purchase
	/// menu instead of changing screens, and the chapter arrows do nothing.
	/// </summary>
	private bool iapMenuActive;

	/// <summary>
	/// Every assignment in this class keeps world3Purchased equal to world2Purchased, so one
	/// purchase state covers both locked chapters.
	/// </summary>
	private bool world2Purchased;
	private bool world3Purchased;

	/// <summary>
	/// Cleared by disableInput for the length of a transition. Play, back and both chapter arrows
	/// ignore presses while it is false.
	/// </summary>
	private bool inputEnabled = true;

	/// <summary>
	/// Chapter (1 to 3) that play reopens. It is updated whenever a chapter page is left or
	/// changed, and each update is mirrored to the "lastChapterIndex" pref.
	/// </summary>
	private int lastChapterIndex = 1;
	/// <summary>
	/// World1 to World3 are the three chapter pages of the level picker. They are entered only
	/// through play and moved between with the chapter arrows.
	/// </summary>
	private enum MenuState {Main, Settings, About, World1, World2, World3, Hardcore}

	private InControl.InputDevice inputDevice;

	MenuState currentState;

	void Start() {
		focusController = gameObject.GetComponent<UIFocusController> ();

		// Only a stored 1 counts as purchased. A missing key defaults to 0, which means locked.
		world2Purchased = PlayerPrefs.GetInt ("world2Purchased", 0) == 1;
		world3Purchased = world2Purchased;

		// GameObject.Find only returns active objects and returns null otherwise, so every named
		// object must exist and be active when Start runs, or the chained GetComponent throws.
		playBtn = GameObject.Find ("PlayButton").GetComponent<tk2dUIItem> ();
		playBtn.OnClick += playBtnPressed;

		hardcoreBtn = GameObject.Find ("HardcoreButton").GetComponent<tk2dUIItem> ();
		hardcoreBtn.OnClick += hardcoreBtnPressed;

		settingsBtn = GameObject.Find ("SettingsButton").GetComponent<tk2dUIItem> ();
		settingsBtn.OnClick += settingsBtnPressed;

		aboutBtn = GameObject.Find ("AboutButton").GetComponent<tk2dUIItem> ();
		aboutBtn.OnClick += aboutBtnPressed;

		backBtn = GameObject.Find ("BackButton").GetComponent<tk2dUIItem> ();
		backBtn.OnClick += backBtnPressed;

		nextChptBtn = GameObject.Find ("NextChapterBtn").GetComponent<tk2dUIItem> ();
		nextChptBtn.OnClick += nextChptBtnPressed;

		prevChptBtn = GameObject.Find ("PrevChapterBtn").GetComponent<tk2dUIItem> ();
		prevChptBtn.OnClick += prevChptBtnPressed;

		lockBtn1 = GameObject.Find ("LockBtn1").GetComponent<tk2dUIItem> ();
		lockBtn1.OnClick += lockBtnPressed;

		lockBtn2 = GameObject.Find ("LockBtn2").GetComponent<tk2dUIItem> ();
		lockBtn2.OnClick += lockBtnPressed;

		// When the purchase is already owned, both lock overlays are hidden from the start and
		// never enter navigation.
		if (world2Purchased) {
			lockBtn1.gameObject.SetActive (false);
			lockBtn2.gameObject.SetActive (false);
		}

		hcLevelButtons = GameObject.Find ("HardcoreLevelButtons").transform;

		musicSetting = GameObject.Find ("MusicSettingText").transform;
		soundSetting = GameObject.Find ("SoundSettingText").transform;
		backgroundSetting = GameObject.Find ("BackgroundSettingText").transform;
		restoreSetting = GameObject.Find ("RestorePurchaseText").transform;
		aboutContentText = GameObject.Find ("AboutContentText").transform;

		// The clickable toggles are children of the setting text transforms, so the handlers
		// attach to the first tk2dUIItem found under each one.
		musicSetting.GetComponentInChildren<tk2dUIItem> ().OnClick += musicSettingPressed;
		soundSetting.GetComponentInChildren<tk2dUIItem> ().OnClick += soundSettingPressed;

		foreground = GameObject.Find ("ForegroundOverlay").GetComponent<Overlay> ();

		levelPicker = gameObject.GetComponent<LevelPicker> ();

		iapMenu = GameObject.Find ("IAPMenu").GetComponent<IAPMenu> ();
	}

	void Update() {
		inputDevice = InputManager.ActiveDevice;
	
		// Escape, Action2, Start and Back all act as back. The else-if chain allows one action per
		// frame, and back takes priority over the shoulder buttons.
		if (Input.GetKeyDown(KeyCode.Escape) || inputDevice.Action2.WasPressed || inputDevice.GetControl (InputControlType.Start).WasPressed || inputDevice.GetControl (InputControlType.Back).WasPressed) {
			backBtnPressed ();
		}
		else if (inputDevice.LeftBumper.WasPressed || inputDevice.LeftTrigger.WasPressed) {
			if (currentState == MenuState.Main) {
				aboutBtnPressed ();
			} else if (currentState == MenuState.World2 || currentState == MenuState.World3) {
				prevChptBtnPressed ();
			} else if (currentState == MenuState.Settings) {
				backBtnPressed ();
			}
		}
		else if (inputDevice.RightBumper.WasPressed || inputDevice.RightTrigger.WasPressed) {
			if (currentState == MenuState.Main) {
				settingsBtnPressed ();
			}
			else if (currentState == MenuState.World1 || currentState == MenuState.World2) {
				nextChptBtnPressed ();
			} else if (currentState == MenuState.About) {
				backBtnPressed ();
			}
		}
	}

	/// <summary>
	/// Slides the root down to y -70 and brings in the level buttons. It then restores the chapter
	/// page last left, following lastChapterIndex, with its arrows, focus and back-button links.
	/// For example, leaving World2 with back stores 2, so the next play reopens World2 with both
	/// arrows.
	/// </summary>
	void playBtnPressed() {
		if (inputEnabled) {
			// While the chapters are locked, pressing down from a lock button lands on the first
			// level of chapter 2 or 3.
			if (!world2Purchased) {
				lockBtn1.neighborBelow = GameObject.Find("LevelButton21").GetComponent<tk2dUIItem>();
				lockBtn2.neighborBelow = GameObject.Find("LevelButton41").GetComponent<tk2dUIItem>();
			}
			// The 0.9 s lock outlasts the 0.5 s root slide, so a second press cannot start another
			// transition midway.
			StartCoroutine (disableInput (0.9f));

			HOTween.To (transform, .5f, "localPosition", new Vector3 (0, -70, -10));
			gameObject.GetComponent<LevelPicker> ().tweenInButtons ();

			if (wpBtn2 != null) {
				wpBtn2.initialize ();
			}
			if (wpBtn3 != null) {
				wpBtn3.initialize ();
			}

			tweenChapterTextIn ();

			if (lastChapterIndex == 1) {
				currentState = MenuState.World1;
				tweenInNextBtn ();
				focusController.setFocus (GameObject.Find ("LevelButton1").GetComponent<tk2dUIItem> ());
				// Pressing left from the next arrow returns focus to the chapter's last level
				// button.
				nextChptBtn.neighborLeft = gameObject.GetComponent<LevelPicker> ().getLastLevelBtn (1);
			} else if (lastChapterIndex == 2) {
				currentState = MenuState.World2;
				tweenInPrevBtn ();
				tweenInNextBtn ();
				prevChptBtn.neighborRight = GameObject.Find ("LevelButton21").GetComponent<tk2dUIItem> ();
				nextChptBtn.neighborLeft = gameObject.GetComponent<LevelPicker> ().getLastLevelBtn (2);
				focusController.setFocus (GameObject.Find ("LevelButton21").GetComponent<tk2dUIItem> ());
				if (!world2Purchased) {
					// While chapter 2 is locked, pressing right from back reaches the lock overlay
					// instead of a level.
					backBtn.neighborRight = lockBtn1;
				} else {
					backBtn.neighborRight = GameObject.Find ("LevelButton21").GetComponent<tk2dUIItem> ();
				}
			} else if (lastChapterIndex == 3) {
				// World3 is the last chapter, so only the previous arrow is brought in.
				currentState = MenuState.World3;
				focusController.setFocus (GameObject.Find ("LevelButton41").GetComponent<tk2dUIItem> ());
				prevChptBtn.neighborRight = GameObject.Find ("LevelButton41").GetComponent<tk2dUIItem> ();
				tweenInPrevBtn ();
				focusController.setFocus (gameObject.GetComponent<LevelPicker> ().getLastLevelBtn (3));
				if (!world2Purchased) {
					backBtn.neighborRight = lockBtn2;
				} else {
					backBtn.neighborRight = GameObject.Find ("LevelButton41").GetComponent<tk2dUIItem> ();
				}
			}

			// tweenInBackBtn reads currentState to choose the back button's down link, so it has
			// to run after the state is set above.
			tweenInBackBtn ();

		}
	}

	void hardcoreBtnPressed() {
		StartCoroutine (disableInput (0.9f));

		HOTween.To (transform, .5f, "localPosition", new Vector3 (0, -70, -10));

		currentState = MenuState.Hardcore;

		// Brings the hardcore level buttons up from y -140, where back returns them, to y -85.
		HOTween.To (hcLevelButtons, .6f, "localPosition", new Vector3 (0, -85, 0));

		tweenInBackBtn ();

		// If the chapter 1 hardcore button is disabled, focus stays on the back button, so
		// navigation never lands on an item that cannot be used.
		if (GameObject.Find ("Chp1HardcoreBtn").GetComponent<tk2dUIItem> ().enabled) {
			backBtn.neighborBelow = GameObject.Find ("Chp1HardcoreBtn").GetComponent<tk2dUIItem> ();
			focusController.setFocus (GameObject.Find ("Chp1HardcoreBtn").GetComponent<tk2dUIItem> ());
		} else {
			focusController.setFocus (backBtn);
		}

	}

	/// <summary>
	/// Hides both lock overlays, sets both purchase flags and has LevelPicker unlock chapters 2 and
	/// 3.
	/// </summary>
	public void purchaseCompleted(int worldPurchased) {
		lockBtn1.gameObject.SetActive (false);
		lockBtn2.gameObject.SetActive (false);

		world2Purchased = true;
		world3Purchased = true;

		levelPicker.Chapter2Purchased ();
		levelPicker.Chapter3Purchased ();

		// Outside Settings, the IAP menu is closed and the chapter arrows and back links are
		// restored through onIAPMenuClose.
		if (currentState != MenuState.Settings) {
			onIAPMenuClose ();
		}
	}

	/// <summary>
	/// Slides the root to x 110 and brings the setting rows in. Focus starts on the music toggle,
	/// which can be reached from back by pressing down or right.
	/// </summary>
	void settingsBtnPressed() {
		currentState = MenuState.Settings;
		StartCoroutine (disableInput (0.9f));

		HOTween.To (transform, .7f, "localPosition", new Vector3 (110, 5, -10));

		tweenSettingsIn ();
		tweenInBackBtn ();

		backBtn.neighborBelow = musicSetting.GetComponentInChildren<tk2dUIItem> ();
		backBtn.neighborRight = musicSetting.GetComponentInChildren<tk2dUIItem> ();
		focusController.setFocus (musicSetting.GetComponentInChildren<tk2dUIItem>());
	}

	// Each setting is saved under the pref that AudioManager reads at start
	void musicSettingPressed() {
		// Flips the stored value. For example, a stored 1 (or a missing key, which defaults to on)
		// gives false, so 0 is saved and music is switched off. The next press reads 0 and gives
		// true.
		bool enabled = PlayerPrefs.GetInt ("musicEnabled", 1) != 1;
		PlayerPrefs.SetInt ("musicEnabled", enabled ? 1 : 0);
		AudioManager.Instance.applyMusicSetting (enabled);
	}

	void soundSettingPressed() {
		// Same flip as music, using the "sound" pref with a default of on.
		bool enabled = PlayerPrefs.GetInt ("sound", 1) != 1;
		PlayerPrefs.SetInt ("sound", enabled ? 1 : 0);
		AudioManager.Instance.applySoundSetting (enabled);
	}

	void aboutBtnPressed() {
		currentState = MenuState.About;
		StartCoroutine (disableInput (0.9f));

		HOTween.To (transform, .7f, "localPosition", new Vector3 (-110, 5, -10));

		tweenAboutTextIn ();
		tweenInBackBtn ();
		focusController.setFocus (backBtn);
	}

	/// <summary>
	/// Undoes whichever screen is showing and returns focus to the main button that opened it. An
	/// open IAP menu is handled first, whatever the state.
	/// </summary>
	void backBtnPressed() {
		if (inputEnabled) {
			StartCoroutine (disableInput (0.5f));

			if (iapMenuActive) {
					onIAPMenuClose ();
		
			} else if (currentState == MenuState.World1) {
				tweenOutBackBtn ();

				HOTween.To (transform, .7f, "localPosition", new Vector3 (0, 5, -10));
				gameObject.GetComponent<LevelPicker> ().tweenOutButtons ();

				currentState = MenuState.Main;
				// Each chapter branch stores its own index so that play reopens the same page.
				// Each branch hides only the arrows that page showed: next for World1, both for
				// World2, previous for World3.
				lastChapterIndex = 1;
				PlayerPrefs.SetInt ("lastChapterIndex", 1);

				tweenOutNextBtn ();
				tweenChapterTextOut ();
				focusController.setFocus (GameObject.Find ("PlayButton").GetComponent<tk2dUIItem> ());
			} else if (currentState == MenuState.World2) {
				tweenOutBackBtn ();

				HOTween.To (transform, .7f, "localPosition", new Vector3 (0, 5, -10));
				gameObject.GetComponent<LevelPicker> ().tweenOutButtons ();

				currentState = MenuState.Main;
				lastChapterIndex = 2;
				PlayerPrefs.SetInt ("lastChapterIndex", 2);

				tweenOutPrevBtn ();
				tweenOutNextBtn ();
				tweenChapterTextOut ();

				focusController.setFocus (GameObject.Find ("PlayButton").GetComponent<tk2dUIItem> ());

			} else if (currentState == MenuState.World3) {
				tweenOutBackBtn ();

				HOTween.To (transform, .7f, "localPosition", new Vector3 (0, 5, -10));
				gameObject.GetComponent<LevelPicker> ().tweenOutButtons ();

				currentState = MenuState.Main;
				lastChapterIndex = 3;
				PlayerPrefs.SetInt ("lastChapterIndex", 3);

				tweenOutPrevBtn ();
				tweenChapterTextOut ();

				focusController.setFocus (GameObject.Find ("PlayButton").GetComponent<tk2dUIItem> ());
			} else if (currentState == MenuState.Hardcore) {
				currentState = MenuState.Main;

				HOTween.To (transform, .7f, "localPosition", new Vector3 (0, 5, -10));

				// Returns the hardcore buttons to y -140, the position they rise from in
				// hardcoreBtnPressed.
				HOTween.To (hcLevelButtons, .5f, "localPosition", new Vector3 (0, -140, 0));

				tweenOutBackBtn ();

				focusController.setFocus (GameObject.Find ("HardcoreButton").GetComponent<tk2dUIItem> ());
			} else if (currentState == MenuState.Settings) {
				currentState = MenuState.Main;

				HOTween.To (transform, .7f, "localPosition", new Vector3 (0, 5, -10));

				tweenSettingsOut ();
				tweenOutBackBtn ();

				focusController.setFocus (GameObject.Find ("SettingsButton").GetComponent<tk2dUIItem> ());
			} else if (currentState == MenuState.About) {
				currentState = MenuState.Main;

				HOTween.To (transform, .7f, "localPosition", new Vector3 (0, 5, -10));

				tweenAboutTextOut ();
				tweenOutBackBtn ();

				focusController.setFocus (GameObject.Find ("AboutButton").GetComponent<tk2dUIItem> ());
			}
		}
	}

	/// <summary>
	/// Moves one chapter back and is ignored while input is locked or the IAP menu is open. It
	/// rewires focus, the arrow links and the back button's links to the newly shown chapter.
	/// </summary>
	void prevChptBtnPressed() {
		if (inputEnabled) {
			if (!iapMenuActive) {
				StartCoroutine (disableInput (0.7f));

				// The chapter title strip moves 120 units per chapter: right here and left on
				// next. For example, going from World3 to World1 with two presses adds 240 to its
				// x.
				tweenChapterTextRight ();

				if (currentState == MenuState.World2) {
					currentState = MenuState.World1;

					gameObject.GetComponent<LevelPicker> ().tweenPrevChapter ();

					tweenOutPrevBtn ();

					lastChapterIndex = 1;
					PlayerPrefs.SetInt ("lastChapterIndex", 1);

					focusController.setFocus (gameObject.GetComponent<LevelPicker>().getLastLevelBtn(1));
					nextChptBtn.neighborLeft = gameObject.GetComponent<LevelPicker>().getLastLevelBtn(1);

					// World1 has no previous chapter, so the arrow's right link is cleared.
					prevChptBtn.neighborRight = null;

					backBtn.neighborRight = GameObject.Find ("LevelButton1").GetComponent<tk2dUIItem> ();
					backBtn.neighborBelow = GameObject.Find ("LevelButton1").GetComponent<tk2dUIItem> ();

				} else if (currentState == MenuState.World3) {
					currentState = MenuState.World2;

					gameObject.GetComponent<LevelPicker> ().tweenPrevChapter ();

					lastChapterIndex = 2;
					PlayerPrefs.SetInt ("lastChapterIndex", 2);

					focusController.setFocus (gameObject.GetComponent<LevelPicker> ().getLastLevelBtn (2));
					nextChptBtn.neighborLeft = gameObject.GetComponent<LevelPicker>().getLastLevelBtn(2);
					prevChptBtn.neighborRight = GameObject.Find ("LevelButton21").GetComponent<tk2dUIItem> ();

					if (!world2Purchased) {
						backBtn.neighborRight = lockBtn1;
					} else {
						backBtn.neighborRight = GameObject.Find ("LevelButton21").GetComponent<tk2dUIItem> ();
					}

				}

				// The next arrow is hidden in World3, so going back from any chapter brings it in
				// again.
				tweenInNextBtn ();
			}
		}
	}

	/// <summary>
	/// Moves one chapter forward under the same guards as prevChptBtnPressed. World3 is the last
	/// chapter, so it has no branch here.
	/// </summary>
	void nextChptBtnPressed() {
		if (inputEnabled) {
			if (!iapMenuActive) {
			
				if (currentState == MenuState.World1) {
					currentState = MenuState.World2;
					lastChapterIndex = 2;
					PlayerPrefs.SetInt ("lastChapterIndex", 2);

					tweenInPrevBtn ();
					backBtn.neighborBelow = prevChptBtn;

					gameObject.GetComponent<LevelPicker> ().tweenNextChapter ();

					focusController.setFocus (gameObject.GetComponent<LevelPicker> ().getLastLevelBtn (2));
					nextChptBtn.neighborLeft = gameObject.GetComponent<LevelPicker>().getLastLevelBtn(2);

					// If the first chapter 2 level is unlocked, right from the previous arrow goes
					// to it. Otherwise it skips ahead to the next arrow.
					if (PlayerPrefs.GetInt ("level21Unlocked", 0) == 1) {
						prevChptBtn.neighborRight = GameObject.Find ("LevelButton21").GetComponent<tk2dUIItem> ();
					} else {
						prevChptBtn.neighborRight = nextChptBtn;
					}

					if (!world2Purchased) {
						backBtn.neighborRight = lockBtn1;

					} else {
						backBtn.neighborRight = GameObject.Find ("LevelButton21").GetComponent<tk2dUIItem> ();

					}

					StartCoroutine (disableInput (0.7f));

					tweenChapterTextLeft ();

				} else if (currentState == MenuState.World2) {
					currentState = MenuState.World3;
					lastChapterIndex = 3;
					PlayerPrefs.SetInt ("lastChapterIndex", 3);

					gameObject.GetComponent<LevelPicker> ().tweenNextChapter ();

					// World3 is the last chapter, so the next arrow slides out and its links are
					// cleared.
					tweenOutNextBtn ();

					focusController.setFocus (gameObject.GetComponent<LevelPicker> ().getLastLevelBtn (3));

					prevChptBtn.neighborRight = GameObject.Find ("LevelButton41").GetComponent<tk2dUIItem> ();

					if (!world2Purchased) {
						backBtn.neighborRight = lockBtn2;

					} else {
						backBtn.neighborRight = GameObject.Find ("LevelButton41").GetComponent<tk2dUIItem> ();

					}

					StartCoroutine (disableInput (0.7f));
					tweenChapterTextLeft ();

				}
			}
		}
	}

	/// <summary>
	/// Clears inputEnabled and sets it again after the given number of seconds. WaitForSeconds
	/// counts scaled game time.
	/// </summary>
	IEnumerator disableInput(float time) {
		inputEnabled = false;
		yield return new WaitForSeconds(time);
		inputEnabled = true;
	}

	/// <summary>
	/// Slides the back button to x -4.8 and clears all four neighbor links, so focus navigation
	/// cannot reach it once it is hidden.
	/// </summary>
	void tweenOutBackBtn() {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(-4.8f, -5.6f, 1));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(backBtn.transform, .5f, parms);

		backBtn.neighborAbove = null;
		backBtn.neighborBelow = null;
		backBtn.neighborLeft = null;
		backBtn.neighborRight = null;
	}

	/// <summary>
	/// Slides the back button to x 4.8. Its down link goes to the first level in World1 and to the
	/// previous arrow in World2 and World3. Other states leave that link unchanged.
	/// </summary>
	void tweenInBackBtn() {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(4.8f, -5.6f, 1));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(backBtn.transform, .5f, parms);

		if (currentState == MenuState.World1) {
			backBtn.neighborBelow = GameObject.Find("LevelButton1").GetComponent<tk2dUIItem>();
		} else if (currentState == MenuState.World2) {
			backBtn.neighborBelow = prevChptBtn;
		} else if (currentState == MenuState.World3) {
			backBtn.neighborBelow = prevChptBtn;
		}

	}

	/// <summary>
	/// Slides the previous arrow to x -34.5 and links right to the first level of the chapter now
	/// shown (LevelButton21 or LevelButton41).
	/// </summary>
	void tweenInPrevBtn() {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(-34.5f, -5, 1));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(prevChptBtn.transform, .5f, parms);

		if (currentState == MenuState.World2) {
			prevChptBtn.neighborRight = GameObject.Find ("LevelButton21").GetComponent<tk2dUIItem> ();
		} else if (currentState == MenuState.World3) {
			prevChptBtn.neighborRight = GameObject.Find("LevelButton41").GetComponent<tk2dUIItem>();
		}
	}

	/// <summary>
	/// Slides the previous arrow out to x -90 and unlinks it horizontally.
	/// </summary>
	void tweenOutPrevBtn() {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(-90, -5, 1));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(prevChptBtn.transform, .5f, parms);

		prevChptBtn.neighborLeft = null;
		prevChptBtn.neighborRight = null;

	}

	/// <summary>
	/// Slides the next arrow to x 34.5 and links left to the last level button of chapter 1 or 2.
	/// In World3 the link is left unchanged.
	/// </summary>
	void tweenInNextBtn() {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(34.5f, -5, 1));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(nextChptBtn.transform, .5f, parms);

		if (currentState == MenuState.World1) {
			nextChptBtn.neighborLeft = levelPicker.getLastLevelBtn (1);	
		} else if (currentState == MenuState.World2) {
			nextChptBtn.neighborLeft = levelPicker.getLastLevelBtn (2);
		}
	}

	/// <summary>
	/// Slides the next arrow out to x 90 and unlinks it horizontally.
	/// </summary>
	void tweenOutNextBtn() {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(90, -5, 1));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(nextChptBtn.transform, .5f, parms);

		nextChptBtn.neighborLeft = null;
		nextChptBtn.neighborRight = null;

	}

	void tweenChapterTextLeft() {
		// The title strip is looked up by name on each call. The new x is relative to where it is
		// now, and y is reset to 24.5.
		Transform chapterText = GameObject.Find ("Chapter Titles").transform;

		TweenParms parms = new TweenParms ();
		parms.Prop ("localPosition", new Vector3 (chapterText.transform.localPosition.x - 120, 24.5f, -10));
		parms.Ease (EaseType.EaseOutQuad);
		HOTween.To (chapterText.transform, 0.5f, parms);
	}

	void tweenChapterTextRight() {
		Transform chapterText = GameObject.Find ("Chapter Titles").transform;

		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(chapterText.transform.localPosition.x + 120, 24.5f, -10));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(chapterText.transform, .5f, parms);
	}

	/// <summary>
	/// Keeps the current x and only restores y from the -50 set by tweenChapterTextOut, so the
	/// chapter offset survives leaving and reopening the level picker.
	/// </summary>
	void tweenChapterTextIn() {
		Transform chapterText = GameObject.Find ("Chapter Titles").transform;

		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(chapterText.transform.localPosition.x, 24.5f, -10));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(chapterText.transform, .4f, parms);

	}

	void tweenChapterTextOut() {
		Transform chapterText = GameObject.Find ("Chapter Titles").transform;

		TweenParms parms = new TweenParms();
		parms.Prop("localPosition", new Vector3(chapterText.transform.localPosition.x, -50, -10));
		parms.Ease(EaseType.EaseOutQuad);
		HOTween.To(chapterText.transform, .8f, parms);
	}

	void tweenSettingsIn() {
		// Rows slide in from x 100 to x -35. Each row is 12 units lower than the one above and
		// starts its tween 0.05 s later, which staggers them.
		HOTween.To (musicSetting, .7f, "localPosition", new Vector3 (-35, 12, 0));
		HOTween.To (soundSetting, .75f, "localPosition", new Vector3 (-35, 0, 0));
		HOTween.To (backgroundSetting, .8f, "localPosition", new Vector3 (-35, -12, 0));
		HOTween.To (restoreSetting, .85f, "localPosition", new Vector3 (-35, -24, 0));

	}

	void tweenSettingsOut() {
		HOTween.To (musicSetting, .5f, "localPosition", new Vector3 (100, 12, 0));
		HOTween.To (soundSetting, .55f, "localPosition", new Vector3 (100, 0, 0));
		HOTween.To (backgroundSetting, .6f, "localPosition", new Vector3 (100, -12, 0));
		HOTween.To (restoreSetting, .65f, "localPosition", new Vector3 (100, -24, 0));
	}

	void tweenAboutTextIn() {
		HOTween.To (aboutContentText, .9f, "localPosition", new Vector3 (0, 12, 0));
	}

	void tweenAboutTextOut() {
		HOTween.To (aboutContentText, .5f, "localPosition", new Vector3 (-110, 12, 0));
	}

	/// <summary>
	/// Sets only the flags. The lock overlays and LevelPicker are not updated here.
	/// </summary>
	public void setWorldsPurchased(bool value) {
		world3Purchased = value;
		world2Purchased = value;
	}

	/// <summary>
	/// Opens the purchase menu from either lock overlay. It hides the chapter arrows (next is only
	/// on screen in World2) and routes back to ContentPurchaseButton, which also gets focus.
	/// </summary>
	public void lockBtnPressed() {
		iapMenuActive = true;

		iapMenu.activateMenu ();

		if (currentState == MenuState.World2) {
			tweenOutNextBtn ();
		}

		tweenOutPrevBtn ();

		backBtn.neighborRight = GameObject.Find ("ContentPurchaseButton").GetComponent<tk2dUIItem> ();
		backBtn.neighborBelow = GameObject.Find ("ContentPurchaseButton").GetComponent<tk2dUIItem> ();
		focusController.setFocus (GameObject.Find ("ContentPurchaseButton").GetComponent<tk2dUIItem> ());
	}

	/// <summary>
	/// Reverses lockBtnPressed and is also reached from purchaseCompleted. Every state other than
	/// World2 takes the second branch, which pairs with lockBtn2.
	/// </summary>
	private void onIAPMenuClose() {
		iapMenu.deactivateMenu ();

		iapMenuActive = false;

		if (currentState == MenuState.World2) {
			tweenInNextBtn ();

			if (!world2Purchased) {
				backBtn.neighborRight = lockBtn1;
			} else {
				// Once the chapter is bought, its lock overlay is hidden, so nothing is linked to
				// the right of back.
				backBtn.neighborRight = null;
			}
			backBtn.neighborBelow = prevChptBtn;
		} else {
			if (!world3Purchased) {
				backBtn.neighborRight = lockBtn2;
			} else {
				backBtn.neighborRight = null;
			}
			backBtn.neighborBelow = prevChptBtn;
		}

		tweenInPrevBtn ();

		focusController.setFocus (backBtn);
	}
}
