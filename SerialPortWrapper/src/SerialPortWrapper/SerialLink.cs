using System.IO;
using System.IO.Ports;

namespace SerialPortWrapper
{
    internal sealed class SerialLink : StreamLink
    {
        private const int BaudRate = 115200;

        private SerialPort _serialPort;

        public override bool LinkCreated => _serialPort != null;

        public override bool Connected => _serialPort != null && _serialPort.IsOpen;

        public override LinkType LinkType => LinkType.Serial;

        protected override Stream Stream => _serialPort.BaseStream;

        protected override bool DataAvailable => _serialPort.BytesToRead > 0;

        protected override void Open(string target)
        {
            _serialPort = new SerialPort(target, BaudRate) { Handshake = Handshake.None };
            _serialPort.Open();
        }

        public override void Close()
        {
            _serialPort?.Close();
            _serialPort = null;
        }
    }
}
