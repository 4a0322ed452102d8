// Stands in for the maker's Jalterex.FirmwareUpdater.Events.FlashOperationProgressEventArgs: Index of Count frames sent.
namespace Jalterex.FirmwareUpdater.Events
{
    public sealed class FlashOperationProgressEventArgs : FlashOperationEventArgs
    {
        public FlashOperationProgressEventArgs(FlashOperationState state, int index, int count)
            : base(state)
        {
            Index = index;
            Count = count;
        }

        public int Index { get; }

        public int Count { get; }
    }
}
