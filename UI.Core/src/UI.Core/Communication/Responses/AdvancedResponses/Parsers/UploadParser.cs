/*
 * Parses a file upload acknowledgement into the number of frames that may be sent before an ACK.
 * The payload is read as three parameters in a fixed order (answer type, return code, frames
 * before ACK), each a 2-byte ID, one skipped byte and a 1-byte value; any ID mismatch or nonzero
 * return code gives a failed Result.
 */
using System;
using Jalterex.Functional;
using UI.Core.Helpers.Enums.FileManagement;
using Result = Jalterex.Functional.Result;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
	internal sealed class UploadParser
	{
		private readonly AdvancedResponse _advancedResponse;

		public UploadParser(AdvancedResponse advancedResponse)
		{
			_advancedResponse = advancedResponse;
		}

		public Result<byte> GetValue()
		{
			if (_advancedResponse == null)
			{
				return Result.Fail<byte>(GetErrorMessage("Uploading response is null"));
			}

			if (!_advancedResponse.IsValid)
			{
				return Result.Fail<byte>(GetErrorMessage("Invalid uploading response"));
			}

			// The short converter reads only the 2-byte parameter IDs; the one-byte values are
			// read straight from the payload.
			ByteToValueConverterFactory.Converter converter = ByteToValueConverterFactory.Default.Get<short>();
			int offset = 0;
			byte[] answerTypeIdBytes = new byte[2];

			Buffer.BlockCopy(_advancedResponse.Payload, 0, answerTypeIdBytes, 0, 2);
			short answerTypeParameterId = (short) converter.Convert(answerTypeIdBytes);

			if (answerTypeParameterId != 1)
			{
				return Result.Fail<byte>(GetErrorMessage($"Incorrect parameter received. Expected 'answer type', received (Id): {answerTypeParameterId}"));
			}

			// Skips the 2-byte ID and the byte after it, so the answer type sits at offset 3; the
			// return code ID follows at offset 4 and its value at offset 7.
			offset += 3;
			byte answerType = _advancedResponse.Payload[offset];

			if (answerType != (byte)FileManagementCommand.UploadFile)
			{
				return Result.Fail<byte>(GetErrorMessage($"Incorrect answer type value. Expected: 1, received: {answerType}"));
			}

			offset += 1;
			byte[] returnCodeIdBytes = new byte[2];
			Buffer.BlockCopy(_advancedResponse.Payload, offset, returnCodeIdBytes, 0, 2);
			short returnCodeParameterId = (short) converter.Convert(returnCodeIdBytes);
			
			if (returnCodeParameterId != 2)
			{
				return Result.Fail<byte>(GetErrorMessage($"Incorrect parameter received. Expected 'return code', received (Id): {returnCodeParameterId}"));
			}

			offset += 3;
			byte returnCodeValue = _advancedResponse.Payload[offset];

			// Any nonzero return code fails with its text from GetReturnCodeValueIfError, e.g. 6
			// reports that there is not enough space.
			if (returnCodeValue != 0)
			{
				return Result.Fail<byte>(GetErrorMessage(GetReturnCodeValueIfError(returnCodeValue)));
			}

			offset += 1;
			byte[] framesBeforeAckIdBytes = new byte[2];
			Buffer.BlockCopy(_advancedResponse.Payload, offset, framesBeforeAckIdBytes, 0, 2);
			short framesBeforeAckParameterId = (short) converter.Convert(framesBeforeAckIdBytes);
			if (framesBeforeAckParameterId != 3)
			{
				return Result.Fail<byte>($"Incorrect parameter received. Expected 'number of frames before ACK', received (Id): {framesBeforeAckParameterId}");
			}

			// The frames-before-ACK ID is at offsets 8 and 9, so its value is at offset 11, and
			// the payload needs at least 12 bytes.
			offset += 3;

			return Result.Ok<byte>(_advancedResponse.Payload[offset]);
		}

		/// <summary>
		/// Codes 1, 2, 5 and 6 have fixed texts; any other code, such as 3, is reported as
		/// unexpected with its number.
		/// </summary>
		private string GetReturnCodeValueIfError(short returnCode)
		{
			switch (returnCode)
			{
				case 1: return "General error. Sent if there is not enough information to describe error.";
				case 2: return "File already exists. Delete old file before sending new one";
				case 5: return "Wrong parameters were passed to request";
				case 6: return "There is not enough space to upload file";
				default: return $"Unexpected return code: {returnCode}";
			}
		}
		
		/// <summary>
		/// Adds a shared upload ACK heading in front of a parse error.
		/// </summary>
		private static string GetErrorMessage(string error)
		{
			return $"An error occured while parsing file upload ACK. {error}";
		}
	}
}
