using Brideno.Standard.WinRemoting;
using System.Drawing;
using System.Drawing.Imaging;
using System.Management;
using System.Windows.Forms;

namespace Brideno.RemoteDesktop
{
	/// <summary>
	/// Captures the primary screen, scales it to MaxPictureWidth and packs it into a SendFrame
	/// diffed against the previous capture.
	/// </summary>
	public class RemoteDesktopCapture
	{
		public const int RowCount = 16;
		public const int ColCount = 20;


		private SendFrame lastCaptured = null;
		private int _maxPictureWidth;
		private double _imageResizeAspect;
		private double _dpiAspect;


		public int MaxPictureWidth { get => _maxPictureWidth; set => _maxPictureWidth = value; }
		public double ImageResizeAspect { get => _imageResizeAspect; set => _imageResizeAspect = value; }
		public double DpiAspect { get => _dpiAspect; set => _dpiAspect = value; }


		public RemoteDesktopCapture()
		{
			_maxPictureWidth = 1600;
			_imageResizeAspect = 1.0;
			_dpiAspect = 1.0;
		}


		/// <summary>
		/// When alfa is true, every block is marked changed so the receiver gets a full refresh.
		/// </summary>
		public SendFrame MakeSendFrame(Bitmap bmp, bool alfa)
		{
			SendFrame result = new SendFrame();

			result.AddFrame(bmp, lastCaptured);
			if (alfa)
			{
				var blocks = result.Blocks;
				for (int row = blocks.GetLowerBound(0); row <= blocks.GetUpperBound(0); row++)
					for (int col = blocks.GetLowerBound(1); col <= blocks.GetUpperBound(1); col++)
						blocks[row, col].NotChanged = false;
			}

			// The next call diffs against this frame, so alfa frames also become the baseline.
			lastCaptured = result;
			return result;
		}

		public SendFrame CaptureScreenAsync(bool alfa)
		{
			try
			{
				var PrimaryScreen = Screen.PrimaryScreen;
				var screenBounds = PrimaryScreen.Bounds;
				// Bounds are scaled by DpiAspect; with 1.5, a 1280x720 bound captures 1920x1080.
				int width = (int)(screenBounds.Width*DpiAspect);
				screenBounds = PrimaryScreen.Bounds;
				int height = (int)(screenBounds.Height*DpiAspect);
				// Ratio of captured width to output width, e.g. 1920 / 1600 = 1.2.
				ImageResizeAspect = (double)width / MaxPictureWidth;
				Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
				Rectangle r = new Rectangle(0, 0, width, height);
				Graphics gfxScreenshot = Graphics.FromImage(bitmap);
				try
				{
					gfxScreenshot.CopyFromScreen(r.Left, r.Top, 0, 0, r.Size);
				}
				finally
				{
					gfxScreenshot?.Dispose();
				}
				bitmap = ResizeImage(bitmap, MaxPictureWidth);
				return MakeSendFrame(bitmap, alfa);
			}
			catch
			{
				// Any capture or resize failure yields null and leaves lastCaptured unchanged.
				return null;
			}
		}

		private static Bitmap ResizeImage(Image image, int width)
		{
			// Keeps the aspect ratio: 1920x1080 resized to width 1600 gives height 900.
			int height = (int)(image.Height / ((double)image.Width / (double)width));
			return new Bitmap(image, width, height);
		}
	}
}
