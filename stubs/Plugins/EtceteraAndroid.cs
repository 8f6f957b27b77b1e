// Stand-in for the Prime31 Etcetera plug-in for Android (native dialogs and movies): showAlert reports
// "[dialog] title | message | [positive] [negative]" and keeps the alert open until the host answers it
// with EtceteraAndroid.hostAnswer; playMovie is reported and returns at once (no movie is played).
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		public enum ScalingMode
		{
			AspectFit
		}

		/// <summary>
		/// An alert shown by showAlert and not answered yet.
		/// </summary>
		public class Alert
		{
			public readonly string title;
			public readonly string message;
			public readonly string positiveButton;
			public readonly string negativeButton;

			internal Alert(string title, string message, string positiveButton, string negativeButton)
			{
				this.title = title;
				this.message = message;
				this.positiveButton = positiveButton;
				this.negativeButton = negativeButton;
			}

			public override string ToString()
			{
				return title + " | " + message + " | [" + positiveButton + "] [" + negativeButton + "]";
			}
		}

		/// <summary>
		/// FOR THE HOST AND TESTS: the alert that is open now, or null when none is.
		/// </summary>
		public static Alert openAlert { get; private set; }

		static EtceteraAndroid()
		{
			Engine.onReset += () => openAlert = null;
		}

		public static void showAlert(string title, string message, string positiveButton, string negativeButton)
		{
			// A second alert takes the place of one still open.
			openAlert = new Alert(title, message, positiveButton, negativeButton);
			Engine.report("[dialog] " + openAlert);
		}

		/// <summary>
		/// FOR THE HOST AND TESTS: answers the open alert as the player would. "cancel" (exactly) cancels
		/// it (alertCancelledEvent, as the back key does); the text of one of its buttons presses that
		/// button (alertButtonClickedEvent with the text). Any other text, or no open alert, changes
		/// nothing and returns false.
		/// </summary>
		public static bool hostAnswer(string buttonText)
		{
			Alert alert = openAlert;
			if (alert == null)
			{
				Engine.report("[dialog] no alert is open");
				return false;
			}

			if (buttonText == "cancel")
			{
				openAlert = null;
				Engine.report("[dialog] cancelled: " + alert.title);
				EtceteraAndroidManager.raiseAlertCancelled();
				return true;
			}

			if (buttonText == alert.positiveButton || buttonText == alert.negativeButton)
			{
				openAlert = null;
				Engine.report("[dialog] pressed [" + buttonText + "]: " + alert.title);
				EtceteraAndroidManager.raiseAlertButtonClicked(buttonText);
				return true;
			}

			Engine.report("[dialog] the open alert has no button [" + buttonText + "]");
			return false;
		}

		public static void playMovie(string pathOrUrl, uint bgColor, bool showControls, ScalingMode scalingMode, bool closeOnTouch)
		{
			Engine.report("[dialog] movie " + pathOrUrl + " (" + scalingMode + ", controls " + showControls
				+ ", close on touch " + closeOnTouch + "): not played");
		}
	}

	public class EtceteraAndroidManager : MonoBehaviour
	{
		public static event Action<string> alertButtonClickedEvent;
		public static event Action alertCancelledEvent;

		internal static void raiseAlertButtonClicked(string buttonText)
		{
			if (alertButtonClickedEvent != null) alertButtonClickedEvent(buttonText);
		}

		internal static void raiseAlertCancelled()
		{
			if (alertCancelledEvent != null) alertCancelledEvent();
		}
	}
}
