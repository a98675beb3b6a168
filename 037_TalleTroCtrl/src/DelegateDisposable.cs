/*
 * Runs the given action on the first Dispose call only. The flag is set in finally, so even if the
 * action throws, later calls do nothing.
 */
using System;

namespace TalleTro.Ctrl
{
	sealed class DelegateDisposable : IDisposable
	{
		bool _disposed;
		readonly Action _dispose;

		public DelegateDisposable(Action dispose)
		{
			_dispose = dispose;
		}

		public void Dispose()
		{
			if (_disposed)
				return;
			try
			{
				_dispose();
			}
			finally 
			{
				_disposed = true;	
			}
		}
	}
}
