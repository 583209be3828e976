/*
 * Wraps Canvas.Save and Canvas.Restore in a disposable, so a using block around drawing code
 * restores the saved canvas state when it ends. Begin saves at once; Dispose restores once, and a
 * second Dispose throws ObjectDisposedException instead of restoring again.
 */
using System;
using Android.Graphics;

namespace Events.Android.Utils
{
	public sealed class CanvasTransaction : IDisposable
	{
		private readonly Canvas _canvas;
		private volatile bool _disposed;

		public static CanvasTransaction Begin(Canvas canvas)
		{
			CanvasTransaction trans = new CanvasTransaction(canvas);
			trans.Begin();
			return trans;
		}

		private CanvasTransaction(Canvas canvas)
		{
			_canvas = canvas;
		}

		private void Begin()
		{
			_canvas.Save();
		}

		public void Dispose()
		{
			if (!_disposed)
			{
				_canvas.Restore();
				_disposed = true;
			}
			else
			{
				throw new ObjectDisposedException(typeof(CanvasTransaction).Name);
			}
		}
	}
}
