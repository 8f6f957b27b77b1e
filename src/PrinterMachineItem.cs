using UnityEngine;

[ExecuteInEditMode]
public class PrinterMachineItem : MonoBehaviour {

	[SerializeField]
	int rotationAngleMode;
	public bool rotateNow;

	void Awake() {
		// Zero would divide by zero in rotateToNext, so it falls back to 1-degree steps.
		if (rotationAngleMode == 0)
			rotationAngleMode = 1;
	}

	// Called from the script. Set the angle of this item and the child items to face the next direction.
	public void rotateToNext() {
		var randomAngle = Random.Range(0, 360);

		// round the rotation to the nearest angleMode.
		var steps = (float)randomAngle/rotationAngleMode;
		var roundedAngle = Mathf.RoundToInt(steps)*rotationAngleMode;

		setRotation(roundedAngle);
	}

	void setRotation(int angle) {
		transform.localEulerAngles = new Vector3(0, angle, 0);
	}

}
