// Stands in for 32feet.NET's InTheHand.Net.Bluetooth.BluetoothComponent: discovers devices in the background and
// reports them by events. The stand-in radio finds the devices its setting names (see BluetoothRadio); an inquiry
// lasts 10.24 s, as 32feet's default inquiry length.
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using InTheHand.Net.Sockets;

namespace InTheHand.Net.Bluetooth
{
    public class BluetoothComponent : Component
    {
        private static readonly TimeSpan InquiryLength = TimeSpan.FromMilliseconds(10240);

        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesProgress;

        public event EventHandler<DiscoverDevicesEventArgs> DiscoverDevicesComplete;

        /// <summary>
        /// Starts a discovery of up to maxDevices devices; authenticated/remembered ask for the paired devices,
        /// which are all the stand-in radio's devices.
        /// </summary>
        public void DiscoverDevicesAsync(int maxDevices, bool authenticated, bool remembered, bool unknown, bool discoverableOnly, object userState)
        {
            Task.Run(async () =>
            {
                BluetoothDeviceInfo[] devices = null;
                Exception error = null;

                try
                {
                    var lastSeen = DateTime.Now;
                    devices = !authenticated && !remembered
                        ? new BluetoothDeviceInfo[0]
                        : BluetoothRadio.Devices()
                            .Take(maxDevices)
                            .Select(x => new BluetoothDeviceInfo(BluetoothAddress.Parse(x.Key), new ClassOfDevice(x.Value.ClassOfDevice), true, lastSeen))
                            .ToArray();
                }
                catch (Exception ex)
                {
                    error = ex;
                }

                if (error == null)
                {
                    DiscoverDevicesProgress?.Invoke(this, new DiscoverDevicesEventArgs(devices, null, userState));
                }

                await Task.Delay(InquiryLength).ConfigureAwait(false);

                DiscoverDevicesComplete?.Invoke(this, new DiscoverDevicesEventArgs(devices, error, userState));
            });
        }
    }
}
