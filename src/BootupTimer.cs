/*
 * Measures elapsed milliseconds with one shared Stopwatch: start creates it on first use and
 * starts or resumes it, and getTime reads it, returning 0 before any start. end stops it and logs
 * the total, and a later start resumes the accumulated time rather than resetting it.
 */
using UnityEngine;

using System.Diagnostics;

/// <summary>
/// Just a handy tool for measuring loadings times
/// </summary>
public static class BootupTimer
{
	private static Stopwatch stopwatch;

	public static void	start()
	{
		if( BootupTimer.stopwatch == null )
		{
			BootupTimer.stopwatch	= new Stopwatch();
		}
		BootupTimer.stopwatch.Start();
	}
	
	public static long getTime()
	{
		long retVal = 0;
		
		if( BootupTimer.stopwatch != null )
		{
			retVal = stopwatch.ElapsedMilliseconds;
		}
		
		return retVal;
	}

	public static void	end()
	{
		if( BootupTimer.stopwatch == null )
		{
			return;
		}
		BootupTimer.stopwatch.Stop();
		UnityEngine.Debug.LogWarning( "!!!!!!!!!!! TIME TAKEN: "+BootupTimer.stopwatch.ElapsedMilliseconds );
	}

}
