/*
 * Maps a part's particle type to a pooled effect name and asks DamageParticlePool to play it. The
 * effect plays either at a given position or at a point above this object worked out from its
 * collider.
 */
using UnityEngine;

public class DamageParticles : MonoBehaviour
{
	public enum ParticleType
	{
		Wall,
		White,
		Grey,
		LightGrey,
		Wood,
		Red
	}
	
	static int currentActiveEmiters = 0;
	[SerializeField]
	private ParticleType myType;
	
	private bool fromCenter = false;
	
	private float yVector;
	
	public void setParticles(ParticleType _t, bool _fromCenter = false)
	{
		fromCenter = _fromCenter;
		myType = _t;
	}
	
	public void explodeParticles(Vector3 position)
	{
		DamageParticlePool.Execute(getEffectName(this.myType), position);
	}
	
	/// <summary>
	/// Without a collider the effect plays at the transform position. With a collider, fromCenter
	/// lifts it by half the collider height; otherwise it is lifted by the full height.
	/// </summary>
	public void explodeParticles()
	{
		Vector3 position = transform.position;
		
		if (fromCenter)
		{
			if (gameObject.collider != null)
			{
				position.y = position.y + gameObject.collider.bounds.extents.y;
			}
		}
		else
		{
			if (gameObject.collider != null)
			{
				position.y = position.y + gameObject.collider.bounds.extents.y*2f;
			}
		}
		
		DamageParticlePool.Execute(getEffectName(this.myType), position);
	}
	
	public static void removeActiveEmmiter()
	{
		currentActiveEmiters--;
		
		if ( currentActiveEmiters < 0 )
			currentActiveEmiters = 0;
	}
	
	/// <summary>
	/// Any value not listed falls back to the turquoise effect, the same name used for Wall.
	/// </summary>
	static string getEffectName(ParticleType _t)
	{
		switch (_t)
		{
		case ParticleType.Grey:
			return "ParticleHit_DarkGrey";
		case ParticleType.White:
			return "ParticleHit_White";
		case ParticleType.Wall:
			return "ParticleHit_Turquoise";
		case ParticleType.Wood:
			return "ParticleHit_Wood";
		case ParticleType.LightGrey:
			return "ParticleHit_Grey";
		case ParticleType.Red:
			return "ParticleHit_Red";
		}
		return "ParticleHit_Turquoise";
	}
}
