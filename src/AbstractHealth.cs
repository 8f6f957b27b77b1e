/*
 * Tracks integer health for a game object, clamped to 0..maxHealth by changeHealthBy, which
 * applies damage or healing. When health reaches 0 it broadcasts a die message to every component
 * on the object and its children. The die here answers that message by marking the object dead.
 */
using UnityEngine;

public abstract class AbstractHealth : MonoBehaviour 
{
	public bool isInvulnerable;
	
	public int currentHealth = 0;
	public bool isAlive = true;
	public int maxHealth = 100;

	public virtual void Awake()
	{
		isAlive = true;
		currentHealth = maxHealth;
	}
	
	public virtual void changeHealthBy(int _change)
	{
		if (!isAlive)
			return;
		if (isInvulnerable) 
			return;
		
		if(currentHealth <= 0) // prevent double invocation of die()
			return;
		
		currentHealth += _change;
		currentHealth = Mathf.Clamp(currentHealth,0,maxHealth);
		if(currentHealth <= 0)
		{
			gameObject.BroadcastMessage("die", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual void healToFull()
	{
		// Adds exactly the missing amount, so a dead, invulnerable or zero-health object is not
		// healed, because changeHealthBy returns early for each of those.
		changeHealthBy(maxHealth - currentHealth);
	}
	
	public virtual int getMaxHealth()
	{
		return maxHealth;
	}
	
	public virtual void die()
	{
		if(!isAlive || isInvulnerable)
			return;
		
		isAlive = false;
	}
	
	public virtual void setHealthMultiplier( float _newHealthMultiplier )
	{
		currentHealth = maxHealth = (int)(maxHealth * _newHealthMultiplier);
	}
	
	public virtual void setHealthAddition( int _newAddition )
	{
		currentHealth = maxHealth = (maxHealth + _newAddition);
	}
	
	public virtual void setHealth( int _health )
	{
		currentHealth = maxHealth = _health;
	}
	
	public virtual void setInvulrable( bool _isInvulrable )
	{
		isInvulnerable = _isInvulrable;
	}
}
