/*
 * Draws a string so that the point (x, y) is the chosen anchor of the measured text box instead of
 * its top-left corner.
 */
using System.Drawing;
using System;

namespace TalleTro.Ctrl
{
	public static class GraphicsExtensions
	{
		public static void DrawText(this Graphics g, string s, Font font, Brush brush, float x, float y, ContentAlignment alignment)
		{
			if (alignment == ContentAlignment.TopLeft)
			{
				g.DrawString(s, font, brush, x, y);
				return;
			}
			// The TopLeft case returns before this line, so it is never measured. For example,
			// MiddleCenter text measuring 40 by 10 at (100, 50) is drawn from (80, 45).
			var sz = g.MeasureString(s, font);
			switch (alignment)
			{
				case ContentAlignment.MiddleLeft:
					y -= sz.Height / 2f;
					break;
				case ContentAlignment.BottomLeft:
					y -= sz.Height;
					break;
				case ContentAlignment.TopCenter:
					x -= sz.Width / 2f;
					break;
				case ContentAlignment.MiddleCenter:
					y -= sz.Height / 2f;
					x -= sz.Width / 2f;
					break;
				case ContentAlignment.BottomCenter:
					y -= sz.Height;
					x -= sz.Width / 2f;
					break;
				case ContentAlignment.TopRight:
					x -= sz.Width;
					break;
				case ContentAlignment.MiddleRight:
					y -= sz.Height / 2f;
					x -= sz.Width;
					break;
				case ContentAlignment.BottomRight:
					y -= sz.Height;
					x -= sz.Width;
					break;
				default:
					// Combined flag values that are not among the nine single alignments end up
					// here.
					throw new ArgumentOutOfRangeException("alignment", alignment, null);
			}
			g.DrawString(s, font, brush, x, y);
		}
	}
}
