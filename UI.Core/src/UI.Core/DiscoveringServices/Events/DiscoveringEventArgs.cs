/*
 * Carries a connection type and whether its discovery is running or stopped; the discovering
 * service sends one as its scan loop starts and one as it ends.
 */
using System;
using SerialPortWrapper;

namespace UI.Core.DiscoveringServices.Events
{
    public class DiscoveringEventArgs : EventArgs
    {
        public DiscoveringEventArgs(ConnectionType connectionType, DiscoveringState discoveringState)
        {
            ConnectionType = connectionType;
            DiscoveringState = discoveringState;
        }

        public ConnectionType ConnectionType { get; private set; }

        public DiscoveringState DiscoveringState { get; private set; }
    }
}
