/*
 * Pairs a link with one semaphore slot that is released once, from Dispose or from the finalizer;
 * after that, Link returns null.
 */
using System;
using System.Threading;
using UI.Core.Helpers;
using SerialPortWrapper;

namespace UI.Core.Communication.ConnectionManagers
{
	public sealed class LinkGuard : IDisposable
	{
		private AsyncSemaphore _semaphore;
		private ILink _link;

		public LinkGuard(AsyncSemaphore semaphore, ILink link)
		{
			_semaphore = semaphore;
			_link = link;
		}

		public ILink Link
		{
			get
			{
				return _link;
			}
		}

		~LinkGuard()
		{
			Release();
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Release();
		}

		private void Release()
		{
			// Interlocked.Exchange nulls each field atomically, so a second Dispose, or the
			// finalizer racing Dispose, gets null back and the ?. skips the second Release.
			Interlocked.Exchange(ref _link, null);
			Interlocked.Exchange(ref _semaphore, null)?.Release();
		}
	}
}
