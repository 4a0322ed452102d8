/*
 * Carries the name of a rejected port and its connection type as event data. Both values are fixed
 * at construction.
 */
using System;
using SerialPortWrapper;

namespace UI.Core.DiscoveringServices.Events
{
    public class InvalidPortEventArgs : EventArgs
    {
        public string PortName { get; private set; }
        public ConnectionType ConnectionType { get; private set; }

        public InvalidPortEventArgs(string portName, ConnectionType connectionType)
        {
            PortName = portName;
            ConnectionType = connectionType;
        }
    }
}
