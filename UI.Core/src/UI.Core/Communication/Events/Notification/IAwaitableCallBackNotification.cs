/*
 * Shows a notification with a given type, message and header, and completes asynchronously with a
 * Result.
 */
using System.Threading.Tasks;
using Jalterex.Functional;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Events.Notification
{
    public interface IAwaitableCallBackNotification
    {
        Task<Result> Start(NotificationType notificationType, string message, string header);
    }
}
