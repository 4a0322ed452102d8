/*
 * Reads a file data ACK/NACK reply into a return code and the packet number to resend. Null,
 * invalid and short responses each produce a failed Result with their own message.
 */
using System;
using Jalterex.Functional;
using UI.Core.Communication.Models.FileManagement;
using Result = Jalterex.Functional.Result;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
	public sealed class FileDataAckNackPacketParser
	{
		private readonly AdvancedResponse _advancedResponse;

		public FileDataAckNackPacketParser(AdvancedResponse advancedResponse)
		{
			_advancedResponse = advancedResponse;
		}
		
		public Result<FileDataAckNackInfo> GetValue()
		{
			if (_advancedResponse == null)
			{
				return Result.Fail<FileDataAckNackInfo>("File data ACK/NACK packet response is null");
			}

			if (!_advancedResponse.IsValid)
			{
				return Result.Fail<FileDataAckNackInfo>("File data ACK/NACK packet response is not valid");
			}

			// Five bytes are needed: one return-code byte and four packet-number bytes; bytes past
			// index 4 are ignored.
			if (_advancedResponse.Payload.Length < 5)
			{
				return Result.Fail<FileDataAckNackInfo>("File data ACK/NACK packet response is too short");
			}

			int offset = 0;
			ByteToValueConverterFactory.Converter converter = ByteToValueConverterFactory.Default.Get<int>();

			var returnCode = _advancedResponse.Payload[offset];
			offset += 1;

			byte[] packetNumberBytes = new byte[4];
			Buffer.BlockCopy(_advancedResponse.Payload, offset, packetNumberBytes, 0, 4);

			// The four bytes at offsets 1 to 4 go through the factory's int converter, so their
			// byte order follows that converter.
			int packetNumberToResend = (int) converter.Convert(packetNumberBytes);

			return Result.Ok<FileDataAckNackInfo>(
				new FileDataAckNackInfo(returnCode, packetNumberToResend));
		}
	}
}
