/*
 * Moves the camera smoothly toward a follow target outside frenzy, limiting how far it chases and
 * lowering a look point when the target drops; it aims at that point each LateUpdate. Frenzy
 * events detach the follow target under the camera, then restore its parent and local position.
 */
using UnityEngine;

/// <summary>
/// The third person camera rotates around the target of the player. The look-point heights a bit behind the player.
/// </summary>
[RequireComponent(typeof(Camera))]
public class FpsCameratarget : MonoBehaviour {

	[SerializeField]
	Transform lookTarget;
	[SerializeField]
	Transform movetarget;

	Transform positionTargetParent;

	Vector3 velocity;
	Vector3 localPosition;
	Vector3 originalLocal;

	float euler;
	float lookTargetOriginalY;
	float lookTargetY;
	float smoothTime = 0.07f;


	void Awake() {

		euler = transform.eulerAngles.y;

		localPosition = movetarget.localPosition;
		positionTargetParent = movetarget.parent;
		
		originalLocal = transform.localPosition;

		Frenzy.FrenzyStarted += onFrenzyEnter;
		Frenzy.FrenzyEnded += onFrenzyEnd;
	}

	void Start() {
		lookTargetOriginalY = lookTarget.localPosition.y;

	}

	// Stop following. Seagulls must be the target now.
	void onFrenzyEnter() {

		Vector3 lookLocalPosition = lookTarget.localPosition;
		lookLocalPosition.y = lookTargetOriginalY;
		lookTarget.localPosition = lookLocalPosition;

		movetarget.parent = transform;
		movetarget.localPosition = Vector3.zero;
		transform.localPosition = originalLocal;
	}


	void onFrenzyEnd() {
		
		movetarget.parent = positionTargetParent;
		movetarget.localPosition = localPosition;
	}
	
	void Update () {

		if (!Frenzy.isInFrenzy()) {
			
			Vector3 theTarget = relativemovementOfTarget();
	
			Vector3 lookLocalPosition = lookTarget.localPosition;
			// lookTargetY is set each frame by relativemovementOfTarget, then overwritten with the
			// lerped height, easing the look point at a rate of five times the frame time.
			lookLocalPosition.y = lookTargetY = Mathf.Lerp(lookLocalPosition.y, lookTargetY, Time.deltaTime*5);
			lookTarget.localPosition = lookLocalPosition;
				
			// Position behind the Plate Mate's origin
			transform.position = Vector3.SmoothDamp(transform.position,  theTarget, ref velocity, smoothTime);
		}
	}

	Vector3 relativemovementOfTarget() {
		var localTarget = transform.InverseTransformPoint(movetarget.position);
		// Caps the target's camera-space offset, so a target 1 unit ahead counts as 0.4 and the
		// damping goal stays near the camera.
		localTarget.z = Mathf.Clamp(localTarget.z, -.4f, .4f);
		localTarget.x = Mathf.Clamp(localTarget.x, -.3f, .3f);

		Vector3 lookLocalPosition = lookTarget.localPosition;

		if (localTarget.y < 0) {
			// Only a target below the camera lowers the look point: a target 0.5 below gives an
			// offset of -0.65.
			lookTargetY = lookTargetOriginalY + localTarget.y*1.3f;
		} else {
			lookTargetY= lookTargetOriginalY;
		}

		localTarget.y = 0;

		return transform.TransformPoint(localTarget);
	}

	void LateUpdate() {
		transform.LookAt(lookTarget.position);
	}



	void OnDestroy() {
		Frenzy.FrenzyStarted -= onFrenzyEnter;
		Frenzy.FrenzyEnded -= onFrenzyEnd;
	}
}
