/*
 * Decodes accelerometer result responses into AccResult objects, one per response in list order.
 * Each payload starts with a 4-byte timestamp in seconds since the Unix epoch, followed by samples
 * of three 2-byte signed values.
 */
using System;
using System.Collections.Generic;
using SerialPortWrapper;
using Jalterex.Functional;
using Result = Jalterex.Functional.Result;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
	internal sealed class AccResultParser
	{
		private readonly List<AdvancedResponse> _responses;

		public AccResultParser(List<AdvancedResponse> responses)
		{
			_responses = responses;
		}

		public Result<List<AccResult>> GetValue()
		{
			// A null or empty list fails instead of returning an empty result.
			if (_responses == null || _responses.Count == 0)
			{
				return Result.Fail<List<AccResult>>("No acc result response");
			}

			List<AccResult> result = new List<AccResult>();

			DateTime start = DateTime.UnixEpoch;

			foreach (AdvancedResponse response in _responses)
			{
				AccResult accResult = new AccResult();

				byte[] timestampBytes = new byte[4];
				Buffer.BlockCopy(response.Payload, 0, timestampBytes, 0, 4);
				uint timestamp = EndianBitConverter.ToUInt32(timestampBytes, 0);
				// DateTime.UnixEpoch is UTC, so the resulting DateTime is a UTC time.
				accResult.DateTime = start.AddSeconds(timestamp);

				// Integer division drops trailing bytes: PayloadLength 17 gives (17 - 4) / 6 = 2
				// samples, at offsets 4 and 10.
				int count = (response.PayloadLength - 4) / 6;

				for (int i = 0; i < count; i++)
				{
					byte[] x = new byte[2];
					byte[] y = new byte[2];
					byte[] z = new byte[2];

					// Sample i starts at 4 + 6i with X, Y and Z in consecutive 2-byte slots; for i
					// = 1 those are bytes 10, 12 and 14.
					Buffer.BlockCopy(response.Payload, i * 6 + 4, x, 0, 2);
					Buffer.BlockCopy(response.Payload, i * 6 + 4 + 2, y, 0, 2);
					Buffer.BlockCopy(response.Payload, i * 6 + 4 + 4, z, 0, 2);

					int xInt = EndianBitConverter.ToInt16(x, 0);
					int yInt = EndianBitConverter.ToInt16(y, 0);
					int zInt = EndianBitConverter.ToInt16(z, 0);
					accResult.AccCoordinates.Add(new AccCoordinate
													 {
														 X = xInt,
														 Y = yInt,
														 Z = zInt
													 });
				}

				result.Add(accResult);
			}

			return Result.Ok<List<AccResult>>(result);
		}
	}
}
