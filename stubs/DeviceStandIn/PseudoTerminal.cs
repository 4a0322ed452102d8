// Stands in for the tracker device's serial port: a pseudo-terminal whose slave path a SerialPort opens like a COM port,
// while the device reads and writes the master side. It is in raw mode so that bytes pass unchanged. The device knows
// whether the port is open: the master reports a hang-up while no one has the slave open, and nothing is sent then.
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace DeviceStandIn
{
    internal sealed class PseudoTerminal : IDisposable
    {
        private const int OpenReadWrite = 2;
        private const int OpenNoControllingTerminal = 0x100;
        private const short PollIn = 0x1;
        private const short PollHangUp = 0x10;
        private const int SetNow = 0;
        private const int PollTimeout = 100;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollDescriptor
        {
            public int Descriptor;
            public short Events;
            public short ReturnedEvents;
        }

        [DllImport("libc", SetLastError = true)]
        private static extern int posix_openpt(int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int grantpt(int descriptor);

        [DllImport("libc", SetLastError = true)]
        private static extern int unlockpt(int descriptor);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr ptsname(int descriptor);

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern int close(int descriptor);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcgetattr(int descriptor, byte[] termios);

        [DllImport("libc")]
        private static extern void cfmakeraw(byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int tcsetattr(int descriptor, int when, byte[] termios);

        [DllImport("libc", SetLastError = true)]
        private static extern int poll([In, Out] PollDescriptor[] descriptors, uint count, int timeout);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr read(int descriptor, byte[] buffer, IntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int descriptor, byte[] buffer, IntPtr count);

        private readonly int _master;
        private readonly DeviceSession _session;
        private readonly Thread _reader;
        private volatile bool _connected;
        private volatile bool _disposed;

        public PseudoTerminal(DeviceState state)
        {
            _master = posix_openpt(OpenReadWrite | OpenNoControllingTerminal);
            if (_master < 0 || grantpt(_master) != 0 || unlockpt(_master) != 0)
            {
                throw new InvalidOperationException($"No pseudo-terminal: error {Marshal.GetLastPInvokeError()}");
            }

            PortName = Marshal.PtrToStringAnsi(ptsname(_master));
            MakeRaw(PortName);
            _session = new DeviceSession(state, Write, () => _connected);
            _reader = new Thread(Read) { IsBackground = true, Name = "Device stand-in " + PortName };
            _reader.Start();
        }

        public string PortName { get; }

        private static void MakeRaw(string path)
        {
            var slave = open(path, OpenReadWrite | OpenNoControllingTerminal);
            var termios = new byte[256];
            if (slave < 0 || tcgetattr(slave, termios) != 0)
            {
                throw new InvalidOperationException($"Cannot set {path} to raw mode: error {Marshal.GetLastPInvokeError()}");
            }

            cfmakeraw(termios);
            tcsetattr(slave, SetNow, termios);
            close(slave);
        }

        private void Read()
        {
            var buffer = new byte[4096];
            var descriptors = new[] { new PollDescriptor { Descriptor = _master, Events = PollIn } };
            while (!_disposed)
            {
                descriptors[0].ReturnedEvents = 0;
                if (poll(descriptors, 1, PollTimeout) < 0)
                {
                    continue;
                }

                var hungUp = (descriptors[0].ReturnedEvents & PollHangUp) != 0;
                if (hungUp && _connected)
                {
                    _session.Closed();
                }

                _connected = !hungUp;
                if ((descriptors[0].ReturnedEvents & PollIn) != 0)
                {
                    var count = (int)read(_master, buffer, buffer.Length);
                    if (count > 0)
                    {
                        _session.Receive(buffer, count);
                    }
                }

                if (hungUp)
                {
                    Thread.Sleep(20);
                }
            }
        }

        private void Write(byte[] bytes)
        {
            while (_connected && bytes.Length > 0)
            {
                var written = (int)write(_master, bytes, bytes.Length);
                if (written <= 0)
                {
                    return;
                }

                bytes = bytes.Skip(written).ToArray();
            }
        }

        public void Dispose()
        {
            _disposed = true;
            _reader.Join();
            _session.Dispose();
            close(_master);
        }
    }
}
