/*
 * Notification whose constructor sets only the type Hide, leaving message and header null.
 */
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Events.Notification
{
	public class HideNotificationEventArgs : NotificationEventArgs
	{
		public HideNotificationEventArgs()
		{
			NotificationType = NotificationType.Hide;
		}
	}
}
