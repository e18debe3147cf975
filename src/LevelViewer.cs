using UnityEngine;

/// <summary>
/// Its item opens and closes the level view while canBeViewed; the title bar shows while it is open.
/// </summary>
public class LevelViewer : MonoBehaviour {

	public bool canBeViewed = true;

	private bool viewing;

	void Start () {
		gameObject.GetComponent<tk2dUIItem>().OnClick += toggleView;
	}

	void toggleView() {
		if (canBeViewed) {
			viewing = !viewing;
			FindObjectOfType<LevelTitleBar>().onShowLevel(viewing);
		}
	}
}
