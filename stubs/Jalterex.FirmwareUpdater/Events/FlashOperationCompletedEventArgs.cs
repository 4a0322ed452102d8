// Stands in for the maker's Jalterex.FirmwareUpdater.Events.FlashOperationCompletedEventArgs: a step of flashing is done.
namespace Jalterex.FirmwareUpdater.Events
{
    public sealed class FlashOperationCompletedEventArgs : FlashOperationEventArgs
    {
        public FlashOperationCompletedEventArgs(FlashOperationState state)
            : base(state)
        {
        }
    }
}
