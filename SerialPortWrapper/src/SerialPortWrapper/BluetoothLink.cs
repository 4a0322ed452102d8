using System.IO;
using System.Net.Sockets;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;

namespace SerialPortWrapper
{
    /// <summary>
    /// A link to a device's serial port profile over the PC's Bluetooth radio; the target is the device's Bluetooth address.
    /// </summary>
    internal sealed class BluetoothLink : StreamLink
    {
        private BluetoothClient _client;
        private NetworkStream _stream;

        public override bool LinkCreated => _client != null;

        public override bool Connected => _client != null && _client.Connected;

        public override LinkType LinkType => LinkType.Bluetooth;

        protected override Stream Stream => _stream;

        /// <summary>
        /// Valid only between Open and Close; with no stream this dereferences null.
        /// </summary>
        protected override bool DataAvailable => _stream.DataAvailable;

        protected override void Open(string target)
        {
            _client = new BluetoothClient();
            // The target must be text that BluetoothAddress.Parse accepts. If Connect throws,
            // _client stays assigned, so LinkCreated reads true and Close is still needed to
            // dispose it.
            _client.Connect(BluetoothAddress.Parse(target), BluetoothService.SerialPort);
            _stream = _client.GetStream();
        }

        /// <summary>
        /// Can be called repeatedly or before Open. Clearing the fields makes both LinkCreated and
        /// Connected false.
        /// </summary>
        public override void Close()
        {
            _client?.Dispose();
            _client = null;
            _stream = null;
        }
    }
}
