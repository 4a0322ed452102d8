/*
 * File download progress: the current file number and the total file count, set only through the
 * constructor.
 */
using System;

namespace UI.Core.Communication.Events.FileDownload
{
	public class DownloadFileEventArgs : EventArgs
	{
		public int CurrentFile { get; private set; }

		public int TotalFiles { get; private set; }

		public DownloadFileEventArgs(int currentFile, int totalFiles)
		{
			CurrentFile = currentFile;
			TotalFiles = totalFiles;
		}
	}
}
