/*
 * Represents one framed binary request both as six separate fields and as one byte array that
 * joins them in a fixed order: protocol id, request id, command id, payload length, payload, CRC.
 * The constructor keeps each field as given and then builds Bytes once through CreateArray. After
 * that, neither the fields nor the joined array can be reassigned for the life of the object.
 * Besides the wire bytes, the command carries the response id it expects and a timeout value for
 * whoever sends it; nothing in this class reads either of them.
 */
using System;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Commands.AdvancedCommands
{
    public sealed class AdvancedCommand : SerialPortWrapper.ICommand
    {
        #region -Field-

        /// <summary>
        /// Filled by Array.Copy into a fresh array, so later writes into the caller's arrays do not
        /// reach Bytes.
        /// </summary>
        private readonly byte[] _bytes;
        private readonly byte[] _protocolId;
        private readonly byte[] _requestId;
        private readonly byte[] _commandId;
        private readonly byte[] _payloadLength;
        private readonly byte[] _payloadBytes;
        private readonly byte[] _crc;
        private readonly int _timeoutOverride;
        private readonly Helpers.Enums.AdvancedCommand.ResponseId _expectedResponseId;
        #endregion

        public AdvancedCommand(byte[] protocolId, byte[] requestId, byte[] commandId, byte[] payloadLength, byte[] payloadBytes, byte[] crc, Helpers.Enums.AdvancedCommand.ResponseId expectedResponseId, int timeoutOverride = 0)
        {
            // The field arrays are kept by reference, not copied, so every property except Bytes
            // returns the caller's own array.
            _protocolId = protocolId;
            _requestId = requestId;
            _commandId = commandId;
            _payloadLength = payloadLength;
            _payloadBytes = payloadBytes;
            _crc = crc;
            _expectedResponseId = expectedResponseId;
            _timeoutOverride = timeoutOverride;

            // Runs after the fields are stored. If any argument is null it throws
            // ArgumentNullException, so the constructor fails and no half-built command is
            // returned.
            _bytes = CreateArray(protocolId, requestId, commandId, payloadLength, payloadBytes, crc);
          
        }

        /// <summary>
        /// Obtains command's protocol id.
        /// </summary>
        public byte[] ProtocolId => _protocolId;

        /// <summary>
        /// Obtains command's request id.
        /// </summary>
        public byte[] RequestId => _requestId;

        /// <summary>
        /// Obtains command's command id.
        /// </summary>
        public byte[] CommandId => _commandId;

        /// <summary>
        /// Obtains command's payload length.
        /// </summary>
        public byte[] PayloadLength => _payloadLength;

        /// <summary>
        /// Obtains command's payload bytes.
        /// </summary>
        public byte[] PayloadBytes => _payloadBytes;

        /// <summary>
        /// Obtains command's crc bytes.
        /// </summary>
        public byte[] Crc => _crc;

        /// <summary>
        /// Override thimeout value in milliseconds
        /// </summary>
        public int TimeoutOverride => _timeoutOverride;

        /// <summary>
        /// Obtains command's excepted  response Id
        /// </summary>
        public Helpers.Enums.AdvancedCommand.ResponseId ExpectedResponseId => _expectedResponseId;

        /// <summary>
        /// Obtains command's bytes.
        /// </summary>
        public byte[] Bytes => _bytes;

        /// <summary>
        /// Joins the six arrays end to end. The null checks run in parameter order, so the
        /// exception names the first null argument.
        /// </summary>
        private static byte[] CreateArray(byte[] protocolId, byte[] requestId, byte[] commandId, byte[] payloadLength, byte[] payloadBytes,  byte[] crc)
        {
            if (protocolId == null)
            {
                throw new ArgumentNullException(nameof(protocolId));
            }

            if (requestId == null)
            {
                throw new ArgumentNullException(nameof(requestId));
            }

            if (commandId == null)
            {
                throw new ArgumentNullException(nameof(commandId));
            }

            if (payloadLength == null)
            {
                throw new ArgumentNullException(nameof(payloadLength));
            }

            if (payloadBytes == null)
            {
                throw new ArgumentNullException(nameof(payloadBytes));
            }

            if (crc == null)
            {
                throw new ArgumentNullException(nameof(crc));
            }
            // The result's length is the sum of all six lengths. For example, with part lengths 2,
            // 4, 2, 2, 3 and 2 the result holds 15 bytes, and the parts start at offsets 0, 2, 6,
            // 8, 10 and 13.
            var bytes = new byte[protocolId.Length + requestId.Length + commandId.Length + payloadLength.Length + payloadBytes.Length + crc.Length];

            // offset moves forward by each part's length after that part is copied, so an empty
            // part takes no space and the next part starts where the empty one would have.
            var offset = 0;

            Array.Copy(protocolId, 0, bytes, offset, protocolId.Length);

            offset += protocolId.Length;

            Array.Copy(requestId, 0, bytes, offset, requestId.Length);

            offset += requestId.Length;

            Array.Copy(commandId, 0, bytes, offset, commandId.Length);

            offset += commandId.Length;

            Array.Copy(payloadLength, 0, bytes, offset, payloadLength.Length);

            offset += payloadLength.Length;

            Array.Copy(payloadBytes, 0, bytes, offset, payloadBytes.Length);

            offset += payloadBytes.Length;

            Array.Copy(crc, 0, bytes, offset, crc.Length);

            return bytes;
        }
    }
}
