/*
 * Notification that expects an answer: the receiver calls PositiveCallback with a string or
 * NegativeCallback with no argument. The static factories fix the NotificationType for each kind
 * of prompt and decide which fields stay null.
 */
using System;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Events.Notification
{
	public class CallbackNotificationEventArgs : NotificationEventArgs
	{
		/// <summary>
		/// Receives a string from whoever answers; AwaitableCallBackNotification ignores it.
		/// </summary>
		public Action<string> PositiveCallback { get; }
		
		/// <summary>
		/// Null for Failure notifications, so a receiver must check it before invoking it.
		/// </summary>
		public Action NegativeCallback { get; }

		public CallbackNotificationEventArgs(NotificationType statusType,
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

		/// <summary>
		/// Failure has no header and no negative callback; only the positive callback can answer
		/// it.
		/// </summary>
		public static CallbackNotificationEventArgs Failure(
			string failureMessage,
			Action<string> callback)
			=> new CallbackNotificationEventArgs(NotificationType.Failure, failureMessage, null, callback, null);
		
		/// <summary>
		/// YesNo is the only factory here that sets a Header; the others leave it null.
		/// </summary>
		public static CallbackNotificationEventArgs YesNo(
			string message,
			string header,
			Action<string> yesCallback,
			Action noCallback) 
			=> new CallbackNotificationEventArgs(NotificationType.YesNo, message, header, yesCallback, noCallback);
		
		/// <summary>
		/// Keyword, Pin, Unlock and Disconnect differ only in NotificationType: each has a null
		/// header and both callbacks.
		/// </summary>
		public static CallbackNotificationEventArgs Keyword(
			string message,
			Action<string> okCallback, 
			Action cancelCallback) 
			=> new CallbackNotificationEventArgs(NotificationType.KeywordInput, message, null, okCallback, cancelCallback);
		
		public static CallbackNotificationEventArgs Pin(
			string message,
			Action<string> okCallback, 
			Action cancelCallback) 
			=> new CallbackNotificationEventArgs(NotificationType.PinInput, message, null, okCallback, cancelCallback);
		
		public static CallbackNotificationEventArgs Unlock(
			string message,
			Action<string> okCallback, 
			Action cancelCallback) 
			=> new CallbackNotificationEventArgs(NotificationType.Unlock, message, null, okCallback, cancelCallback);
		
		public static CallbackNotificationEventArgs Disconnect(
			string message,
			Action<string> okCallback, 
			Action cancelCallback) 
			=> new CallbackNotificationEventArgs(NotificationType.Disconnect, message, null, okCallback, cancelCallback);
	}
}
