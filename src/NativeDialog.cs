/*
 * Wraps a native Android alert with two buttons and reports the choice through positiveEvent or
 * negativeEvent. While the alert is up, touch handling is turned off and the Android back-button
 * callback is parked in backButtonCallbackOnHold. Both are restored when a button is pressed or
 * the alert is cancelled. The handlers are added on each show call and removed by whichever result
 * arrives first.
 */
using System;
using Prime31;

public class NativeDialog
{
	private const string DEFAULT_CONFIRMATION_POSITIVE = "OK";
	private const string DEFAULT_CONFIRMATION_NEGATIVE = "Cancel";
	private string positive;
	private string negative;
	private Action backButtonCallbackOnHold;

	
	public NativeDialog(string _positiveButton = DEFAULT_CONFIRMATION_POSITIVE,string _negativeButton = DEFAULT_CONFIRMATION_NEGATIVE)
	{
		positive = _positiveButton;
		negative = _negativeButton;
	}
	
	
	
	public void show (string _title, string _message)
	{
			
		showDialog(_title, _message, positive, negative);
	}
	
	private void showDialog(string _title, string _message, string _positive, string _negative)
	{
		Lantalin.updateTouches = false;
		backButtonCallbackOnHold = AndroidBackButton.onPressCallback;
		AndroidBackButton.onPressCallback = null;
		EtceteraAndroidManager.alertButtonClickedEvent += optionSelectedHandler;
		EtceteraAndroidManager.alertCancelledEvent += confirmationCancelled;
		EtceteraAndroid.showAlert(_title,_message,_positive,_negative);
	}
	
	
	private void optionSelectedHandler(string _button)
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= optionSelectedHandler;
		EtceteraAndroidManager.alertCancelledEvent -= confirmationCancelled;
		
		// The parked callback is put back only if nothing else set one meanwhile, so a newer
		// callback is not overwritten.
		if(AndroidBackButton.onPressCallback==null && backButtonCallbackOnHold!=null)
		{
			AndroidBackButton.onPressCallback = backButtonCallbackOnHold;
		}
		
		// The button is identified by comparing its label text, so identical positive and negative
		// labels would both read as positive.
		if(_button == positive)
		{
			confirmationOK();
		}else{
			
			confirmationCancelled();
		}
	}
	
	
	public event Action positiveEvent;
	public event Action negativeEvent;
	
	private void confirmationOK()
	{
		if(positiveEvent!=null) positiveEvent();
		
		Lantalin.updateTouches = true;
	}
	
	private void confirmationCancelled()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= optionSelectedHandler;
		EtceteraAndroidManager.alertCancelledEvent -= confirmationCancelled;
		
		if(AndroidBackButton.onPressCallback==null && backButtonCallbackOnHold!=null)
		{
			AndroidBackButton.onPressCallback = backButtonCallbackOnHold;
		}
		
		if(negativeEvent!=null) negativeEvent();
		
		Lantalin.updateTouches = true;
	}
}
