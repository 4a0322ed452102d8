// Stands in for the maker's Jalterex.FirmwareUpdater.DeviceNotConnectedException: the device could not be reached.
using System;

namespace Jalterex.FirmwareUpdater
{
    public sealed class DeviceNotConnectedException : Exception
    {
        public DeviceNotConnectedException(string message)
            : base(message)
        {
        }
    }
}
