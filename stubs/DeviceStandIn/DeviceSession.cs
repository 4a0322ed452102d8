// Stands in for the tracker device: one connection to it. Splits the incoming bytes into text commands (ending in \r)
// and binary frames (starting with the protocol id), answers them from the shared state, and sends log lines while
// logging is on. It knows nothing of the transport: bytes come in through Receive and go out through the write callback;
// the transport calls Closed when the other end closes the port, which drops a request left half received.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using SerialPortWrapper;
using UI.Core.Helpers.Enums;

namespace DeviceStandIn
{
    public sealed class DeviceSession : IDisposable
    {
        public static readonly byte[] ProtocolId = EndianBitConverter.GetBytes((uint)AdvancedCommand.ProtocolId.FMBX);

        private const int HeaderLength = 12;
        private const int LogInterval = 200;

        private readonly DeviceState _state;
        private readonly Action<byte[]> _write;
        private readonly Func<bool> _connected;
        private readonly List<byte> _input = new List<byte>();
        private readonly object _writeLock = new object();
        private readonly TextProtocol _text;
        private readonly BinaryProtocol _binary;
        private readonly Thread _logger;
        private volatile bool _disposed;
        private int _logLine;

        public DeviceSession(DeviceState state, Action<byte[]> write, Func<bool> connected)
        {
            _state = state;
            _write = write;
            _connected = connected;
            _text = new TextProtocol(state, this);
            _binary = new BinaryProtocol(state, this);
            _logger = new Thread(SendLogLines) { IsBackground = true, Name = "Device stand-in log" };
            _logger.Start();
        }

        public void Receive(byte[] data, int count)
        {
            lock (_state)
            {
                _input.AddRange(data.Take(count));
                while (TakeRequest())
                {
                }
            }
        }

        public void Closed()
        {
            lock (_state)
            {
                _input.Clear();
            }
        }

        private bool TakeRequest()
        {
            // ".run_uart_boot_mode?" ends in \r\n: the \n is left over.
            while (_input.Count > 0 && _input[0] == '\n')
            {
                _input.RemoveAt(0);
            }

            if (_input.Count == 0)
            {
                return false;
            }

            if (StartsLikeFrame())
            {
                if (_input.Count < HeaderLength)
                {
                    return false;
                }

                var length = HeaderLength + (_input[10] << 8 | _input[11]) + 2;
                if (_input.Count < length)
                {
                    return false;
                }

                var frame = Take(length);
                Answer(() => _binary.Handle(frame));
                return true;
            }

            var end = _input.IndexOf((byte)'\r');
            if (end < 0)
            {
                return false;
            }

            var line = Encoding.ASCII.GetString(Take(end + 1), 0, end);
            Answer(() => _text.Handle(line));
            return true;
        }

        // A request the device cannot read (a payload too short for its command) gets no answer.
        private void Answer(Action handle)
        {
            if (_state.Silent)
            {
                return;
            }

            try
            {
                handle();
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException)
            {
                Console.Error.WriteLine($"Device stand-in dropped a request: {e.Message}");
            }
        }

        // True also for the first bytes of a frame still on their way.
        private bool StartsLikeFrame()
        {
            var count = Math.Min(_input.Count, ProtocolId.Length);
            for (var i = 0; i < count; i++)
            {
                if (_input[i] != ProtocolId[i])
                {
                    return false;
                }
            }

            return true;
        }

        private byte[] Take(int count)
        {
            var bytes = _input.GetRange(0, count).ToArray();
            _input.RemoveRange(0, count);
            return bytes;
        }

        public void SendText(string text)
        {
            Send(Encoding.ASCII.GetBytes(text));
        }

        // A frame answering a request: its protocol id and request id (the first 8 bytes of the request), the answer id,
        // the payload length, the payload and the CRC of everything after the protocol id.
        public void SendFrame(byte[] request, AdvancedCommand.ResponseId responseId, byte[] payload)
        {
            var frame = new ByteWriter()
                .Add(request.Take(8).ToArray())
                .Add(EndianBitConverter.GetBytes((ushort)responseId))
                .Add(EndianBitConverter.GetBytes((ushort)payload.Length))
                .Add(payload)
                .ToArray();
            var crc = Crc16.ComputeChecksum(frame.Skip(ProtocolId.Length).ToArray());
            if (_state.CorruptNextCrc)
            {
                _state.CorruptNextCrc = false;
                crc ^= 0xFFFF;
            }

            Send(frame.Concat(EndianBitConverter.GetBytes(crc)).ToArray());
        }

        // The Ack frame that announces how many answer frames follow.
        public void SendAck(byte[] request, int count)
        {
            SendFrame(request, AdvancedCommand.ResponseId.Ack, new[] { (byte)count });
        }

        private void Send(byte[] bytes)
        {
            lock (_writeLock)
            {
                _write(bytes);
            }
        }

        // A thread of its own: log lines keep coming while the thread pool is busy.
        private void SendLogLines()
        {
            while (!_disposed)
            {
                Thread.Sleep(LogInterval);
                SendLogLine();
            }
        }

        private void SendLogLine()
        {
            lock (_state)
            {
                if (!_state.LogEnabled || _state.Silent || _state.LogLines.Count == 0 || !_connected())
                {
                    return;
                }

                var line = _state.LogLines[_logLine % _state.LogLines.Count];
                SendText($"[{_logLine++:D6}] {line}\r");
            }
        }

        public void Dispose()
        {
            _disposed = true;
            _logger.Join();
        }
    }
}
