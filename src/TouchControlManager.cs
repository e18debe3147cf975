using UnityEngine;

/// <summary>
/// The on-screen left, right and jump buttons. Each is held while touched; jumpBtnDown is true only
/// in the frame the jump button went down.
/// </summary>
public class TouchControlManager : MonoBehaviour {

	public static TouchControlManager Instance;

	public tk2dUIItem leftBtn;
	public tk2dUIItem rightBtn;
	public tk2dUIItem jumpBtn;

	public bool leftBtnHeld;
	public bool rightBtnHeld;
	public bool jumpBtnHeld;

	private int jumpDownFrame = -1;

	public bool jumpBtnDown {
		get { return jumpBtnHeld && jumpDownFrame == Time.frameCount; }
	}

	void Start () {
		Instance = this;
		leftBtn.OnDown += () => leftBtnHeld = true;
		leftBtn.OnUp += () => leftBtnHeld = false;
		rightBtn.OnDown += () => rightBtnHeld = true;
		rightBtn.OnUp += () => rightBtnHeld = false;
		jumpBtn.OnDown += () => { jumpBtnHeld = true; jumpDownFrame = Time.frameCount; };
		jumpBtn.OnUp += () => jumpBtnHeld = false;
	}
}
