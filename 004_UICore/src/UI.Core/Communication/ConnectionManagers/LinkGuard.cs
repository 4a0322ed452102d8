using System;
using System.Threading;
using UI.Core.Helpers;
using Link = SerialPortWrapper.ILink;

namespace UI.Core.Communication.ConnectionManagers
{
	public sealed class LinkGuard : IDisposable
	{
		private AsyncSemaphore _semaphore;
		private Link _link;

		public LinkGuard(AsyncSemaphore semaphore, Link link)
		{
			_semaphore = semaphore;
			_link = link;
		}

		public Link Link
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
			Interlocked.Exchange(ref _link, null);
			Interlocked.Exchange(ref _semaphore, null)?.Release();
		}
	}
}
