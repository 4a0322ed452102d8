/*
 * Checks the one-byte reply to an accelerometer start request: 0 means memory was not allocated,
 * and any other value means success.
 */
using System;
using SerialPortWrapper;
using Result = Jalterex.Functional.Result;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
	internal sealed class StartAccResponseParser
	{
		private readonly AdvancedResponse _response;

		public StartAccResponseParser(AdvancedResponse response)
		{
			_response = response;
		}

		public Result GetValue()
		{
			// Both the declared payload length and the actual array length must be exactly 1.
			if (_response.PayloadLength != 1 || _response.Payload.Length != 1)
			{
				return Result.Fail("Acc start invalid length");
			}

			try
			{
				byte memoryAllocated = EndianBitConverter.ToByte(_response.Payload);
				return memoryAllocated == 0 ? Result.Fail("Failed to allocate memory") : Result.Ok();
			}
			catch (Exception)
			{
				// ignored
			}

			// Reached only when the conversion throws; the exception is discarded.
			return Result.Fail("Invalid acc start response");
		}
	}
}
