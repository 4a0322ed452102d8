// Stands in for the maker's Jalterex.FirmwareUpdater.DeviceInfoAsyncOperator: asks the device who it is.
// It reads the device's cfg_info lines ("cfg_info:<slot>:<value>"): slot 0 firmware version, 3 hardware version,
// 4 IMEI, 14 spec id.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Jalterex.FirmwareUpdater
{
    public static class DeviceInfoAsyncOperator
    {
        private const string RowStart = "cfg_info:";

        public static async Task<Device> DeviceInfoAsync(Port port, int timeout, CancellationToken cancellationToken)
        {
            if (!await port.OpenAsync(cancellationToken).ConfigureAwait(false))
            {
                throw new DeviceNotConnectedException($"Can't open {port.Address}.");
            }

            try
            {
                var reply = await port.RequestAsync(":cfg_info:?", false, timeout, cancellationToken).ConfigureAwait(false);
                var slots = new Dictionary<string, string>();

                foreach (var line in (reply ?? string.Empty).Split(new[] { '\r' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    var parts = line.Split(new[] { ':' }, 3);

                    if (parts.Length == 3 && parts[0] + ":" == RowStart)
                    {
                        slots[parts[1]] = parts[2];
                    }
                }

                if (!slots.TryGetValue("4", out var imei) || !slots.TryGetValue("3", out var hardwareVersion)
                    || !slots.TryGetValue("0", out var firmwareVersionText) || !slots.TryGetValue("14", out var specIdText)
                    || !Version.TryParse(firmwareVersionText, out var firmwareVersion)
                    || !int.TryParse(specIdText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var specId))
                {
                    throw new DeviceNotConnectedException($"No device info on {port.Address}.");
                }

                return new Device(imei, hardwareVersion, firmwareVersion, specId);
            }
            finally
            {
                port.Close();
            }
        }
    }
}
