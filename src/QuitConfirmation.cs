/*
 * Lets the Android back button open a Quit/Cancel dialog while a static flag allows it. A press
 * detaches the back-button handler, listens for the alert's outcome and shows the alert; both
 * outcome handlers detach from the alert, then Quit exits and any other answer re-arms the back
 * button after a forced cooldown.
 */
using UnityEngine;
using Prime31;

public static class QuitConfirmation
{
	private static bool isQuittingEnabled = false;

	public static bool isQuitEnabled() { return isQuittingEnabled; }

	public static void enableQuittingWithBackButton()
	{
		if(isQuittingEnabled) return;

		isQuittingEnabled = true;

		// Removing before adding keeps a single subscription if the handler was already attached
		// once.
		AndroidBackButton.onPressEvent -= onBackButtonPress;
		AndroidBackButton.onPressEvent += onBackButtonPress;
	}

	public static void disableQuittingWithBackButton()
	{
		// The handler stays subscribed; presses just return early until quitting is enabled again.
		isQuittingEnabled = false;
	}

	private static void onBackButtonPress()
	{
		if(!isQuittingEnabled)
		{
			return;
		}

		AndroidBackButton.onPressEvent -= onBackButtonPress;
		EtceteraAndroidManager.alertButtonClickedEvent += quitDialogHandling;
		EtceteraAndroidManager.alertCancelledEvent += quitDialogCancelHandling;
		EtceteraAndroid.showAlert("Quit the game", "Are you sure?", "Quit", "Cancel");
	}

	private static void quitDialogCancelHandling()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= quitDialogHandling;
		EtceteraAndroidManager.alertCancelledEvent -= quitDialogCancelHandling;

		// A cancelled alert goes down the non-Quit branch, so the back button is re-armed.
		quitDialogHandling("Cancel");
	}

	private static void quitDialogHandling(string _dialogButtonSelected)
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= quitDialogHandling;
		EtceteraAndroidManager.alertCancelledEvent -= quitDialogCancelHandling;

		if(_dialogButtonSelected == "Quit") {
			Application.Quit();
		} else {
			AndroidBackButton.activateForcedCooldown();
			AndroidBackButton.onPressEvent -= onBackButtonPress;
			AndroidBackButton.onPressEvent += onBackButtonPress;
		}
	}
}
