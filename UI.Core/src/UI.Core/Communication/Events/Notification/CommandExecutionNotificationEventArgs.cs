/*
 * Notification that hands an AsyncCommand to the receiver, tagged with a capture or file-transfer
 * NotificationType. The constructor is private, so instances come only from the six factories,
 * each fixing one type; Message and Header stay null.
 */
using Jalterex.WPF.Base;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Events.Notification
{
	public class CommandExecutionNotificationEventArgs : NotificationEventArgs
	{
		private CommandExecutionNotificationEventArgs(NotificationType notificationType, AsyncCommand command)
		{
			Command = command;
			NotificationType = notificationType;
		}
		
		/// <summary>
		/// The setter is public, so a receiver can replace or clear the command after creation; the
		/// factories set it once.
		/// </summary>
		public AsyncCommand Command { get; set; }
		
		/// <summary>
		/// LogCapture, DumpCapture and AccCapture differ only in NotificationType; the given
		/// command object is stored as is, not wrapped.
		/// </summary>
		public static CommandExecutionNotificationEventArgs LogCapture(AsyncCommand asyncCommand)
			=> new CommandExecutionNotificationEventArgs(NotificationType.LogCapture, asyncCommand);
		
		public static CommandExecutionNotificationEventArgs DumpCapture(AsyncCommand asyncCommand)
			=> new CommandExecutionNotificationEventArgs(NotificationType.DumpCapture, asyncCommand);
		
		public static CommandExecutionNotificationEventArgs AccCapture(AsyncCommand asyncCommand)
			=> new CommandExecutionNotificationEventArgs(NotificationType.AccCapture, asyncCommand);
		
		public static CommandExecutionNotificationEventArgs FilesUploading(AsyncCommand asyncCommand)
			=> new CommandExecutionNotificationEventArgs(NotificationType.FilesUploading, asyncCommand);
		
		public static CommandExecutionNotificationEventArgs FilesDownloading(AsyncCommand asyncCommand)
			=> new CommandExecutionNotificationEventArgs(NotificationType.FilesDownloading, asyncCommand);
		
		public static CommandExecutionNotificationEventArgs FilesDeleting(AsyncCommand asyncCommand)
			=> new CommandExecutionNotificationEventArgs(NotificationType.FilesDeleting, asyncCommand);
	}
}
