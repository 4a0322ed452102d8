/*
 * Carries the name of a port that passed and its connection type as event data. Both values are
 * read-only after construction.
 */
using System;
using SerialPortWrapper;

namespace UI.Core.DiscoveringServices.Events
{
    public class OkPortEventArgs : EventArgs
    {
        public string PortName { get; private set; }
        public ConnectionType ConnectionType { get; private set; }

        public OkPortEventArgs(string portName, ConnectionType connectionType)
        {
            PortName = portName;
            ConnectionType = connectionType;
        }
    }
}
