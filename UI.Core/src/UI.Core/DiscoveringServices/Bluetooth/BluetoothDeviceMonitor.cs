/*
 * Runs Bluetooth discovery in a loop and records when each authenticated device of one service
 * class was last seen, in UTC. Resume starts the loop. Completed starts the next round while the
 * running flag is set, and Stop only clears that flag. _discovering keeps two rounds from
 * overlapping. Devices returns the addresses seen within the last minute, reading the shared table
 * under a lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using log4net;

namespace UI.Core.DiscoveringServices.Bluetooth
{
    public sealed class BluetoothDeviceMonitor
    {
        /// <summary>
        /// These are the values of _state. The monitor starts stopped because the field defaults to
        /// 0.
        /// </summary>
        private const int STATE_RUNNING = 1;
        private const int STATE_STOPPED = 0;

        private static readonly ILog Log = LogManager.GetLogger(typeof(BluetoothDeviceMonitor));
        private readonly BluetoothComponent _component;
        private readonly Stopwatch _stopwatch = new Stopwatch();
        /// <summary>
        /// Maps each address to the time it was last seen. Keys ignore case, so one address in two
        /// spellings is a single entry. Entries are only added or overwritten, never removed, and
        /// Devices filters them by age.
        /// </summary>
        private readonly Dictionary<string, DateTime> _entries = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        private int _state;
        /// <summary>
        /// Holds 1 while a discovery call is in flight and 0 otherwise.
        /// </summary>
        private int _discovering;

        public BluetoothDeviceMonitor()
        {
            _component = new BluetoothComponent();
            _component.DiscoverDevicesProgress += OnDiscoverDevicesProgress;
            _component.DiscoverDevicesComplete += OnDiscoverDevicesComplete;
            _component.Disposed += OnDisposed;
        }

        /// <summary>
        /// A discovery already in flight still completes and reports, but Completed then starts no
        /// new round.
        /// </summary>
        public void Stop()
        {
            if (Interlocked.Exchange(ref _state, STATE_STOPPED) == STATE_RUNNING)
            {
                Log.Info("Stopping ...");
            }
        }

        /// <summary>
        /// Only the call that moves the state from stopped to running starts discovery. Further
        /// Resume calls while running do nothing.
        /// </summary>
        public void Resume()
        {
            if (Interlocked.CompareExchange(ref _state, STATE_RUNNING, STATE_STOPPED) == STATE_STOPPED)
            {
                Log.Info("Resuming ...");
                StartAsync();
            }
        }

        public HashSet<string> Devices()
        {
            // An entry counts when it was seen within the last minute. For example, at 12:00:30
            // UTC, an entry seen at 11:59:40 is returned and one seen at 11:59:20 is not.
            var dateTimeMinusOneMinute = DateTime.UtcNow.AddMinutes(-1);

            lock(_entries)
            {
                // A new set is filled under the lock, so callers can use it without locking.
                var result = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                foreach (var pair in _entries)
                {
                    var deviceAddress = pair.Key;
                    var lastSeenDateTime = pair.Value;

                    if (dateTimeMinusOneMinute <= lastSeenDateTime)
                    {
                        result.Add(deviceAddress);
                    }
                }

                return result;
            }
        }

        private void StartAsync()
        {
            // Exchange sets the flag and returns the old value, so a call made while a round is
            // running returns at once.
            if (Interlocked.Exchange(ref _discovering, 1) == 1)
            {
                return;
            }

            _stopwatch.Restart();
            // Passes this instance as userState, because the event handlers are static and recover
            // the monitor from e.UserState.
            _component.DiscoverDevicesAsync(maxDevices: 0xff, authenticated: true, remembered: false, unknown: false, discoverableOnly: true, userState: this);
        }

        private static void OnDiscoverDevicesProgress(object sender, DiscoverDevicesEventArgs e)
        {
            var error = e.Error;
            if (error == null)
            {
                ((BluetoothDeviceMonitor)e.UserState).Update(e.Devices);
            }
            else
            {
                ((BluetoothDeviceMonitor)e.UserState).Error(error);
            }
        }

        /// <summary>
        /// Merges the final list or logs the error, then calls Completed in both cases, so the loop
        /// continues after an error.
        /// </summary>
        private static void OnDiscoverDevicesComplete(object sender, DiscoverDevicesEventArgs e)
        {
            var error = e.Error;
            if (error == null)
            {
                ((BluetoothDeviceMonitor)e.UserState).Update(e.Devices);
            }
            else
            {
                ((BluetoothDeviceMonitor)e.UserState).Error(error);
            }

            ((BluetoothDeviceMonitor)e.UserState).Completed();
        }

        private static void OnDisposed(object sender, EventArgs e)
        {
            Log.WarnFormat("Disposed");
        }

        /// <summary>
        /// Keeps authenticated devices with the matching service class, groups them by address and
        /// keeps the newest time for each address. A LastSeen of DateTime.MinValue is replaced by
        /// the current UTC time. Other values are treated as local time and converted to UTC,
        /// matching the comparison in Devices.
        /// </summary>
        private void Update(BluetoothDeviceInfo[] devices)
        {
            if (devices == null || devices.Length == 0)
            {
                return;
            }

            var dateTimeNow = DateTime.UtcNow;
            var updatedDevices = devices
                .Where(x => x.Authenticated)
                .Where(x => (int)x.ClassOfDevice.Service == 0x308)
                .GroupBy(
                    x => x.DeviceAddress.ToString(),
                    x => x.LastSeen == DateTime.MinValue ? dateTimeNow : DateTime.SpecifyKind(x.LastSeen, DateTimeKind.Local).ToUniversalTime()
                )
                .ToDictionary(
                    x => x.Key,
                    x => x.Max()
                );

            if (updatedDevices.Count == 0)
            {
                return;
            }

            lock(_entries)
            {
                foreach (var device in updatedDevices)
                {
                    _entries[device.Key] = device.Value;
                }
            }

            Log.InfoFormat("[{0}] Devices: \n{1}", _stopwatch.Elapsed, string.Join("\n", updatedDevices.Select(e => string.Format("  * {0}: {1:O}", e.Key, e.Value)).ToArray()));
        }

        private void Error(Exception error)
        {
            Log.Error("Error", error);
        }

        /// <summary>
        /// Clears _discovering first, so the StartAsync call below can pass its guard. The
        /// CompareExchange with an unchanged value acts as an atomic read of _state.
        /// </summary>
        private void Completed()
        {
            Interlocked.Exchange(ref _discovering, 0);
            if (Interlocked.CompareExchange(ref _state, STATE_RUNNING, STATE_RUNNING) == STATE_RUNNING)
            {
                StartAsync();
            }
        }
    }
}
