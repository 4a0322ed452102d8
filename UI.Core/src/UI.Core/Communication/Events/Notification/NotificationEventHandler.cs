/*
 * Callback signature for notification events that carry NotificationEventArgs.
 */
namespace UI.Core.Communication.Events.Notification
{
    public delegate void NotificationEventHandler(object sender, NotificationEventArgs e);
}
