// Stands in for the maker's Jalterex.FirmwareUpdater.Events.FlashOperationStartEventArgs: a step of flashing begins.
namespace Jalterex.FirmwareUpdater.Events
{
    public sealed class FlashOperationStartEventArgs : FlashOperationEventArgs
    {
        public FlashOperationStartEventArgs(FlashOperationState state)
            : base(state)
        {
        }
    }
}
