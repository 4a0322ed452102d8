// Stands in for the maker's Jalterex.FirmwareUpdater.Events.FlashOperationEventArgs: a step of flashing.
using System;

namespace Jalterex.FirmwareUpdater.Events
{
    public class FlashOperationEventArgs : EventArgs
    {
        public FlashOperationEventArgs(FlashOperationState state)
        {
            State = state;
        }

        public FlashOperationState State { get; }
    }
}
