using System;
using System.Collections.Generic;
using System.Linq;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	/// <summary>
	/// Class that represents all parameter types
	/// </summary>
	public static class ParameterTypeMap
	{
		/// <summary>
		/// Collection of supported parameter types
		/// </summary>
		public static readonly List<ParameterType> ParameterTypes = new List<ParameterType>
		{
			new ParameterType(0x00, typeof(byte)),
			new ParameterType(0x01, typeof(sbyte)),
			new ParameterType(0x02, typeof(short)),
			new ParameterType(0x03, typeof(ushort)),
			new ParameterType(0x04, typeof(int)),
			new ParameterType(0x05, typeof(uint)),
			new ParameterType(0x06, typeof(long)),
			new ParameterType(0x07, typeof(ulong)),
			new ParameterType(0x08, typeof(float)),
			new ParameterType(0x09, typeof(double)),
			new ParameterType(0x10, typeof(string)),
		};

		/// <summary>
		/// Returns parameter type with specified byte
		/// </summary>
		public static ParameterType GetParameterType(byte b)
		{
			// Returns null for any code not listed, including 0x11 and above, even though
			// ByteToValueConverterFactory has converters for them.
			return ParameterTypes.FirstOrDefault(x => x.Byte == b);
		}

		/// <summary>
		/// Returns parameter type with specified type
		/// </summary>
		public static ParameterType GetParameterType<T>()
		{
			// Matches only the exact type. If a type is listed twice, the first entry wins.
			return ParameterTypes.FirstOrDefault(x => x.Type == typeof(T));
		}
	}
}
