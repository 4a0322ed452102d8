// Stands in for the maker's Jalterex.FirmwareUpdater.Events.FlashOperationState: the steps of flashing.
namespace Jalterex.FirmwareUpdater.Events
{
    public enum FlashOperationState
    {
        UartMode,
        TransmittionStart,
        Transmiting,
        TransmittionEnd,
        WakingUp
    }
}
