/*
 * Abstract base for notifications; its three properties are public and settable, and subclasses
 * fill them in their constructors.
 */
using System;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Events.Notification
{
	public abstract class NotificationEventArgs : EventArgs
	{
		public NotificationType NotificationType { get; set; }

		public string Message { get; set; }
		
		public string Header { get; set; }
		
	}
}
