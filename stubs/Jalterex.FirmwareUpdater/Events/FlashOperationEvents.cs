// Stands in for the maker's Jalterex.FirmwareUpdater.Events.FlashOperationEvents: tells the caller how flashing goes.
using System;

namespace Jalterex.FirmwareUpdater.Events
{
    public sealed class FlashOperationEvents
    {
        public event EventHandler<FlashOperationEventArgs> Notification;

        internal void Raise(FlashOperationEventArgs e)
        {
            Notification?.Invoke(this, e);
        }
    }
}
