using System;
using Jalterex.Functional;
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

			ByteToValueConverterFactory.Converter converter = ByteToValueConverterFactory.Default.Get<short>();
			int offset = 0;
			byte[] bytes = new byte[2];

			Buffer.BlockCopy(_advancedResponse.Payload, 0, bytes, 0, 2);
			short response = (short) converter.Convert(bytes);

			if (response != 1)
			{
				return Result.Fail<byte>(GetErrorMessage($"Incorrect parameter received. Expected 'answer type', received (Id): {response}"));
			}

			offset += 3;
			byte answerType = _advancedResponse.Payload[offset];

			if (answerType != 1)
			{
				return Result.Fail<byte>(GetErrorMessage($"Incorrect answer type value. Expected: 1, received: {answerType}"));
			}

			offset += 1;
			byte[] bytes1 = new byte[2];
			Buffer.BlockCopy(_advancedResponse.Payload, offset, bytes1, 0, 2);
			short returnCode = (short) converter.Convert(bytes1);
			
			if (returnCode != 2)
			{
				return Result.Fail<byte>(GetErrorMessage($"Incorrect parameter received. Expected 'return code', received (Id): {returnCode}"));
			}

			offset += 3;
			byte returnCodeValue = _advancedResponse.Payload[offset];

			if (returnCodeValue != 0)
			{
				return Result.Fail<byte>(GetErrorMessage(GetReturnCodeValueIfError(returnCodeValue)));
			}

			offset += 1;
			byte[] bytes2 = new byte[2];
			Buffer.BlockCopy(_advancedResponse.Payload, offset, bytes2, 0, 2);
			short framesNumber = (short) converter.Convert(bytes2);
			if (framesNumber != 3)
			{
				return Result.Fail<byte>($"Incorrect parameter received. Expected 'number of frames before ACK', received (Id): {framesNumber}");
			}

			offset += 3;

			return Result.Ok<byte>(_advancedResponse.Payload[offset]);
		}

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
		
		private static string GetErrorMessage(string error)
		{
			return $"An error occured while parsing file upload ACK. {error}";
		}
	}
}
