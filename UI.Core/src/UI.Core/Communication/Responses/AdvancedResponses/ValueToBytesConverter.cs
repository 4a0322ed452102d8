/*
 * Serializes typed values to bytes through a per-type table. ValueToBytesConverter<T> wraps one
 * delegate, and ValueToBytesDataConverter<T> picks the entry for T from its table at construction.
 * For types the table lacks, CanConvert stays false.
 */
using System;
using System.Collections;
using SerialPortWrapper;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	public class ValueToBytesConverter<T>
	{
		private readonly Func<T, byte[]> _func;
		public Type Type { get; private set; }

		public ValueToBytesConverter(Func<T, byte[]> func)
		{
			_func = func;
			Type = typeof(T);
		}

		public byte[] Convert(T data)
		{
			return _func(data);
		}
	}

	public sealed class ValueToBytesDataConverter<T>
	{
		/// <summary>
		/// The Hashtable is an instance field, so each new ValueToBytesDataConverter builds all
		/// eleven entries again. byte and sbyte become a single byte, and the rest go through
		/// EndianBitConverter.GetBytes.
		/// </summary>
		private readonly Hashtable _convertersHashtable = new Hashtable
		{
			{ typeof(byte), new ValueToBytesConverter<byte>((value) => new[] { value }) },
			{ typeof(sbyte), new ValueToBytesConverter<sbyte>((value) => new[] { (byte)value }) },
			{ typeof(short), new ValueToBytesConverter<short>(EndianBitConverter.GetBytes) },
			{ typeof(ushort), new ValueToBytesConverter<ushort>(EndianBitConverter.GetBytes) },
			{ typeof(int), new ValueToBytesConverter<int>(EndianBitConverter.GetBytes) },
			{ typeof(uint), new ValueToBytesConverter<uint>(EndianBitConverter.GetBytes) },
			{ typeof(long), new ValueToBytesConverter<long>(EndianBitConverter.GetBytes) },
			{ typeof(ulong), new ValueToBytesConverter<ulong>(EndianBitConverter.GetBytes) },
			{ typeof(float), new ValueToBytesConverter<float>(EndianBitConverter.GetBytes) },
			{ typeof(double), new ValueToBytesConverter<double>(EndianBitConverter.GetBytes) },
			{ typeof(string), new ValueToBytesConverter<string>(EndianBitConverter.GetBytes) }
		};

		private readonly ValueToBytesConverter<T> _valueToBytesConverter;

		public bool CanConvert => _valueToBytesConverter != null;
		
		public ValueToBytesDataConverter()
		{
			// The indexer returns null for a missing key, and the as cast then yields null, for
			// example when T is byte[].
			_valueToBytesConverter = _convertersHashtable[typeof(T)] as ValueToBytesConverter<T>;
		}

		public byte[] Convert(T data)
		{
			// With no converter this returns null instead of throwing, so callers test CanConvert
			// or the result.
			return (_valueToBytesConverter?.Convert(data));
		}
	}
}
