/*
 * Immutable progress report for a certificate upload: which chunk is current and how many chunks
 * there are.
 */
using System;

namespace UI.Core.Communication.Events.CertificateUpload
{
	public class CertificateUploadingChunkEventArgs : EventArgs
	{
		public int CurrentChunk { get; }

		public int TotalChunks { get; }

		public CertificateUploadingChunkEventArgs(
			int currentChunk,
			int totalChunks)
		{
			CurrentChunk = currentChunk;
			TotalChunks = totalChunks;
		}
	}
}
