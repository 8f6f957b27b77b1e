using UnityEngine;

public static class ArrayTools {



	/// <summary>
	/// Rotations cannot be paired with arithmetic operations, only with other Quaternions.
	/// You can however manipulate the Euler angles of a rotation:
	/// theRotation.setRotation(theQuaternion.eulerAngles + Vector3(360, 0, 0));
	/// </summary>
	public static Quaternion getRandomRotationInZXPlane() {

		var rot = Random.rotation;
		var randRot = rot.eulerAngles;
		// Keeping only the yaw gives a random heading flat on the ground.
		randRot.z = 0;
		randRot.x = 0;

		return Quaternion.Euler(randRot);
	}

	public static Quaternion getRotationToTargetPointInZXPlane(Vector3 _fromPosition, Vector3 _targetPoint) {

		var relVec = _targetPoint - _fromPosition;
		// Dropping height keeps the rotation level; equal points give a zero vector and identity.
		relVec.y = 0;
		return Quaternion.LookRotation(relVec);
	}
	
	// These are mainly used for the shuffeling the room order.
	public static T[] shuffleArray<T>(T[] array) {

		// Fisher-Yates in place: the passed array is changed and returned, not copied.
		for (var i = array.Length; i > 1; i--) {
			var randInd = Random.Range(0, i);
			var val = array[randInd];
			array[randInd] = array[i-1];
			array[i - 1] = val;
		}
		
		return array;
	}

	public static T getRandomFromArray<T>(T[] array) {

		return array[Random.Range(0, array.Length)];
	}
}
