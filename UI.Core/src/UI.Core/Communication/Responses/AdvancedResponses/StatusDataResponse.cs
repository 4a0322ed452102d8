/*
 * Decodes a status data payload into ResponseValue items, each holding a StatusData with the raw
 * value bytes and their converted value. Records start at index 1 and consist of a parameter id, a
 * type byte and a value sized by the type's converter. The id is two bytes normally, or four when
 * extended is true. Variable-size types carry their own length: two bytes for type 24 and one byte
 * for any other.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using log4net.Util;
using SerialPortWrapper;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
    internal static class StatusDataResponse
    {
        public static List<ResponseValue> GetValues(AdvancedResponse response, bool extended)
        {
            List<ResponseValue> items = new List<ResponseValue>();
            // Any exception, such as indexing past the end of a truncated payload, is caught and
            // the items decoded so far are returned. The early returns for an unknown type or a
            // short value behave the same way.
            try
            {
                int i = 1;
                byte[] payload = response.Payload;
                ushort payloadLength = response.PayloadLength;
                while (i < payloadLength)
                {
                    uint paramId;
                    if (extended)
                    {
                        paramId = EndianBitConverter.ToUInt32(payload, i);
                        i = i + 4;
                    }
                    else
                    {
                        paramId = EndianBitConverter.ToUInt16(payload, i);
                        i = i + 2;
                    }

                    byte type;
                    type = payload[i++];
                    ByteToValueConverterFactory.Converter converter = ByteToValueConverterFactory.Default.Get(type);
                    if (!converter.CanConvert)
                    {
                        return items;
                    }

                    int valueSize = converter.Size;
                    // A converter Size of 0 marks a variable-length value. For type 24 the length
                    // is a two-byte field, so the value starts 2 bytes later; otherwise it starts
                    // 1 byte later. For example, type 24 with length bytes giving 300 reads the
                    // 300 bytes that follow them.
                    if (valueSize == 0)
                    {
                        if (type == 24)
                        {
                            byte[] value16 = new byte[2];
                            Buffer.BlockCopy(payload, i, value16, 0, 2);
                            valueSize = EndianBitConverter.ToInt16(value16, 0);
                            i = i + 2;
                        }
                        else
                        {
                            valueSize = payload[i++];
                        }
                    }

                    if (payload.Length < i + valueSize)
                    {
                        return items;
                    }

                    byte[] valueBytes = new byte[valueSize];
                    Buffer.BlockCopy(payload, i, valueBytes, 0, valueSize);
                    i = i + valueSize;

                    StatusData statusDataValue = new StatusData()
                    {
                        ByteValue = valueBytes,
                        ConvertedValue = converter.Convert(valueBytes)
                    };

                    Log.DebugFormat("id: {0}, type: {1}, bytes: {2}, value: {3}", paramId, converter.Type.Name, BitConverter.ToString(valueBytes), statusDataValue.ConvertedValue);

                    items.Add(new ResponseValue(paramId, statusDataValue));
                }

                return items;
            }
            catch
            {
                return items;
            }
        }

        /// <summary>
        /// Static logger shared by all calls, used only for the debug trace of each decoded value.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
