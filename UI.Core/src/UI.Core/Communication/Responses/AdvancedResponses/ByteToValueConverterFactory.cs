/*
 * Maps a one-byte type code from device data to a Converter that holds the decoded .NET type, its
 * byte size and the decoding function. One lazily created Default instance holds the table.
 * Lookups by code, by the first byte of an array, or by a .NET type through ParameterTypeMap all
 * end in Get(byte). An unknown code yields a default Converter whose CanConvert is false.
 */
using System;
using System.Collections.Generic;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	public sealed class ByteToValueConverterFactory
	{
		/// <summary>
		/// Immutable entry pairing a target type, a byte size and a decoding delegate. A
		/// default-constructed value has a null delegate and counts as empty.
		/// </summary>
		public struct Converter
		{
			private readonly Type _type;
			private readonly int _size;
			private readonly Func<byte[], object> _function;

			public Converter(Type type, int size, Func<byte[], object> function)
			{
				_type = type;
				_size = size;
				_function = function;
			}

			public bool CanConvert => (_function != null);

			/// <summary>
			/// Size and Type throw on an empty converter, so callers check CanConvert first.
			/// Convert, by contrast, returns null.
			/// </summary>
			public int Size
			{
				get
				{
					if (_function == null)
					{
						throw new NullReferenceException("converter");
					}

					return _size;
				}
			}

			public Type Type
			{
				get
				{
					if (_function == null)
					{
						throw new NullReferenceException("converter");
					}

					return _type;
				}
			}

			public object Convert(byte[] data)
			{
				if (_function == null)
				{
					return null;
				}

				return _function(data);
			}
		}

		private readonly Dictionary<byte, Converter> _converters;

		private static ByteToValueConverterFactory _default;

		/// <summary>
		/// Built on first use and reused by every later access.
		/// </summary>
		public static ByteToValueConverterFactory Default => _default ?? (_default = new ByteToValueConverterFactory());

		private ByteToValueConverterFactory()
		{
			// A size of 0 marks entries with no fixed length here (0x10, 0x13, 0x18). 0x11 decodes
			// exactly like 0x05. 0x12 returns its raw bytes unchanged. 0x14 to 0x17 turn 1, 2, 4
			// or 8 bytes into a hex string.
			_converters = new Dictionary<byte, Converter>
			{
				{ 0x00, new Converter(typeof(byte),   1, value => SerialPortWrapper.EndianBitConverter.ToByte(value)) },
				{ 0x01, new Converter(typeof(sbyte),  1, value => SerialPortWrapper.EndianBitConverter.ToSByte(value)) },
				{ 0x02, new Converter(typeof(short),  2, value => SerialPortWrapper.EndianBitConverter.ToInt16(value, 0)) },
				{ 0x03, new Converter(typeof(ushort), 2, value => SerialPortWrapper.EndianBitConverter.ToUInt16(value, 0)) },
				{ 0x04, new Converter(typeof(int),    4, value => SerialPortWrapper.EndianBitConverter.ToInt32(value, 0)) },
				{ 0x05, new Converter(typeof(uint),   4, value => SerialPortWrapper.EndianBitConverter.ToUInt32(value, 0)) },
				{ 0x06, new Converter(typeof(long),   8, value => SerialPortWrapper.EndianBitConverter.ToInt64(value, 0)) },
				{ 0x07, new Converter(typeof(ulong),  8, value => SerialPortWrapper.EndianBitConverter.ToUInt64(value, 0)) },
				{ 0x08, new Converter(typeof(float),  4, value => SerialPortWrapper.EndianBitConverter.ToSingle(value)) },
				{ 0x09, new Converter(typeof(double), 8, value => SerialPortWrapper.EndianBitConverter.ToDouble(value)) },
				{ 0x10, new Converter(typeof(string), 0, value => SerialPortWrapper.EndianBitConverter.ToStringValue(value)) },
				{ 0x11, new Converter(typeof(uint),   4, value => SerialPortWrapper.EndianBitConverter.ToUInt32(value, 0)) },
				{ 0x12, new Converter(typeof(byte[]), 6, value => value) },
				{ 0x13, new Converter(typeof(byte[]), 0, value => value) },
				{ 0x14, new Converter(typeof(string), 1, value => SerialPortWrapper.EndianBitConverter.ToHexString(value)) },	
				{ 0x15, new Converter(typeof(string), 2, value => SerialPortWrapper.EndianBitConverter.ToHexString(value)) },	
				{ 0x16, new Converter(typeof(string), 4, value => SerialPortWrapper.EndianBitConverter.ToHexString(value)) },
				{ 0x17, new Converter(typeof(string), 8, value => SerialPortWrapper.EndianBitConverter.ToHexString(value)) },
				{ 0x18, new Converter(typeof(string), 0, value => SerialPortWrapper.EndianBitConverter.ToHexString(value)) },
			};
		}

		public Converter Get(byte code)
		{
			// When the code is missing, TryGetValue leaves converter at its default, so the caller
			// gets the empty Converter rather than an exception.
			_converters.TryGetValue(code, out var converter);
			return converter;
		}

		public Converter Get(byte[] code)
		{
			// Only the first byte selects the converter, and an empty array throws
			// IndexOutOfRangeException.
			return Get(code[0]);
		}

		public Converter Get<T>()
		{
			// ParameterTypeMap lists only codes 0x00 to 0x10, so this overload never reaches the
			// 0x11 to 0x18 converters. For example, uint resolves to 0x05, and byte[] finds no
			// entry and returns the empty Converter.
			var type = ParameterTypeMap.GetParameterType<T>();
			if (type == null)
			{
				return default(Converter);
			}

			return Get(type.Byte);
		}
	}
}
