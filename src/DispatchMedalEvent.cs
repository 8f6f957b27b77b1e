/*
 * Dispatches a medal event built by Set and punches the object's scale. Set must run first, since
 * DispatchEvent sends the same stored object on every call.
 */
using UnityEngine;

public class DispatchMedalEvent : MonoBehaviour 
{
	PEventObject m_event;
	Vector3 bounceScale = new Vector3(0.1f, 0.07f, 0);
	float duration = 1;


	public void Set(Transform _positioning, BuzzType _buzzType)
	{
		m_event = new MedalPressedPEventObject(PEvent.BuzzEffects, _buzzType, string.Empty, _positioning);
	}

	public void DispatchEvent(Button3D _button)
	{
		Lantalin.dispatchEvent(m_event);

		PunchScale();
	}

	public void SetScale(Vector3 _scale)
	{
		bounceScale = _scale;
	}

	public void SetDuration(float _duration)
	{
		duration = _duration;
	}

	public void PunchScale()
	{
		iTween.PunchScale(gameObject, bounceScale, duration);
	}

	public void OnDestroy()
	{
		// Stops any punch tween still running on this object.
		iTween.Stop(gameObject);
	}
}
