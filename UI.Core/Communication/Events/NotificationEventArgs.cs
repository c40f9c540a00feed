/*
 * Carries one UI notification: its kind, a message, and for prompting kinds an optional header and
 * callbacks. Instances come only from the static factories because both constructors are private,
 * and the private setters are assigned only in those constructors. Success, Info, Coordinates and
 * the one-argument Failure use the short constructor, which leaves Header and both callbacks null.
 * The other factories fill the callbacks but may still leave Header or NegativeCallback null, so
 * receivers cannot assume every callback is present.
 */
using System;

namespace UI.Core.Communication.Events
{
	public class NotificationEventArgs : EventArgs
	{
		public NotificationType NotificationType { get; private set; }

		public Action<string> PositiveCallback { get; private set; }

		public Action NegativeCallback { get; private set; }

		public string Message { get; private set; }

		public string Header { get; private set; }

		private NotificationEventArgs(NotificationType statusType, string message)
		{
			NotificationType = statusType;
			Message = message;
		}
		private NotificationEventArgs(
			NotificationType statusType, 
			string message,
			string header, 
			Action<string> positiveCallback,
			Action negativeCallback)
		{
			NotificationType = statusType;
			Message = message;
			Header = header;
			PositiveCallback = positiveCallback;
			NegativeCallback = negativeCallback;
		}

		public static NotificationEventArgs Success(string successMessage)
		{
			return new NotificationEventArgs(NotificationType.Success, successMessage);
		}
		public static NotificationEventArgs Failure(string failureMessage)
		{
			return (new NotificationEventArgs(NotificationType.Failure, failureMessage));
		}
		/// <summary>
		/// Sets only the string-taking positive callback; Header and NegativeCallback stay null.
		/// </summary>
		public static NotificationEventArgs Failure(string failureMessage, Action<string> callback)
		{
			return (new NotificationEventArgs(NotificationType.Failure, failureMessage, null, callback, null));
		}
		public static NotificationEventArgs Info(string infoMessage)
		{
			return new NotificationEventArgs(NotificationType.Info, infoMessage);
		}
		/// <summary>
		/// Only YesNo sets Header; the yes callback receives a string, the no callback receives
		/// nothing.
		/// </summary>
		public static NotificationEventArgs YesNo(string message, string header, Action<string> yesCallback, Action noCallback)
		{
			return new NotificationEventArgs(NotificationType.YesNo, message, header, yesCallback, noCallback);
		}
		/// <summary>
		/// Keyword, Unlock and Disconnect have the same shape: no header, an OK callback taking a
		/// string and a parameterless cancel callback.
		/// </summary>
		public static NotificationEventArgs Keyword(string message, Action<string> okCallback, Action cancelCallback)
		{
			return new NotificationEventArgs(NotificationType.KeywordInput, message, null, okCallback, cancelCallback);
		}
		public static NotificationEventArgs Unlock(string message, Action<string> okCallback, Action cancelCallback)
		{
			return new NotificationEventArgs(NotificationType.Unlock, message, null, okCallback, cancelCallback);
		}
		public static NotificationEventArgs Disconnect(string message, Action<string> okCallback, Action cancelCallback)
		{
			return new NotificationEventArgs(NotificationType.Disconnect, message, null, okCallback, cancelCallback);
		}
		/// <summary>
		/// The coordinate text travels in Message; no callbacks are attached.
		/// </summary>
		public static NotificationEventArgs Coordinates(string coordinates)
		{
			return new NotificationEventArgs(NotificationType.Coordinates, coordinates);
		}


	}
}
