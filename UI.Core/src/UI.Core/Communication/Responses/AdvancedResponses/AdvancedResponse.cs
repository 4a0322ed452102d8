using SerialPortWrapper;
using System;
using System.Linq;
using UI.Core.Helpers.Enums;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
    /// <summary>
    /// Advanced response.
    /// </summary>
    public sealed class AdvancedResponse : IAdvancedResponse
    {
        /// <summary>
        /// Frame layout: 4-byte protocol id, 4-byte request id, 2-byte response id, 2-byte payload
        /// length, payload from offset 12, CRC in the last 2 bytes.
        /// </summary>
        private readonly byte[] _protocolIdBytes = new byte[4];
        private readonly byte[] _requestIdBytes = new byte[4];
        private readonly byte[] _responseIdBytes = new byte[2];
        private readonly byte[] _payloadLengthBytes = new byte[2];
        private readonly byte[] _crcBytes = new byte[2];

        /// <summary>
        /// Initializes a new instance of the <see cref="AdvancedResponse"/> class.
        /// </summary>
        /// <param name="binary">The raw response binary data.</param>
        public AdvancedResponse(byte[] binary)
        {
            Binary = binary;
            Buffer.BlockCopy(binary, 0, _protocolIdBytes, 0, 4);
            Buffer.BlockCopy(binary, 4, _requestIdBytes, 0, 4);
            Buffer.BlockCopy(binary, 8, _responseIdBytes, 0, 2);
            Buffer.BlockCopy(binary, 10, _payloadLengthBytes, 0, 2);

            // Must follow the length copy, since PayloadLength reads _payloadLengthBytes. Throws
            // if binary holds fewer than 12 + PayloadLength bytes.
            Payload = new byte[PayloadLength];
            Buffer.BlockCopy(binary, 12, Payload, 0, PayloadLength);

            // The CRC always comes from the array's end, not from right after the payload.
            // Example: 20 bytes with length 6 puts the payload at 12..17 and the CRC at 18..19.
            Buffer.BlockCopy(binary, binary.Length - 2, _crcBytes, 0, 2);
        }

        /// <summary>
        /// Gets the raw response binary.
        /// </summary>
        public byte[] Binary { get; }

        /// <summary>
        /// Gets the response identifier.
        /// </summary>
        public AdvancedCommand.ResponseId ResponseId => (AdvancedCommand.ResponseId)EndianBitConverter.ToUInt16(_responseIdBytes, 0);

        /// <summary>
        /// Gets the length of the payload.
        /// </summary>
        public ushort PayloadLength => EndianBitConverter.ToUInt16(_payloadLengthBytes, 0);

        /// <summary>
        /// Gets the payload.
        /// </summary>
        public byte[] Payload { get; }

        /// <summary>
        /// Gets the crc.
        /// </summary>
        public ushort Crc => EndianBitConverter.ToUInt16(_crcBytes, 0);

        /// <summary>
        /// Gets a value indicating whether this instance is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // The protocol id is left out of the checksum. The CRC is recomputed on every
                // read.
                ushort expected = Crc16.ComputeChecksum(_requestIdBytes.Concat(_responseIdBytes).Concat(_payloadLengthBytes).Concat(Payload).ToArray());
                return Crc == expected;
            }
        }
    }
}
