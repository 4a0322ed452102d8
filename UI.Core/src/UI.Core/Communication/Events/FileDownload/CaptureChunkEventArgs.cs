/*
 * Capture download progress: the current chunk number and the total chunk count, set only through
 * the constructor.
 */
using System;

namespace UI.Core.Communication.Events.FileDownload
{
	public class CaptureChunkEventArgs : EventArgs
	{
		public int CurrentChunk { get; private set; }

		public int TotalChunks { get; private set; }

		public CaptureChunkEventArgs(int currentChunk, int totalChunks)
		{
			CurrentChunk = currentChunk;
			TotalChunks = totalChunks;
		}
	}
}
