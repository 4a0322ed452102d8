/*
 * Reports a detected device: the port it was found on, its DeviceInfo and the connection type, all
 * set once by the constructor.
 */
using System;
using SerialPortWrapper;

namespace UI.Core.Communication.Events
{
	public class DeviceDetectedEventArgs : EventArgs
	{
		public string Port { get; private set; }

		public DeviceInfo DeviceInfo { get; private set; }
		
		public ConnectionType ConnectionType { get; private set; }

		public DeviceDetectedEventArgs(string port, DeviceInfo deviceInfo, ConnectionType connectionType)
		{
			Port = port;
			DeviceInfo = deviceInfo;
			ConnectionType = connectionType;
		}
	}
}
