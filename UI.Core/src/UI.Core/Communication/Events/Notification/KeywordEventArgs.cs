/*
 * Keyword events share one KeywordInfo payload; KeywordSetEventArgs and KeywordChangedEventArgs
 * differ only by class, so handlers tell a set from a change by the type they receive.
 */
using System;

namespace UI.Core.Communication.Events.Notification
{
	public abstract class KeywordEventArgs : EventArgs
	{
		protected KeywordEventArgs(KeywordInfo keywordInfo)
		{
			KeywordInfo = keywordInfo;
		}

		public KeywordInfo KeywordInfo { get; }
	}

	public sealed class KeywordSetEventArgs : KeywordEventArgs
	{
		public KeywordSetEventArgs(KeywordInfo info)
			: base(info)
		{
		}
	}

	public sealed class KeywordChangedEventArgs : KeywordEventArgs
	{
		public KeywordChangedEventArgs(KeywordInfo info)
			: base(info)
		{
		}
	}
}
