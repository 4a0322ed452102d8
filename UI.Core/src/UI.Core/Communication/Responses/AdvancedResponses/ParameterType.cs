using System;

namespace UI.Core.Communication.Responses.AdvancedResponses
{
	/// <summary>
	/// Class that represents a parameter type
	/// </summary>
	public class ParameterType
	{
		#region Properties

		/// <summary>
		/// Parameter type byte
		/// </summary>
		public byte Byte { get; private set; }

		/// <summary>
		/// Parameter type
		/// </summary>
		public Type Type { get; private set; }

		#endregion Properties

		#region Constructors

		/// <summary>
		/// Default constructor for <see cref="ParameterType"/>
		/// </summary>
		/// <param name="b"><see cref="Byte"/></param>
		/// <param name="type"><see cref="Type"/></param>
		public ParameterType(byte b, Type type)
		{
			// Pairs a type code with the CLR type it decodes to.
			// ByteToValueConverterFactory.Get<T>() uses Byte to find the converter.
			Byte = b;
			Type = type;
		}

		#endregion Constructors
	}
}
