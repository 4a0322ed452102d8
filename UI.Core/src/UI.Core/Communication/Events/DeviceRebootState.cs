/*
 * Reboot progress states, numbered 0 to 3 from Starting to Failed.
 */
namespace UI.Core.Communication.Events
{
    public enum DeviceRebootState
    {
        Starting = 0,
        KeywordRequired,
        Completed,
        Failed
    }
}
