using System;

namespace UI.Core.Conventions
{
    /// <summary>
    /// Status protocol features the device reports; they decide which advanced commands may be sent.
    /// </summary>
    [Flags]
    public enum StatusProtocolFeatures
    {
        /// <summary>
        /// Each feature is one bit. Combine them with | and test each one with HasFlag or a mask.
        /// </summary>
        None = 0,
        StatusProtocol10Commands = 1 << 0,
        BleScanEnabled = 1 << 1,
        Maintenance = 1 << 2,
        Mqtt = 1 << 3,
        DallasTemperatureSensors = 1 << 4,
        LogInList = 1 << 5,
        FmsCommands = 1 << 6,
        ExtendedStatusData = 1 << 7,
        FileUploadByPathSupported = 1 << 8,
        FileInfoRequestSupported = 1 << 9
    }
}
