/*
 * Declares alert events and empty alert and activity-indicator methods, so every call here does
 * nothing and neither event is raised in this class.
 */
using UnityEngine;

public static class UIKit
{
	public static event System.Action<string> alertButtonClickedEvent;
	
	public static event System.Action alertCancelledEvent;
	
	
	public static void alertView( string title, string message, string cancelButtonTitle )
	{
	}
	
	
	public static void alertView( string title, string message, string cancelButtonTitle, string positiveButtonTitle )
	{
	}


	public static void StartUIActivityIndicatorView( string title )
	{
	}
	
	
	public static void StopUIActivityIndicatorView()
	{
	}
}
