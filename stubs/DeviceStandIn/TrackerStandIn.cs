// Stands in for the tracker device: the device itself. It serves its protocol on a pseudo-terminal (PortName, opened by
// the program like a COM port; none on Windows) and, when asked, on a loopback TCP endpoint too; both reach the same State.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace DeviceStandIn
{
    public sealed class TrackerStandIn : IDisposable
    {
        private readonly PseudoTerminal _terminal;
        private readonly List<LoopbackListener> _listeners = new List<LoopbackListener>();

        private TrackerStandIn(DeviceState state)
        {
            State = state;
            _terminal = OperatingSystem.IsWindows() ? null : new PseudoTerminal(state);
        }

        // Where parameters.txt and info.txt are copied beside the assembly.
        public static string DefaultDataDirectory => Path.Combine(AppContext.BaseDirectory, "DeviceStandInData");

        public static TrackerStandIn Start(string dataDirectory = null)
        {
            return new TrackerStandIn(DeviceState.Load(dataDirectory ?? DefaultDataDirectory));
        }

        public DeviceState State { get; }

        public string PortName => _terminal?.PortName;

        // Serves the same device on host (a loopback name) and port (0 picks a free one); returns the endpoint.
        public IPEndPoint ListenTcp(string host, int port)
        {
            var listener = new LoopbackListener(State, host, port);
            _listeners.Add(listener);
            return listener.EndPoint;
        }

        public void Dispose()
        {
            foreach (var listener in _listeners)
            {
                listener.Dispose();
            }

            _terminal?.Dispose();
        }
    }
}
