/*
 * Decodes a response payload into a list of ResponseValue items by walking it as a chain of
 * records. Each record is a two-byte parameter id, a one-byte type code and a value. The value's
 * length comes from the converter chosen for that type or, for variable-size types, from a length
 * byte just before the value. On an unknown type or a truncated record, decoding stops early and
 * returns the items read so far.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using log4net.Util;
using SerialPortWrapper;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
    internal static class BleDiscoverResponse
    {
        public static List<ResponseValue> GetValues(AdvancedResponse response)
        {
            List<ResponseValue> items = new List<ResponseValue>();
            // Byte 0 of the payload is skipped, so the first record starts at index 1. Payload was
            // allocated with PayloadLength bytes, so the loop bound matches its real length.
            int i = 1;
            byte[] payload = response.Payload;
            ushort payloadLength = response.PayloadLength;

            while (i < payloadLength)
            {
                if (payload.Length < i + 3)
                {
                    return items;
                }

                ushort paramId = EndianBitConverter.ToUInt16(payload, i);
                i = i + 2;

                byte type = payload[i++];
                ByteToValueConverterFactory.Converter converter = ByteToValueConverterFactory.Default.Get(type);
                if (!converter.CanConvert)
                {
                    return items;
                }

                int valueSize = converter.Size;
                // A converter Size of 0 marks a variable-length type, whose byte count is read
                // from the next payload byte.
                if (valueSize == 0)
                {
                    if (i >= payload.Length)
                    {
                        return items;
                    }

                    valueSize = payload[i++];
                }

                if (payload.Length < i + valueSize)
                {
                    return items;
                }

                byte[] valueBytes = new byte[valueSize];
                Buffer.BlockCopy(payload, i, valueBytes, 0, valueSize);
                i += valueSize;

                object value = converter.Convert(valueBytes);

                Log.DebugFormat("id: {0}, type: {1}, bytes: {2}, value: {3}", paramId, converter.Type.Name, BitConverter.ToString(valueBytes), value);

                items.Add(new ResponseValue(paramId, value));
            }

            return items;
        }

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
