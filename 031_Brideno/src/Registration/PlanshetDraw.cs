/*
 * Draws a Planshet's curves for a depth range onto the bitmap behind a MainGraphicsControl. When
 * configured, it then marks depths that have a manual MM record with full-width red lines, and in
 * compare mode it shades the gap between a road's two line curves. DrawCurves builds a
 * PlanshetDrawingContext from the control's unit conversion, depth position and pixel height, asks
 * the Planshet for drawing tasks and hands each one the bitmap according to its concrete type.
 * FillCompare then reads back the pixels already drawn, so it has to run after the curves are
 * painted.
 */
using System;
using System.Drawing;
using System.Linq;

namespace Brideno.Registration
{
   public static class PlanshetDraw
   {
       public static void DrawCurves(this Planshet plt, RecSession s,  MainGraphicsControl g, DepthDiapason diap)
       {
           // The control's Image must be a Bitmap, since the cast throws for any other Image type.
           Bitmap bmp = (Bitmap)g.Image;

           var c = new PlanshetDrawingContext(plt, g.UnitConvert, s, g.DepthPosition, g.HeightPix);
           // Each task is tested against all four task types in turn, so a task of some other type
           // is simply not drawn.
           foreach ( DrawingTask tsk in plt.GetDrawingTasks(c, s, diap))
           {
               if (tsk is DrawingTaskAcoustic)
               {
                   ((DrawingTaskAcoustic)tsk).Draw(bmp);
               }
               if (tsk is DrawingTaskLines)
               {
                   ((DrawingTaskLines)tsk).Draw(bmp);
               }
               if (tsk is DrawingTaskQuality)
               {
                   ((DrawingTaskQuality)tsk).Draw(bmp);
               }
               if (tsk is DrawingTaskStrings)
               {
                   ((DrawingTaskStrings)tsk).Draw(bmp);
               }
           }

           // When set, every depth from diap.Up to diap.Down inclusive is checked one unit at a
           // time.
           if (Reg3Config.Instance.MMOnWholeWidth)
           {
               // выделить MM
               for (long y = diap.Up; y <= diap.Down; y++)
               {
                   // GetData can return null for a depth with no record, and those depths are
                   // skipped.
                   var rec = s.GetData(y);
                   if (rec != null && rec.MM.MMPresent && rec.MM.IsManual)
                   {
                       // Depth is made relative to the current scroll position before conversion.
                       // For example, y = 1050 with DepthPosition = 1000 converts 50 depth units
                       // to a pixel row.
                       int yp = g.UnitConvert.DepthToPoints(y - g.DepthPosition);
                       g.Graphics.DrawLine(Pens.Red, 0, yp, g.Width, yp);
                   }
               }
           }

           // Compare shading finds curves by their pixel colour, so it must come after the task
           // loop has drawn them.
           if (plt.CompareMode)
           {
               FillCompare(g);
           }
       }

       public static unsafe void FillCompare(MainGraphicsControl mg)
        {
            Planshet plt = mg.Planshet;
            var bmp = mg.Image as Bitmap;

            // The whole bitmap is locked in its own pixel format, and the int pointer below treats
            // each pixel as one 32-bit ARGB value.
            var bits = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.ImageLockMode.ReadWrite, bmp.PixelFormat);

            try
            {
                int* pixels = (int*)bits.Scan0.ToPointer();
                int width = bmp.Width;


                // For every pixel row, every road is examined, and only roads with exactly two
                // line curves are shaded.
                for (int y = 0, count = bmp.Height; y < count; y++)

                    for (int r = 0; r < plt.Roads.Count;r++)
                    {
                        Road rd = plt.Roads[r];
                        // LineCurve.Road is compared with r + 1, so road numbers on curves count
                        // from 1 while the Roads list index counts from 0.
                        LineCurve[] curves = plt.LineCurves.Where(c => c.Road == r + 1).ToArray();

                        int pixB = mg.UnitConvert.CmToPoints(rd.StartPosition);
                        int pixE = mg.UnitConvert.CmToPoints(rd.EndPosition);

                        if (curves.Length == 2)
                        {
                            int x1 = -1;
                            int x2 = -1;

                            // The scan stays strictly inside the road's pixel span. x1 and x2 end
                            // up as the rightmost pixel in this row whose colour equals each
                            // curve's LineColor.
                            for (int X = pixB+1; X < pixE-1;X++)
                            {
                                int p = X + y * width;
                                Color o = Color.FromArgb(pixels[p]);
                                if (o.ToArgb() == curves[0].LineColor.ToArgb())
                                { x1 = X; }
                                if (o.ToArgb() == curves[1].LineColor.ToArgb())
                                { x2 = X; }
                                
                            }
                            // Shading needs both curve colours found in this row, otherwise the
                            // row is left as drawn.
                            if (x1 > 0 && x2 > 0)
                            {
                                // Fills between the curves without touching them. For example, x1
                                // = 40 and x2 = 50 paints x = 41 through 47, which leaves two
                                // pixels before the right curve.
                                for (int x = Math.Min(x1, x2)+1; x < Math.Max(x1, x2)-2; x++)
                                {
                                    int p = x + y * width;
                                    pixels[p] = Color.IndianRed.ToArgb(); 
                                }
                            }
                                

                        }
                    }
            }
            finally
            {
                // UnlockBits sits in finally, so the bitmap is released even if pixel access
                // throws.
                bmp.UnlockBits(bits);
            }

        }

    }
}
