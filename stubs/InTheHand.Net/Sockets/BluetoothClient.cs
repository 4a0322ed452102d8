// Stands in for 32feet.NET's InTheHand.Net.Sockets.BluetoothClient: an RFCOMM connection to a device's service.
// The stand-in radio connects over TCP to the loopback endpoint its setting gives for the address (see BluetoothRadio).
using System;
using System.Net.Sockets;
using InTheHand.Net.Bluetooth;

namespace InTheHand.Net.Sockets
{
    public class BluetoothClient : IDisposable
    {
        private readonly TcpClient _tcpClient = new TcpClient();

        public bool Connected => _tcpClient.Connected;

        public void Connect(BluetoothAddress address, Guid service)
        {
            if (service != BluetoothService.SerialPort || !BluetoothRadio.Devices().TryGetValue(address.ToString(), out var device))
            {
                throw new SocketException((int)SocketError.HostNotFound);
            }

            _tcpClient.Connect(device.EndPoint);
        }

        public NetworkStream GetStream()
        {
            return _tcpClient.GetStream();
        }

        public void Dispose()
        {
            _tcpClient.Dispose();
        }
    }
}
