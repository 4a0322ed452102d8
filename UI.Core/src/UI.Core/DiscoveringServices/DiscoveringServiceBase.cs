/*
 * Runs a repeating device scan for one connection type and turns its results into messenger
 * events. A Run state message starts InfiniteDiscovering, which every five seconds asks the
 * derived class for the current address list. It announces vanished addresses as Removed and
 * checks new ones one at a time: it sends Arrived and waits for an OkPortEventArgs or
 * InvalidPortEventArgs reply for the same connection type. Only Ok replies add an address to the
 * active set, which the scan loop and the reply handlers share under a lock, and a Stop state
 * message cancels the running scan.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using SerialPortWrapper;
using UI.Core.DiscoveringServices.Events;
using UI.Core.EventMessenger;
using UI.Core.Helpers;

namespace UI.Core.DiscoveringServices
{
    public abstract class DiscoveringServiceBase
    {
        private readonly ConnectionType _connectionType;
        /// <summary>
        /// Addresses confirmed by an Ok reply and not since reported invalid or missing from a
        /// scan. It is locked on itself because the scan loop runs on thread-pool threads while the
        /// reply handlers run where the messenger delivers them.
        /// </summary>
        private readonly HashSet<string> _activeAddresses = new HashSet<string>();
        /// <summary>
        /// Held for the whole life of one scan loop, so a loop started while the previous one is
        /// still winding down waits instead of running alongside it.
        /// </summary>
        private readonly AsyncSemaphore _semaphore = new AsyncSemaphore();
        protected readonly ILog Log;

        /// <summary>
        /// Non-null only while a scan started by a Run message is active; swapped atomically so
        /// concurrent Run and Stop messages agree on which scan is current.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Set while one address check waits for its reply; the reply handlers complete it.
        /// </summary>
        private TaskCompletionSource<bool> _deviceCheckCompletionSource;

        /// <summary>
        /// Messenger.Instance must already be initialized, otherwise its getter throws here. The
        /// subscriptions are keyed by the runtime type, so unsubscribing by that type removes these
        /// handlers.
        /// </summary>
        protected DiscoveringServiceBase(ConnectionType connectionType)
        {
            _connectionType = connectionType;

            Type type = GetType();
            Log = LogManager.GetLogger(type);
            Messenger.Instance.Subscribe<DiscoveringServiceStateEventArgs>(type, OnDiscoveringServiceStateChanged);
            Messenger.Instance.Subscribe<OkPortEventArgs>(type, OnOkAddress);
            Messenger.Instance.Subscribe<InvalidPortEventArgs>(type, OnInvalidAddress);
        }

        public void Initialize()
        {
            // Do nothing.
        }

        protected virtual bool IsEnabled()
        {
            return true;
        }

        /// <summary>
        /// async void because the messenger calls it as a plain action; exceptions from the scan
        /// are caught and logged below so none escape to the dispatcher.
        /// </summary>
        private async void OnDiscoveringServiceStateChanged(DiscoveringServiceStateEventArgs e)
        {
            switch (e.State)
            {
                case DiscoveringServiceState.Run:

                    if (!IsEnabled())
                    {
                        Log.WarnFormat("{0} connection is disabled", _connectionType);
                        return;
                    }

                    var cancellationTokenSource = new CancellationTokenSource();
                    // Installs the new source only when none is active; a Run arriving during an
                    // active scan returns here and its source is dropped.
                    if (Interlocked.CompareExchange(ref _cancellationTokenSource, cancellationTokenSource, null) != null)
                    {
                        return;
                    }

                    try
                    {
                        await InfiniteDiscovering(cancellationTokenSource.Token);
                    }
                    catch (Exception ex)
                    {
                        Log.Error("OnDiscoveringServiceStateChanged(...)", ex);
                    }
                    finally
                    {
                        // Clears the field only if it still holds this scan's source, so a newer
                        // scan's source, installed after a Stop, is not wiped.
                        Interlocked.CompareExchange(ref _cancellationTokenSource, null, cancellationTokenSource);
                    }

                    break;
                case DiscoveringServiceState.Stop:

                    // Takes the current source out and cancels it in one step; with no scan
                    // running this does nothing.
                    Interlocked.Exchange(ref _cancellationTokenSource, null)?.Cancel();

                    break;
            }
        }

        private async Task<HashSet<string>> DiscoverDeviceList(CancellationToken cancellationToken)
        {
            var stopwatch = Stopwatch.StartNew();
            // Stays -1 in the log line when discovery throws or is cancelled.
            var count = -1;

            try
            {
                var results = await DiscoverDeviceListCore(cancellationToken).ConfigureAwait(false);
                count = results.Count;
                return results;
            }
            finally
            {
                stopwatch.Stop();
                Log.InfoFormat("[{0}] Discovered {1} devices.", stopwatch.Elapsed, count);
            }
        }

        protected abstract Task<HashSet<string>> DiscoverDeviceListCore(CancellationToken cancellationToken);

        private async Task InfiniteDiscovering(CancellationToken cancellationToken)
        {
            if (!_semaphore.TryWait())
            {
                Log.Warn("InfiniteDiscovering already running, waiting for it to end.");
                await _semaphore.WaitAsync().ConfigureAwait(false);
            }

            try
            {
                // A Stop that arrived while waiting for the semaphore ends the scan here, before
                // OnStart, though OnStop still runs in the finally block.
                cancellationToken.ThrowIfCancellationRequested();

                OnStart();

                while (!cancellationToken.IsCancellationRequested)
                {
                    HashSet<string> deviceList = await DiscoverDeviceList(cancellationToken).ConfigureAwait(false);

                    cancellationToken.ThrowIfCancellationRequested();

                    var removalCandidates = new HashSet<string>();
                    var additionCandidates = new HashSet<string>();

                    // Example: active {COM1, COM3} and discovered {COM3, COM4} give removals
                    // {COM1} and additions {COM4}; COM1 leaves the active set now, while COM4
                    // joins it only if its check gets an Ok reply, and is otherwise offered again
                    // on the next pass.
                    lock (_activeAddresses)
                    {
                        removalCandidates.UnionWith(_activeAddresses.Except(deviceList));
                        additionCandidates.UnionWith(deviceList.Except(_activeAddresses));
                        _activeAddresses.ExceptWith(removalCandidates);
                    }

                    foreach (string device in removalCandidates)
                    {
                        Messenger.Instance.Send(new PortChangedEventArgs(device, PortState.Removed, _connectionType));
                        Log.DebugFormat("Address {0} removed", device);
                    }

                    // Checks run one after another; each waits for its reply before the next
                    // address is announced.
                    foreach (string device in additionCandidates)
                    {
                        await CheckDeviceAsync(device).ConfigureAwait(false);
                    }

                    // Task.Delay throws on cancellation, so a Stop cuts the pause short through
                    // the OperationCanceledException handler.
                    await Task.Delay(5000, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                // Only cancellation is swallowed; other exceptions reach
                // OnDiscoveringServiceStateChanged after OnStop and the semaphore release have
                // run.
                Log.Debug("Device scan was cancelled.");
            }
            finally
            {
                OnStop();

                _semaphore.Release();
                Log.Debug("Device scan was completed.");
            }
        }

        protected virtual void OnStart()
        {
            Messenger.Instance.Send(new DiscoveringEventArgs(_connectionType, DiscoveringState.Running));
        }

        protected virtual void OnStop()
        {
            Messenger.Instance.Send(new DiscoveringEventArgs(_connectionType, DiscoveringState.Stopped));
        }

        private async Task CheckDeviceAsync(string device)
        {
            var stopwatch = Stopwatch.StartNew();

            lock (_activeAddresses)
            {
                // An Ok reply for this address may have arrived after the diff was taken; then no
                // check is needed.
                if (_activeAddresses.Contains(device))
                {
                    return;
                }
            }

            Log.DebugFormat("Next address: {0}", device);

            var taskCompletionSource = new TaskCompletionSource<bool>();
            // Stored before Arrived is sent so a reply handled right away finds it.
            _deviceCheckCompletionSource = taskCompletionSource;
            Messenger.Instance.Send(new PortChangedEventArgs(device, PortState.Arrived, _connectionType));
            // Resumes once OnOkAddress or OnInvalidAddress completes the source; the true or false
            // result is not read.
            await taskCompletionSource.Task.ConfigureAwait(false);
            _deviceCheckCompletionSource = null;

            stopwatch.Stop();
            Log.InfoFormat("[{0}] Checked device: {1}", stopwatch.Elapsed, device);
        }

        private void OnOkAddress(OkPortEventArgs e)
        {
            if (e.ConnectionType != _connectionType)
                return;

            Log.InfoFormat("Good address reported: {0}", e.PortName);

            bool added;

            lock (_activeAddresses)
            {
                added = _activeAddresses.Add(e.PortName);
            }

            if (added)
            {
                Log.InfoFormat("Good address added: {0}", e.PortName);
            }

            // TrySetResult lets a second reply for the same check pass without throwing; with no
            // check pending the field is null and nothing happens.
            _deviceCheckCompletionSource?.TrySetResult(true);
        }

        private void OnInvalidAddress(InvalidPortEventArgs e)
        {
            if (e.ConnectionType != _connectionType)
                return;

            Log.InfoFormat("Invalid address reported: {0}", e.PortName);
            bool removed;

            lock (_activeAddresses)
            {
                removed = _activeAddresses.Remove(e.PortName);
            }

            if (removed)
            {
                Log.InfoFormat("Invalid address removed: {0}", e.PortName);
            }

            // Completes the pending check just like an Ok reply, but the address stays out of the
            // active set.
            _deviceCheckCompletionSource?.TrySetResult(false);
        }
    }
}
