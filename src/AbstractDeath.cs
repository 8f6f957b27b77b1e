/*
 * Base for death behaviours; die removes the whole game object.
 */
using UnityEngine;

public abstract class AbstractDeath : MonoBehaviour 
{
	public virtual void die()
	{
		Destroy(gameObject);
	}
}
