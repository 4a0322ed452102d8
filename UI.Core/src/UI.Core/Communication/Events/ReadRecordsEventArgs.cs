/*
 * Record reading report: a state, an integer value and an error text.
 */
using System;

namespace UI.Core.Communication.Events
{
	public class ReadRecordsEventArgs : EventArgs
	{
		public int Value { get; private set; }

		public string Error { get; private set; }

		public ReadRecordsState ReadRecordsState { get; private set; }

		public ReadRecordsEventArgs(ReadRecordsState readRecordsState, int value, string error)
		{
			ReadRecordsState = readRecordsState;
			Value = value;
			Error = error;
		}

		/// <summary>
		/// State-only report: Value 0 and a null Error.
		/// </summary>
		public ReadRecordsEventArgs(ReadRecordsState readRecordsState)
			: this(readRecordsState, 0, null)
		{}

		/// <summary>
		/// Value without an error, e.g. (state, 42) gives Value 42 and Error null.
		/// </summary>
		public ReadRecordsEventArgs(ReadRecordsState readRecordsState, int value)
			: this(readRecordsState, value, null)
		{}
	}
}
