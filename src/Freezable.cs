using UnityEngine;

/// <summary>
/// On a character's hit box. A frozen character sits in an object named "IceBlock" with its controls
/// off until unfreeze takes it out.
/// </summary>
public class Freezable : MonoBehaviour {

	private SimpleCharacterInput characterInput;

	void Start () {
		characterInput = transform.parent.GetComponent<SimpleCharacterInput>();
		if (isFrozen()) {
			characterInput.controlsEnabled = false;
		}
	}

	bool isFrozen() {
		Transform block = transform.parent.parent;
		return block != null && block.name == "IceBlock";
	}

	public void unfreeze() {
		if (isFrozen()) {
			Transform block = transform.parent.parent;
			transform.parent.parent = null;
			block.gameObject.SetActive(false);
			characterInput.controlsEnabled = true;
		}
	}
}
