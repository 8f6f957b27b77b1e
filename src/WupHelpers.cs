using UnityEngine;
using System.Linq;
using System.Collections.Generic;

//delta time regardless of timescale, 
//when using regular time.deltatime and timescale it feels weird
public class ConstantTime : MonoBehaviour 
{
    /// <summary>
    /// These statics update only while a ConstantTime component is active; until then deltaTime is
    /// 0.
    /// </summary>
    static float m_scaleModifier = 1f;
    static float m_deltaTime;

    public static float deltaTime
    {
        get
        {
            return m_deltaTime;
        }
    }

    public static float scaleModifier
    {
    	get
    	{
    		return m_scaleModifier;
    	}
    }

    //Unity internal method that gets called every frame
    void Update()
    {
        // Example: at timeScale 0.5 the modifier is 2, so a scaled delta of 0.008 becomes 0.016.
        m_scaleModifier = 1 / Time.timeScale;
        // At timeScale 0 the scaled delta is 0 and the modifier infinite, so the unscaled delta is taken.
        m_deltaTime = Time.timeScale > 0 ? Time.deltaTime * m_scaleModifier : Time.unscaledDeltaTime;
    }
}


public class ShuffleBag<T>
{
	List<T> items;
	
	int cursorMax;
	int cursorCurrent;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="ShuffleBag`1"/> class.
	/// </summary>
	/// <param name='_size'>
	/// Initial amount of items in bag
	/// </param>
	public ShuffleBag( int _size = 20 )
	{
		// _size only sets capacity; the bag starts empty and needs Add before getNext.
		items = new List<T>(_size);
	}
	
	public ShuffleBag( T[] _array )
	{
		items = new List<T>( _array );
		shuffleAll();
	}

    public void shuffleAll()
    {
        items = new List<T>(ArrayTools.shuffleArray( items.ToArray() ));
        ResetCursor();
    }
	
	/**
	 * Adds more items to the bag
	 */
	public void Add( T _object, int _quantity )
	{
		for (int i = 0; i < _quantity; i++)
		{
			items.Add( _object );
		}
		
		// Adding resets the cursor, so a fresh draw cycle starts.
		ResetCursor();
	}
	
	private void ResetCursor()
	{
		cursorMax = items.Count - 1;
		cursorCurrent = cursorMax;
	}
	
	public T getNext()
	{
		if( cursorCurrent < 1 )
		{
			ResetCursor();
			return items[0];
		}
		
		// Random.Range with ints excludes the maximum, so the draw is taken from the slots below
		// the cursor. The drawn item is then swapped behind the cursor, and each cycle returns
		// every slot once.
		int rnd = Random.Range( 0, cursorCurrent );
		T item = items[rnd];
		items[rnd] = items[cursorCurrent];
		items[cursorCurrent] = item;
		
		cursorCurrent--; 
		
		return item;
	}
	
}
