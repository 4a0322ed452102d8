// Stands in for the maker's flashing port of Jalterex.FirmwareUpdater: the device's serial port, or its Bluetooth
// address, opened with the SerialPortWrapper link. Requests are text lines ending in '\r'; the device answers
// ":cfg_info:?" with its cfg_info lines and every flashing request with one "<TAG>:value" line.
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using InTheHand.Net;
using SerialPortWrapper;

namespace Jalterex.FirmwareUpdater
{
    public sealed class Port
    {
        private const int DefaultReplyTimeout = 10000;

        private static readonly byte[] Cr = { 0x0D };

        private readonly ILink _link;

        internal Port(string address)
        {
            Address = address;
            _link = BluetoothAddress.TryParse(address, out _) ? Link.BlueTooth() : Link.SerialPort();
        }

        public string Address { get; }

        internal async Task<bool> OpenAsync(CancellationToken cancellationToken)
        {
            return (await _link.OpenAsync(Address, cancellationToken).ConfigureAwait(false)).IsSuccess;
        }

        internal void Close()
        {
            _link.Close();
        }

        /// <summary>
        /// Sends a request and returns the device's answer: everything it sent when endsWithLine is false,
        /// else its first line; null when it did not answer within the timeout (or the default reply timeout when it is not above 0).
        /// </summary>
        internal async Task<string> RequestAsync(string request, bool endsWithLine, int timeout, CancellationToken cancellationToken)
        {
            if (!await _link.WriteAsync(Encoding.ASCII.GetBytes(request + "\r"), cancellationToken).ConfigureAwait(false))
            {
                return null;
            }

            var reply = await ResultTimeoutExtension.ExecuteWithTimeout(
                x => endsWithLine ? _link.ReadAsync(x, Cr) : _link.ReadAsync(x),
                timeout > 0 ? timeout : DefaultReplyTimeout,
                $"{Address} did not answer {request}",
                cancellationToken).ConfigureAwait(false);

            cancellationToken.ThrowIfCancellationRequested();

            return reply.HasNoValue ? null : reply.Value.Text;
        }
    }
}
