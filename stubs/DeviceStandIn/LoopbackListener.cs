// Stands in for the tracker device's Bluetooth serial link: the same device served on a loopback TCP endpoint, one
// connection at a time, so that a stand-in radio can reach it.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStandIn
{
    internal sealed class LoopbackListener : IDisposable
    {
        private readonly DeviceState _state;
        private readonly TcpListener _listener;
        private readonly Thread _server;
        private TcpClient _client;
        private volatile bool _disposed;

        public LoopbackListener(DeviceState state, string host, int port)
        {
            _state = state;
            var address = Dns.GetHostAddresses(host)
                .Where(IPAddress.IsLoopback)
                .OrderBy(x => x.AddressFamily == AddressFamily.InterNetwork ? 0 : 1)
                .FirstOrDefault() ?? throw new ArgumentException($"{host} is not a loopback name", nameof(host));
            _listener = new TcpListener(address, port);
            _listener.Start();
            EndPoint = (IPEndPoint)_listener.LocalEndpoint;
            _server = new Thread(Serve) { IsBackground = true, Name = "Device stand-in " + EndPoint };
            _server.Start();
        }

        public IPEndPoint EndPoint { get; }

        private void Serve()
        {
            while (!_disposed)
            {
                try
                {
                    _client = _listener.AcceptTcpClient();
                    var stream = _client.GetStream();
                    var open = true;
                    using (var session = new DeviceSession(_state, bytes => Write(stream, bytes), () => open))
                    {
                        var buffer = new byte[4096];
                        int count;
                        while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            session.Receive(buffer, count);
                        }

                        open = false;
                    }
                }
                catch (Exception) when (_disposed)
                {
                    return;
                }
                catch (System.IO.IOException)
                {
                }
                finally
                {
                    _client?.Dispose();
                }
            }
        }

        // A client that went away takes nothing more.
        private static void Write(NetworkStream stream, byte[] bytes)
        {
            try
            {
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            _disposed = true;
            _listener.Stop();
            _client?.Dispose();
            _server.Join();
        }
    }
}
