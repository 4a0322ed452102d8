/*
 * Carries the path of the file being deleted, set once by the constructor.
 */
using System;

namespace UI.Core.Communication.Events
{
	public class DeleteFileEventArgs : EventArgs
	{
		public DeleteFileEventArgs(string currentFilePath)
		{
			CurrentFilePath = currentFilePath;
		}

		public string CurrentFilePath { get; private set; }
	}
}
