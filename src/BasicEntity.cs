/*
 * Base IEntityLogic implementation whose init, update, collision and touch hooks do nothing until
 * a subclass overrides them, while destroy removes the entity from its engine by id.
 */
using UnityEngine;

public class BasicEntity : IEntityLogic
{
	public int		m_entityId;
	public FEntityEngine    m_entityEngine;
	
	public int entityId
	{
		get { return this.m_entityId; }
		set { this.m_entityId = value; }
	}

	public FEntityEngine entityEngine
	{
		get { return this.m_entityEngine; }
		set { this.m_entityEngine = value; }
	}

	
	// Use this for initialization
	public virtual void init()
	{
		
	}
	
	

	// Update is called once per frame
	public virtual void update()
	{

	}

	public virtual void destroy()
	{
		// Needs entityEngine and entityId set first; with no engine assigned this throws
		// NullReferenceException.
		m_entityEngine.removeEntity( m_entityId );
	}

    public virtual void handleCollision(FCollision collision, int separator)
    {

    }

    public virtual void handleTouch( TouchEventType eventType, bool touchStartedFromInside, int touchId )
    {

    }
}
