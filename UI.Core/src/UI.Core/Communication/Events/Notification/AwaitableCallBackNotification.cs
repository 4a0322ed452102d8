/*
 * Turns a callback-style notification into an awaitable Result: Start sends
 * CallbackNotificationEventArgs through the Messenger singleton and waits for the receiver to call
 * one of its callbacks.
 */
using System.Threading.Tasks;
using UI.Core.EventMessenger;
using UI.Core.Helpers.Enums;
using Jalterex.Functional;

namespace UI.Core.Communication.Events.Notification
{
	public class AwaitableCallBackNotification : IAwaitableCallBackNotification
	{
		public async Task<Result> Start(NotificationType notificationType, string message, string header)
		{
			// Only the two callbacks complete this source, so the task stays pending until one of
			// them runs.
			var taskCompletionSource = new TaskCompletionSource<Result>();
			
			Messenger.Instance.Send(new CallbackNotificationEventArgs(notificationType, message, header,
				s =>
				{
					// The string passed to the positive callback is ignored; only Ok is reported.
					taskCompletionSource.SetResult(Result.Ok());
				},
				() =>
				{
					taskCompletionSource.SetResult(Result.Fail("Request was cancelled"));
				}));

			return await taskCompletionSource.Task;
		}
	}
}
