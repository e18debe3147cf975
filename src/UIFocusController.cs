using UnityEngine;
using InControl;

/// <summary>
/// Holds the item that the game pad works on. The D-pad moves the focus along the item's neighbor
/// links, staying put where a link is empty, and Action1 clicks the focused item.
/// </summary>
public class UIFocusController : MonoBehaviour {

	public tk2dUIItem defaultItem;

	private tk2dUIItem focusedItem;

	void Start () {
		setFocus(defaultItem);
	}

	void Update () {
		InputDevice inputDevice = InputManager.ActiveDevice;
		if (focusedItem == null) {
			return;
		}
		if (inputDevice.DPadUp.WasPressed) {
			moveFocus(focusedItem.neighborAbove);
		} else if (inputDevice.DPadDown.WasPressed) {
			moveFocus(focusedItem.neighborBelow);
		} else if (inputDevice.DPadLeft.WasPressed) {
			moveFocus(focusedItem.neighborLeft);
		} else if (inputDevice.DPadRight.WasPressed) {
			moveFocus(focusedItem.neighborRight);
		} else if (inputDevice.Action1.WasPressed) {
			focusedItem.SimulateClick();
		}
	}

	void moveFocus(tk2dUIItem target) {
		if (target != null) {
			setFocus(target);
		}
	}

	public void setFocus(tk2dUIItem item) {
		focusedItem = item;
		if (item != null) {
			Debug.Log("focus: " + item.name);
		}
	}
}
