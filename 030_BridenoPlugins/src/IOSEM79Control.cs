using System;

namespace Brideno.Plugins
{
	public interface IOSEM79Control
	{
		event EventHandler<EventArgs> SetZeroClicked;

		void DrawImage(SkiaSharp.SKBitmap bitmap);
	}
}
