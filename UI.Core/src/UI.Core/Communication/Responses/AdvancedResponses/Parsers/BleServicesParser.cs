/*
 * Walks a response payload as a sequence of entries, each a 2-byte ID, a 1-byte type and a value,
 * and returns them as ResponseValue items. Parsing starts at offset 2, skipping the first two
 * bytes, and runs until PayloadLength.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using SerialPortWrapper;

namespace UI.Core.Communication.Responses.AdvancedResponses.Parsers
{
	internal sealed class BleServicesParser
	{
		private readonly AdvancedResponse _response;

		private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public BleServicesParser(AdvancedResponse response)
		{
			_response = response;
		}

		public List<ResponseValue> GetValue()
		{
			List<ResponseValue> result = new List<ResponseValue>();

			int pos = 2;
			byte[] data = _response.Payload;
			ushort pkgLen = _response.PayloadLength;

			// For each unit of data in the packet.
			while (pos < pkgLen)
			{
				// Get the value ID.
				ushort id = EndianBitConverter.ToUInt16(data, pos);
				pos += 2;

				// Get the value type.
				byte typeId = data[pos++];
				ByteToValueConverterFactory.Converter converter = ByteToValueConverterFactory.Default.Get(typeId);

				// An unknown type ID ends parsing early; the entries read so far are still
				// returned.
				if (!converter.CanConvert)
				{
					return result;
				}

				// Get the length of the value.
				int len = converter.Size;

				// Size 0 marks a variable-length type whose length is the next byte, e.g. 0x05
				// means five value bytes follow.
				if (len == 0)
				{
					len = data[pos++];
				}

				// Checked against the array length rather than PayloadLength; a truncated value
				// also returns the partial list.
				if (data.Length < pos + len)
				{
					return result;
				}

				// Get the value.
				byte[] bytes = new byte[len];
				Buffer.BlockCopy(data, pos, bytes, 0, len);
				pos += len;
				object value = converter.Convert(bytes);

				Log.DebugFormat("id: {0}, type: {1}, bytes: {2}, value: {3}", id, converter.Type.Name, BitConverter.ToString(bytes), value);

				result.Add(new ResponseValue(id, value));
			}

			return result;
		}
	}
}
