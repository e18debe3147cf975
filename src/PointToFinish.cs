using UnityEngine;

/// <summary>
/// An arrow that turns towards the finish zone every frame.
/// </summary>
public class PointToFinish : MonoBehaviour {

	private Transform finish;

	void Start () {
		finish = GameObject.Find("FinishZone").transform;
	}

	void Update () {
		Vector3 direction = finish.position - transform.position;
		transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
	}
}
