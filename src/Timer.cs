using UnityEngine;

/**
 * Used with delegates to fire an event when the timer has reached zero
 * can hold multiple listeners
 * can loop
 */ 
public class Timer : MonoBehaviour
{
	public static event System.Action globalPauseEvent;
	public static event System.Action globalResumeEvent;
	
	public event System.Action timerReachedZero;
	
	public bool isLooping;
	public float timeLeft{ get; private set; }
	public bool running{ get; private set; }
	
	private bool paused = false;
	private bool m_globallyPauseable = false;
	private float lastTimerWait;
	int timerSetOnFrame;
	
	public bool globallyPauseable
	{
		get
		{
			return m_globallyPauseable;	
		}
		set
		{
			m_globallyPauseable = value;
			// Removing before adding keeps at most one subscription. Removing a delegate that is
			// not subscribed does nothing, and delegates built from the same method and target
			// compare equal.
			globalPauseEvent -= new System.Action( pause );
			globalResumeEvent -= new System.Action( resume );
			
			if( m_globallyPauseable )
			{
				// A paused timer waits for resume and a running one waits for pause, so each timer
				// listens to only one global event.
				if( paused )
				{
					Timer.globalResumeEvent += new System.Action( resume );
				}
				else Timer.globalPauseEvent += new System.Action( pause );
			}
		}
	}
	
	/**
	 * pause all Timers currently running
	 */
	public static void globalPause()
	{
		if( globalPauseEvent != null ) globalPauseEvent();
	}
	
	/**
	 * Resumes all paused Timers
	 */
	public static void globalResume()
	{
		if( globalResumeEvent != null ) globalResumeEvent();
	}
	
	/**
	 * Creates a new Timer instance with its own game object
	 */
	public static Timer create()
	{
		GameObject hostObject = new GameObject("Timer");
		return hostObject.AddComponent<Timer>();		
	}
	
	public static Timer doThisAndSelfDestruct( float _timerDuration = -1, System.Action _onCompleteCallback = null )
	{
		// Returns null and creates no object when the callback is missing or the duration is zero
		// or negative.
		if( _onCompleteCallback == null || _timerDuration <= 0 ) return null;
		
		GameObject hostObject = new GameObject("Timer");
		Timer timer = hostObject.AddComponent<Timer>();
		System.Action finalCallback = () =>
		{
			_onCompleteCallback();
			// Destroying the host runs OnDestroy, which unsubscribes the timer from the global
			// events.
			Destroy(hostObject);
		};	
		
		timer.setTimer( _timerDuration, finalCallback );
		
		return timer;
	}

	//Unity internal method that gets called when gameobject is instanciated
	public void Awake()
	{
		this.paused = false;
		this.running = false;
		
		// Every timer subscribes to global pause here, whatever globallyPauseable is set to.
		Timer.globalPauseEvent -= new System.Action( pause );
		Timer.globalPauseEvent += new System.Action( pause );
	}
	
	
	//Unity internal method that gets called every frame
	public void Update()
	{
		if( this.paused ) return;
		if( this.running == false ) return;
		
		// Counts scaled time, so Time.timeScale slows the timer and 0 halts it. Overshoot past
		// zero is dropped when a loop restarts.
		this.timeLeft -= Time.deltaTime;
		
		if( this.timeLeft <= 0 )
		{
			// running is cleared before the listeners run, so a listener can call setTimer to
			// restart the timer.
			this.running = false;
			if( this.timerReachedZero != null )
				this.timerReachedZero();
			
			
			//this stops infinite loops with delayed frame calls ( FEntityEngine.delayedTimerWorkOn... )
			if( Time.frameCount != timerSetOnFrame )
			{
				if( this.isLooping )
				{
					this.timeLeft = this.lastTimerWait;
					this.running = true;
				}
				else
				{
					//remove events, circular references, tricky
					//could make infinite loops by either delayed frame calls or in setTimer,
					//with callback() (async) without being delayed by frames
					timerReachedZero = null;
				}
			}	
		}	
	}
	
	/**
	 * Resets everything and removes listeners, preparing it for re-use
	 * stops current timer
	 */
	public void resetClear()
	{
		this.timerReachedZero = null;
		this.isLooping = false;
		this.running = false;
		this.paused = false;
	}
	
	/**
	 * Starts the timer. when the timer reaches zero it calls its listeners
	 * automatic looping
	 */
	public void setTimer( float _timerWait, System.Action _eventListener, bool _autoLoop = false  )
	{
		//avoid infinite loops, used by delayed timers in FEntityEngine.cs
		timerSetOnFrame = Time.frameCount;
		
		this.timerReachedZero = null; //remove circular references
		this.timerReachedZero += _eventListener; 
		this.timeLeft = _timerWait; 
		this.lastTimerWait = _timerWait;
		this.isLooping = _autoLoop;
		this.running = true;
	}
	
	//Suspends the timer. (doesnt count down when called)
	public void pause()
	{
		Timer.globalPauseEvent -= new System.Action( pause );
		Timer.globalResumeEvent -= new System.Action( resume );
		
		Timer.globalResumeEvent += new System.Action( resume );
		this.paused = true;
	}
	
	
	
	//Resume the timer (countdown will resume)
	public void resume()
	{
		Timer.globalResumeEvent -= new System.Action( resume );
		Timer.globalPauseEvent -= new System.Action( pause );
		
		Timer.globalPauseEvent += new System.Action( pause );
		this.paused = false;
	}
	
	
	//Properly destroys and disposes of the timer
	public void destroy()
	{	
		Timer.globalPauseEvent -= new System.Action( pause );
		Timer.globalResumeEvent -= new System.Action( resume );
		
		this.running = false; //stops the timer
		
		//almost a circular reference...(not really, different classes, and one is a container, but patches memory leak)
		this.timerReachedZero = null; 
		
		Destroy( this.gameObject ); //destroys the timer
	}
	
	//Unity internal method that gets called when an instance gets destroyed.
	//Used to properly clean up eventlisteners, destroying Unity game objects
	//does not dispose of delegates, which can get messy if not handled correctly
	public void OnDestroy()
	{
		// Static events keep a reference to this component, so it must unsubscribe when Unity
		// destroys it.
		this.destroy();	
	}
}
