/*
 * Drives two orthographic cameras that follow two targets as a split screen and join into one wide
 * view when the targets come close. Start measures the camera width and orders the targets left
 * and right by x. Update switches between split and merged with hysteresis. While split, each
 * camera follows its own target. While merged, the cameras sit side by side around the targets'
 * midpoint so their views tile. Each frame both cameras ease toward their goal, and OnGameOver
 * freezes them.
 */
using UnityEngine;

public class CameraMerger : MonoBehaviour {
	// Initialized Fields
	public Camera leftCamera;
	public Camera rightCamera;
	public Transform targetA;
	public Transform targetB;
	public float mergeRadius = 60f;
	public float xOffset = 0.0f;
	public float yOffset = 0.0f;
	public float speed = 1f;
	public bool merged = false;
	
	
	// Private Fields
	private bool tracking = true;
	private float cameraWidth = 0f; // Fixed, orthographic camera width
	private Transform leftTarget = null;
	private Transform rightTarget = null;
	private GameObject splitLine;
	
	// Local Fields
	private Vector3 targetPosLeft = new Vector3();
	private Vector3 targetPosRight = new Vector3();
	private Vector3 deltaLeft = new Vector3();
	private Vector3 deltaRight = new Vector3();
	
	void Start () {
		splitLine = GameObject.Find("SplitLine");
		// Orthographic width is aspect × 2 × orthographicSize; for example, aspect 0.9 and size 5
		// give 9 units. Both cameras are assumed to share this width.
		cameraWidth = leftCamera.aspect * 2f * leftCamera.orthographicSize;
		createCameraGap();
		assignTargets();
	}

	// Update is called once per frame
	void Update () {
		if (tracking) {
			// Merging happens below mergeRadius, but splitting only above 1.1 times it (60 and 66
			// by default), so distances in between do not toggle every frame.
			if(!merged && Vector3.Distance(targetA.position, targetB.position) < mergeRadius) {
				merged = true;
				closeCameraGap();
			} else if (merged && Vector3.Distance(targetA.position, targetB.position) > mergeRadius * 1.1f) {
				merged = false;
				createCameraGap();	
				// Left and right roles are reassigned only on a split, so targets that cross while
				// merged swap cameras on the next split.
				assignTargets();
			}
			
			if (!merged) {
				targetPosLeft.x = (leftTarget.position.x) + xOffset;
				targetPosLeft.y = (leftTarget.position.y) + yOffset;
				// The x offset is mirrored, shifting each camera by the same amount in opposite
				// directions.
				targetPosRight.x = (rightTarget.position.x) - xOffset;
				targetPosRight.y = (rightTarget.position.y) + yOffset;
			} else {
				// The cameras are centered half a width either side of the midpoint so their views
				// abut. For example, a midpoint of 100 with width 9 puts them at 95.5 and 104.5.
				targetPosLeft.x = (((leftTarget.position.x + rightTarget.position.x) / 2) - (cameraWidth / 2));
				targetPosLeft.y = ((leftTarget.position.y + rightTarget.position.y) / 2) + yOffset;
				targetPosRight.x = (((leftTarget.position.x + rightTarget.position.x) / 2) + (cameraWidth / 2));
				targetPosRight.y = ((leftTarget.position.y + rightTarget.position.y) / 2) + yOffset;
			}
			
			deltaLeft = targetPosLeft - leftCamera.transform.position;
			deltaRight = targetPosRight - rightCamera.transform.position;
			
			// Slowly shifting towards desired camera placement
			leftCamera.transform.Translate((deltaLeft.x * Time.deltaTime * speed), (deltaLeft.y * Time.deltaTime) * speed, 0f);
			rightCamera.transform.Translate((deltaRight.x * Time.deltaTime * speed), (deltaRight.y * Time.deltaTime) * speed, 0f);
		}
	}
	
	private void assignTargets() {
		if (targetA.position.x < targetB.position.x) {
			leftTarget = targetA;
			rightTarget = targetB;
		} else {
			leftTarget = targetB;
			rightTarget = targetA;
		}
	}
	
	private void createCameraGap() {
		splitLine.SetActive(true);
	}
	
	private void closeCameraGap() {
		splitLine.SetActive(false);
	}
	
	/// <summary>
	/// Nothing sets tracking back to true, so the cameras stay where they are from here on.
	/// </summary>
	public void OnGameOver() {
		stopTracking();
	}
	
	private void stopTracking() {
		tracking = false;
	}
}
