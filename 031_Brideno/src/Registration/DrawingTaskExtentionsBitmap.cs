/*
 * Renders drawing tasks onto a Bitmap through one extension method per task kind. Acoustic tasks
 * write 32-bit values straight into locked pixel memory, row by row. Line tasks draw polylines
 * with a native gdi32 pen on Windows and with GDI+ under Mono on Linux. Quality and string tasks
 * paint through a Graphics over the bitmap. The acoustic overload that takes no data passes each
 * block of task.Data to the per-block overload.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Linq;

namespace Brideno.Registration
{
    public static class DrawingTaskExtentionsBitmap
    {
        [DllImport("gdi32.dll")]
        static extern IntPtr CreatePen(int fnPenStyle, int nWidth, int crColor);

        [DllImport("gdi32.dll")]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        [DllImport("gdi32.dll")]
        static extern bool Polyline(IntPtr hdc, IntPtr lppt, int cPoints);

        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Packs the points into x,y int pairs, which is the layout Polyline expects for its POINT
        /// array. The buffer is pinned with fixed for the native call, and the line is drawn with
        /// whatever pen is selected into hdc. A zero hdc draws nothing.
        /// </summary>
        static unsafe void DrawLinesGDI(Point[] points, IntPtr hdc, int col, int width)
        {
            if (hdc != IntPtr.Zero)
            {
                fixed (int* pts = new int[points.Length * 2])
                {
                    for (int i = 0; i < points.Length; i++)
                    {
                        pts[i * 2] = points[i].X;
                        pts[i * 2 + 1] = points[i].Y;
                    }
                    Polyline(hdc, (IntPtr)pts, points.Length);
                }
            }
        }
        
        public static void Draw(this DrawingTaskAcoustic task, Bitmap bmp)
        {
            foreach (var data in task.Data)
            {
                task.Draw(bmp, data);
            }
        }
        
        /// <summary>
        /// Keys are bitmap row numbers, and every row from the smallest key to the largest is
        /// filled. A row without its own key repeats the last row that had one, so keys 10 and 13
        /// give rows 11 and 12 the data of row 10.
        /// </summary>
        public static unsafe  void Draw(this DrawingTaskAcoustic task, Bitmap bmp, Dictionary<int,uint[]> data)
        {
            if (data.Count == 0)
                return;

            BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);

            try
            {
                int w = bmp.Width;
                int sz = w * bmp.Height;
                // Pixels are addressed as 32-bit values and row i starts at index w*i, which needs
                // a 32-bit pixel format where a row holds exactly w values.
                UInt32* Line = (UInt32*)bmpData.Scan0;
                int first = data.Keys.Min();
                int last = data.Keys.Max();
                uint[] lastline = null;
                for (int i = first; i <=last ; i++)
                {
                    if (data.ContainsKey(i))
                        lastline = data[i];
                    if (lastline == null)
                        continue;
                    var pos = w * i + task.StartX;
                    // Skips rows that would start before the buffer or run past its end. With
                    // w=100, height 50 (sz=5000), StartX=20 and WaveWidth=40, row 49 starts at
                    // 4920, and 4960 < 5000, so it is drawn.
                    if (pos < 0 || pos + task.WaveWidth >= sz)
                        continue;
                    task.FillAcLine(Line, pos, lastline);
                }
            }
            finally
            {
                // Unlocking in finally leaves the bitmap usable even if filling a row throws.
                bmp.UnlockBits(bmpData);
            }
        }

        public static void Draw(this DrawingTaskLines task, Bitmap bmp)
        {
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // gdi32 is Windows only: under Mono on Linux the same polylines go through GDI+.
                if (RegPaths.IsLinuxRuntime)
                {
                    using (var pen = new Pen(task.Color, task.Width))
                        foreach (var points in task.Points.Where(p => p.Length > 1))
                            g.DrawLines(pen, points);
                    return;
                }
                IntPtr hdc = g.GetHdc();
                try
                {
                    // Builds a GDI COLORREF laid out as 0x00BBGGRR. For example, red 255, green
                    // 128 and blue 0 give 255 + 32768 = 33023.
                    int col = task.Color.R + (task.Color.G << 8) + (task.Color.B << 16);
                    IntPtr pen = CreatePen(0 /* PS_SOLID */, task.Width, col);
                    IntPtr oldPen = SelectObject(hdc, pen);
                    foreach (var points in task.Points)
                    {
                        if (points.Length > 1)
                            DrawLinesGDI(points, hdc, col, task.Width);
                    }
                    // The old pen is put back before DeleteObject, because a pen still selected
                    // into a device context must not be deleted.
                    SelectObject(hdc, oldPen);
                    DeleteObject(pen);
                }
                finally
                {
                    // The Graphics cannot be used while its hdc is held, so the handle is released
                    // in finally even if drawing fails.
                    g.ReleaseHdc(hdc);
                }
            }
        }

        public static void Draw(this DrawingTaskQuality task, Bitmap bmp)
        {
            using (Graphics g = Graphics.FromImage(bmp))
            {
                foreach (var item in task.Items)
                {
                    // Each item fills a band task.Width wide and one cell high at row item.Pos. An
                    // item image is decoded from its bytes and tiled across the band in CellSize
                    // squares; for Width 50 and CellSize 20 the tiles sit at x offsets 0, 20 and
                    // 40.
                    g.FillRectangle(new SolidBrush(item.BackColor), task.LeftPos, item.Pos, task.Width, task.CellSize);
                    if (item.ImageData != null)
                    {
                        Bitmap tmap = new Bitmap(new System.IO.MemoryStream(item.ImageData));
                        for (int x = 0; x < task.Width; x += task.CellSize)
                        {
                            g.DrawImage(tmap, x + task.LeftPos, item.Pos, task.CellSize, task.CellSize);
                        }
                    }
                }
            }
        }

        public static void Draw(this DrawingTaskStrings task, Bitmap bmp)
        {
            using (Graphics g = Graphics.FromImage(bmp))
            {

                // One font and one brush serve every string in the task.
                Font font = new Font("Tahoma", task.FontSize / (float)UnitConvert.ScaleFactor, FontStyle.Bold);
                Brush brush = new SolidBrush(task.Color);
                foreach (var d in task.Items)
                {
                    g.DrawString(d.Text, font, brush, d.X, d.Y);
                }
            }
        }
    }
}
