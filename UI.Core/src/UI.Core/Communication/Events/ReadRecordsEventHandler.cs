/*
 * Callback signature and state values for progress reports while records are read.
 */
namespace UI.Core.Communication.Events
{
    public delegate void ReadRecordsEventHandler(object sender, ReadRecordsEventArgs args);

    /// <summary>
    /// Error is 0, so an unset ReadRecordsState value equals Error.
    /// </summary>
    public enum ReadRecordsState
    {
        Error = 0,
        Initializing,
        Transmiting,
        TransmittionEnd,
        TotalRecordsCount,
        CorruptedRecordsCount,
        ValidRecordsCount
    }
}
