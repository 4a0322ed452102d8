/*
 * Exposes Bluetooth discovery as a lazily created single instance. The device monitor exists only
 * when the Bluetooth radio is supported. Starting and stopping the service resume and stop the
 * monitor, and each device list request returns the addresses the monitor has seen recently.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using InTheHand.Net.Bluetooth;
using SerialPortWrapper;

namespace UI.Core.DiscoveringServices.Bluetooth
{
    public sealed class BluetoothDiscoveringServiceBase : DiscoveringServiceBase
    {
        private static BluetoothDiscoveringServiceBase _default;
        private bool? _isEnabled;
        private readonly BluetoothDeviceMonitor _monitor;

        private BluetoothDiscoveringServiceBase()
            : base(ConnectionType.Bluetooth)
        {
            // When Bluetooth is unsupported the monitor stays null, start and stop do nothing
            // extra, and every discovery returns an empty set.
            _monitor = IsEnabled() ? new BluetoothDeviceMonitor() : null;
        }

        public static BluetoothDiscoveringServiceBase Default
        {
            get
            {
                return _default ?? (_default = new BluetoothDiscoveringServiceBase());
            }
        }

        protected override bool IsEnabled()
        {
            // IsEnabledCore runs once and its result is cached, so a radio that appears later is
            // not detected.
            return _isEnabled ?? (bool)(_isEnabled = IsEnabledCore());
        }

        /// <summary>
        /// Any exception while querying radio support is logged and treated as unsupported.
        /// </summary>
        private bool IsEnabledCore()
        {
            try
            {
                return BluetoothRadio.IsSupported;
            }
            catch (Exception ex)
            {
                Log.Error("BluetoothDiscoveringService", ex);
                return false;
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (_monitor != null)
            {
                _monitor.Resume();
            }
        }

        protected override void OnStop()
        {
            if (_monitor != null)
            {
                _monitor.Stop();
            }
            base.OnStop();
        }

        protected override Task<HashSet<string>> DiscoverDeviceListCore(CancellationToken cancellationToken)
        {
            // Task.Run honours the token only before the work starts, because DiscoverDeviceList
            // does not check it.
            return Task.Run(() => DiscoverDeviceList(), cancellationToken);
        }

        private HashSet<string> DiscoverDeviceList()
        {
            if (_monitor == null)
            {
                return new HashSet<string>();
            }

            return _monitor.Devices();
        }
    }
}
