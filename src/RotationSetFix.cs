/*
 * Sets the object's local rotation once at startup from the desiredRotation Euler angles.
 */
using UnityEngine;

public class RotationSetFix : MonoBehaviour {

	public Vector3 desiredRotation;

	// Use this for initialization
	void Start () {
		this.transform.localRotation = Quaternion.Euler(desiredRotation);
	}

}
