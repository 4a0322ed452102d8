/*
 * Builds AdvancedCommand instances. For each request it looks up the response id that the command
 * id should produce, using the protocol version and status features last stored on this factory.
 * It then numbers the request from a counter shared by every factory and computes a CRC over the
 * request id, command id, payload length and payload. The protocol id leads the final bytes but is
 * left out of the checksum. The Update methods need to run before commands are created, because
 * the response lookup reads the values they store.
 */
using System;
using SerialPortWrapper;
using Jalterex.Functional;
using UI.Core.Conventions;
using UI.Core.Helpers.Extensions;

namespace UI.Core.Communication.Commands.AdvancedCommands
{
    internal sealed class CommandFactory
    {
        private static readonly ProtocolCommands ProtocolCommands = new ProtocolCommands();
        private Version _protocolVersion;
        /// <summary>
        /// Static, so every factory instance draws from one sequence; the first id issued is 1.
        /// </summary>
        private static int _requestId;
        private StatusProtocolFeatures _statusProtocolFeatures;

        public void UpdateProtocolVersion(Version protocolVersion)
        {
            _protocolVersion = protocolVersion;
        }

        public void UpdateStatusProtocolFeatures(StatusProtocolFeatures statusProtocolFeatures)
        {
            _statusProtocolFeatures = statusProtocolFeatures;
        }

        /// <summary>
        /// Overloads without a payload pass an empty array, and overloads without a protocol id use
        /// FMBX; all of them end in the four-argument overload.
        /// </summary>
        public Maybe<UI.Core.Communication.Commands.AdvancedCommands.AdvancedCommand> CreateCommand(Helpers.Enums.AdvancedCommand.ProtocolId protocolId, Helpers.Enums.AdvancedCommand.CommandId commandId, int timeoutOverride = 0)
        {
            return CreateCommand(protocolId, commandId, new byte[0], timeoutOverride);
        }

        public Maybe<UI.Core.Communication.Commands.AdvancedCommands.AdvancedCommand> CreateCommand(Helpers.Enums.AdvancedCommand.CommandId commandId, int timeoutOverride = 0)
        {
            return CreateCommand(Helpers.Enums.AdvancedCommand.ProtocolId.FMBX, commandId, new byte[0], timeoutOverride);
        }

        public Maybe<UI.Core.Communication.Commands.AdvancedCommands.AdvancedCommand> CreateCommand(Helpers.Enums.AdvancedCommand.CommandId commandId, byte[] payloadBytes, int timeoutOverride = 0)
        {
            return CreateCommand(Helpers.Enums.AdvancedCommand.ProtocolId.FMBX, commandId, payloadBytes, timeoutOverride);
        }

        public Maybe<UI.Core.Communication.Commands.AdvancedCommands.AdvancedCommand> CreateCommand(Helpers.Enums.AdvancedCommand.ProtocolId protocolId, Helpers.Enums.AdvancedCommand.CommandId commandId, byte[] payloadBytes, int timeoutOverride = 0)
        {
            // The length is sent as a ushort, so 65535 bytes is the largest payload and 65536
            // bytes gives no command. A null payload throws NullReferenceException at this line.
            if (payloadBytes.Length > 0xFFFF)
            {
                return null;
            }

            var responseId = ProtocolCommands.Response(commandId, _protocolVersion, _statusProtocolFeatures);

            if (!responseId.HasValue)
            {
                return null;
            }

            // Incremented only after both checks pass, so a rejected request uses up no id.
            _requestId++;

            var protocolIdBytes = protocolId.Value();

            var requestIdBytes = EndianBitConverter.GetBytes(_requestId);

            var commandIdBytes = commandId.Value();

            var payloadLengthBytes = EndianBitConverter.GetBytes((ushort) payloadBytes.Length);

            // Same field order as AdvancedCommand.Bytes but without the leading protocol id and
            // the trailing CRC, so the CRC covers exactly the bytes between those two.
            var packet = new byte[requestIdBytes.Length + commandIdBytes.Length + payloadLengthBytes.Length + payloadBytes.Length];

            var offset = 0;

            Array.Copy(requestIdBytes, 0, packet, offset, requestIdBytes.Length);

            offset += requestIdBytes.Length;

            Array.Copy(commandIdBytes, 0, packet, offset, commandIdBytes.Length);

            offset += commandIdBytes.Length;

            Array.Copy(payloadLengthBytes, 0, packet, offset, payloadLengthBytes.Length);

            offset += payloadLengthBytes.Length;

            Array.Copy(payloadBytes, 0, packet, offset, payloadBytes.Length);

            var crcBytes = EndianBitConverter.GetBytes(Crc16.ComputeChecksum(packet));

            return new AdvancedCommand(
                protocolIdBytes, 
                requestIdBytes, 
                commandIdBytes, 
                payloadLengthBytes, 
                payloadBytes, 
                crcBytes, 
                expectedResponseId: responseId.GetValueOrDefault(), 
                timeoutOverride: timeoutOverride);
        }
    }
}
