using UnityEngine;

/// <summary>
/// One-shot effects by type. Each type is the prefab of the same name in EffectLibrary's "Effects"
/// folder; limits are overridden so that an effect always shows.
/// </summary>
public static class VisualEffects
{
	public enum OneShotEffectType
	{
		weaponStars,
		xploTransition
	}
	
	public static void CreateEffect( OneShotEffectType _type, Vector3 _position )
	{
		GameObject effect = EffectLibrary.getObject( _type.ToString(), _position, true );
		OneShotExplosion explosion = effect.GetComponent<OneShotExplosion>();
		
		if ( explosion != null ) explosion.Activate( _position );
	}
	
	/// <summary>
	/// The point is a viewport point; the effect goes to that point in the 2D camera's view, on
	/// the 2D layer.
	/// </summary>
	public static void CreateT2DEffect( OneShotEffectType _type, Vector2 _viewportPoint )
	{
		Vector3 position = Camera.main.ViewportToWorldPoint( new Vector3( _viewportPoint.x, _viewportPoint.y, 1 ) );
		GameObject effect = EffectLibrary.getObject( _type.ToString(), position, true );
		effect.layer = 8;
	}
}
