using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Jalterex.Functional;
using log4net;

namespace SerialPortWrapper
{
    /// <summary>
    /// A link over a byte stream: text reads up to a terminator or until the line goes quiet, and binary frame reads
    /// matched on protocol and request id. The serial and Bluetooth links open the stream.
    /// </summary>
    internal abstract class StreamLink : ILink
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const int QuietTime = 100;
        private const int FrameHeaderLength = 12;
        private const int FrameCrcLength = 2;

        private readonly List<byte> _pending = new List<byte>();

        public abstract bool LinkCreated { get; }

        public abstract bool Connected { get; }

        public string Address { get; private set; }

        public abstract LinkType LinkType { get; }

        protected abstract Stream Stream { get; }

        protected abstract bool DataAvailable { get; }

        protected abstract void Open(string target);

        public abstract void Close();

        public Task<Result> OpenAsync(string target, CancellationToken cancellationToken)
        {
            if (Connected && Address == target)
            {
                return Task.FromResult(Result.Ok());
            }

            try
            {
                Close();
                _pending.Clear();
                Open(target);
                Address = target;
                return Task.FromResult(Result.Ok());
            }
            catch (Exception ex)
            {
                Close();
                return Task.FromResult(Result.Fail($"Failed to open {target}: {ex.Message}", Log));
            }
        }

        public Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            if (_pending.Count == 0)
            {
                return Stream.ReadAsync(buffer, offset, count, cancellationToken);
            }

            int taken = Math.Min(count, _pending.Count);
            _pending.CopyTo(0, buffer, offset, taken);
            _pending.RemoveRange(0, taken);
            return Task.FromResult(taken);
        }

        public async Task<bool> WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            try
            {
                await Stream.WriteAsync(buffer, offset, count, cancellationToken).ConfigureAwait(false);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error($"Failed to write to {Address}", ex);
                return false;
            }
        }

        public async Task<Result> WriteAsync(ICommand command, CancellationToken cancellationToken = default)
        {
            DiscardUnread();
            return await this.WriteAsync(command.Bytes, cancellationToken).ConfigureAwait(false)
                ? Result.Ok()
                : Result.Fail($"Failed to write to {Address}");
        }

        public async Task<Maybe<Response>> ReadAsync(CancellationToken cancellationToken)
        {
            try
            {
                var buffer = new byte[4096];
                int read = await ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false);
                while (read > 0)
                {
                    await Task.Delay(QuietTime, cancellationToken).ConfigureAwait(false);
                    if (_pending.Count == 0 && !DataAvailable)
                    {
                        Array.Resize(ref buffer, read);
                        return new Response(buffer);
                    }

                    if (read == buffer.Length)
                    {
                        Array.Resize(ref buffer, buffer.Length * 2);
                    }

                    read += await ReadAsync(buffer, read, buffer.Length - read, cancellationToken).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Log.Debug($"Read from {Address} ended: {ex.Message}");
            }

            return default;
        }

        public async Task<Maybe<Response>> ReadAsync(CancellationToken cancellationToken, byte[] terminator)
        {
            byte[] data = await this.ReadUntilAsync(terminator, cancellationToken).ConfigureAwait(false);
            if (data == null)
            {
                return default;
            }

            return TakeResponse(data, Helpers.IndexOf(data, terminator) + terminator.Length);
        }

        public async Task<Maybe<Response>> ReadAsync(byte[] protocolId, byte[] requestId, CancellationToken cancellationToken)
        {
            while (true)
            {
                byte[] data = await this.ReadUntilAsync(x => x.count >= FrameHeaderLength && x.count >= FrameLength(x.buffer), cancellationToken).ConfigureAwait(false);
                if (data == null)
                {
                    return default;
                }

                Response frame = TakeResponse(data, FrameLength(data));
                if (Helpers.CompareSequence(frame.Binary, protocolId, 0) && Helpers.CompareSequence(frame.Binary, requestId, protocolId.Length))
                {
                    return frame;
                }

                Log.Debug($"Skipped a frame of another request: {EndianBitConverter.ToHexString(frame.Binary)}");
            }
        }

        // What is left unread of earlier answers (a reply nobody waited for) is not the next command's answer.
        private void DiscardUnread()
        {
            _pending.Clear();
            var buffer = new byte[4096];
            while (Connected && DataAvailable)
            {
                Stream.Read(buffer, 0, buffer.Length);
            }
        }

        private static int FrameLength(byte[] frame)
        {
            return FrameHeaderLength + EndianBitConverter.ToUInt16(frame, FrameHeaderLength - 2) + FrameCrcLength;
        }

        // Bytes read past the end of the response are kept for the next read.
        private Response TakeResponse(byte[] data, int length)
        {
            _pending.InsertRange(0, data.Skip(length));
            Array.Resize(ref data, length);
            return new Response(data);
        }
    }
}
