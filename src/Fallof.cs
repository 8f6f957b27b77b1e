/*
 * Turns a FallofType's integer value into a fraction, e.g. 50 into 0.5. getFallof blends from that
 * fraction at distance 0 to 1 at distance 1.
 */
using UnityEngine;

public static class Fallof 
{	
	public static float getFallOffToValue(FallofType _type, float _distance, float _value)
	{
		float fallof = getFallof(_type, _distance);
		
		return fallof * _value;
	}
	
	public static float getFallof(FallofType _type, float distance)
	{
		return Mathf.Lerp(getFallofMultiplier(_type), 1f, distance);
	}

	public static float getFallofMultiplier(FallofType _t)
	{
		int val = (int)_t;
		float valFloat = val;
		return valFloat / 100;
	}
}
