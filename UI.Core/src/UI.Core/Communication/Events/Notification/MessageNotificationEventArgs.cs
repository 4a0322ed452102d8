/*
 * Plain text notification: a NotificationType with a Message and no Header or callbacks. The
 * factories produce the Success, Failure, Info and Coordinates types.
 */
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Events.Notification
{
	public class MessageNotificationEventArgs : NotificationEventArgs
	{
		public MessageNotificationEventArgs(NotificationType statusType, string message)
		{
			// Header is left null, so a receiver has only the type and the message.
			NotificationType = statusType;
			Message = message;
		}

		public static MessageNotificationEventArgs Success(string successMessage)
			=> new MessageNotificationEventArgs(NotificationType.Success, successMessage);

		public static MessageNotificationEventArgs Failure(string failureMessage)
			=> new MessageNotificationEventArgs(NotificationType.Failure, failureMessage);

		public static MessageNotificationEventArgs Info(string infoMessage)
			=> new MessageNotificationEventArgs(NotificationType.Info, infoMessage);
		
		/// <summary>
		/// Coordinates reuses Message to carry the coordinate text instead of a user message.
		/// </summary>
		public static MessageNotificationEventArgs Coordinates(string coordinates)
			=> new MessageNotificationEventArgs(NotificationType.Coordinates, coordinates);

	}
}
