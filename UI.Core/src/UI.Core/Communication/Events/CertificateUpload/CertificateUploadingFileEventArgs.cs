/*
 * Immutable progress report for a certificate upload at file level: the current file number and
 * the file total.
 */
using System;

namespace UI.Core.Communication.Events.CertificateUpload
{
	public class CertificateUploadingFileEventArgs : EventArgs
	{
		public int CurrentFile { get; }

		public int TotalFiles { get; }

		public CertificateUploadingFileEventArgs(
			int currentFile,
			int totalFiles)
		{
			TotalFiles = totalFiles;
			CurrentFile = currentFile;
		}
	}
}
