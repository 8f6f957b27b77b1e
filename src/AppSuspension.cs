using UnityEngine;

/// <summary>
/// Gives a clear indication of when the app is being suspended and returned to.
/// 
/// If big or/and high frequency functionality is needed, forgo using this proxy system and instead use Unity's OnApplicationPause()
/// </summary>
public class AppSuspension : MonoBehaviour
{
	/// <summary>
	/// Focus and pause callbacks can both fire for one transition; this flag makes each event fire
	/// once per change.
	/// </summary>
	private bool appIsActive			= true;
	
    public static event System.Action suspendingAppEvent;
    public static event System.Action resumingAppEvent;
	
	void OnApplicationFocus( bool _hasFocus )
	{
		if( _hasFocus == true )
		{
			this.backInApp();
		}
		else
		{
			this.leavingApp();
		}
	}
	
	void OnApplicationPause( bool _paused )
	{
		if( _paused == true )
		{
			this.leavingApp();
		}
		else
		{
			this.backInApp();
		}
	}
	
	private void leavingApp()
	{
		if( this.appIsActive == false )
		{
			return;
		}
		
		this.appIsActive = false;
		if( suspendingAppEvent != null )
		{
			suspendingAppEvent();
		}
	}
	
	private void backInApp()
	{
		if( this.appIsActive == true )
		{
			return;
		}
		
		this.appIsActive	= true;
		if( resumingAppEvent != null )
		{
			resumingAppEvent();
		}
	}
}
