/*
 * Per-device capability queries: status support, UART boot mode support, and configuration-store
 * timeouts for each link type.
 */
using System.Collections.Generic;
using SerialPortWrapper;

namespace UI.Core.Communication.DeviceExceptionalFeatures
{
    public interface IDeviceFeatures
    {
        bool Statuses();

        bool UartBootModeSupported();

        Dictionary<LinkType, int> StoreConfigurationTimeouts();
    }
}
