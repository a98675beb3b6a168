/*
 * Draws an Asm as a table bitmap with columns for name, length, diameter, weight and a picture
 * column, plus method labels to its right. Each selected entry is one row whose height is
 * proportional to its length, between a 400 px header and a 400 px totals row. Entry pictures are
 * loaded from the Pictures folder under RegPaths.App, or replaced by a grey box. For PltAsmEntry
 * rows, methods are matched to planshet curves and labelled at their record points with depth from
 * the top and length to the end. The caller owns the returned image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Brideno.Registration
{
  static public class AsmExtentions
  {
    /// <summary>
    /// YCoef sets the vertical scale as 1000 / YCoef pixels per metre; with the default 3, a 1.5 m
    /// entry is 500 px tall.
    /// </summary>
    static public Image GetAsmImage(this Asm asm, decimal YCoef = 3)
    {

      #region float CharHeights;

      // The font sizes are in points and shrink as UnitConvert.ScaleFactor grows; a factor of 2
      // gives 32 here.
      int CharHeights = (int)(64 / UnitConvert.ScaleFactor);

      #endregion

      #region int NamesWidth,LengthWidth, DiamWidth,  WeightWidth, TotalsHeight

      int smlWidth = (int)(48 / UnitConvert.ScaleFactor); ;

      // The fixed pixel widths put the data columns at 0 to 3000; the picture is centred at 3400
      // and labels start at 3800.
      int NamesWidth = 1000;

      int LengthWidth = 400;
      int DiamWidth = 400;
      int WeightWidth = 400;

      int SizeHeader = 400;
      int TotalsHeight = 400;
      int PicsWidth = 800;
      #endregion



      asm.UpDatePlanshets(false);

      // Despite its name this is the image height: a 6 m assembly with YCoef 3 gives 2000 + 800 =
      // 2800 px.
      int StructWidth = (int)(asm.Selected.Sum(s => s.Length) * 1000 / YCoef) + SizeHeader + TotalsHeight;

      int TotalWidth = 5000;

      string pict = RegPaths.App + "Pictures" + System.IO.Path.DirectorySeparatorChar;

      Image bmp = new Bitmap(TotalWidth, StructWidth);
      StringFormat sf = new StringFormat
      {
        Alignment = StringAlignment.Center,
        LineAlignment = StringAlignment.Center
      };

      Pen blk = new Pen(Color.Black, 2);

     
      using (Graphics g = Graphics.FromImage(bmp))
      {
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
        g.Clear(Color.White);

        Font fnt = new Font("Tahoma", CharHeights, FontStyle.Bold);
        g.DrawString("Название", fnt, Brushes.Black, NamesWidth / 2, SizeHeader / 2, sf);
        g.DrawString("L, м", fnt, Brushes.Black, NamesWidth + LengthWidth / 2, SizeHeader / 2, sf);
        g.DrawString("D, мм", fnt, Brushes.Black, NamesWidth + DiamWidth + LengthWidth / 2, SizeHeader / 2, sf);
        g.DrawString("M, кг", fnt, Brushes.Black, NamesWidth + DiamWidth + LengthWidth + WeightWidth / 2, SizeHeader / 2, sf);
        g.DrawString("[" + "Точка записи, м" + "] Метод [" + "Мертвый конец, м" + "]", fnt, Brushes.Black, NamesWidth + DiamWidth + LengthWidth + WeightWidth + PicsWidth / 2, SizeHeader / 2, new StringFormat { LineAlignment = StringAlignment.Center });

        g.DrawString("Итого", fnt, Brushes.Black, NamesWidth / 2, StructWidth - TotalsHeight / 2, sf);
        g.DrawString((asm.Selected.Sum(s => s.Length)).ToString("0.00"), fnt, Brushes.Black, NamesWidth + LengthWidth / 2, StructWidth - TotalsHeight / 2, sf);
        g.DrawString(asm.Selected.Sum(s => s.Weight).ToString("0.0"), fnt, Brushes.Black, NamesWidth + LengthWidth + DiamWidth + WeightWidth / 2, StructWidth - TotalsHeight / 2, sf);
        // The totals row shows the largest diameter, not a sum.
        g.DrawString(asm.Selected.Max(s => s.Diam).ToString(), fnt, Brushes.Black, NamesWidth + LengthWidth + DiamWidth / 2, StructWidth - TotalsHeight / 2, sf); 

        int NextTop = SizeHeader;
        decimal TotalLength = 0;

        // NextTop is the pixel top of the current row and TotalLength the metres of the rows above
        // it.
        foreach (AsmEntry es in asm.Selected)
        {
          int entryDiam = (int)es.Diam;
          // The height is truncated, so an entry under YCoef/1000 m gets 0 and is skipped
          // entirely, adding nothing to TotalLength.
          int entryHeight = (int)(es.Length / YCoef * 1000);
          if (entryHeight != 0)
          {

            if (entryDiam == 0)
              entryDiam = 80;

            string PicFileName = System.IO.Path.Combine(pict,es.Picture.GetFile(asm.AsmPictureVariant));
            Image entryPicture = null;
            if (System.IO.File.Exists(PicFileName))
            {
              entryPicture = Image.FromFile(PicFileName);
              decimal PartratioPicFromFile = entryPicture.Height / (decimal)entryHeight;
              // The picture is scaled to the row height and its width then multiplied by YCoef; a
              // 100×1000 image in a 500 px row gives 100·3/2 = 150 px.
              entryDiam = (int)(entryPicture.Width * YCoef / PartratioPicFromFile);
            }
            else
            {
              // Without a file the box uses the diameter as its width, or 80 px when the diameter
              // is 0.
              entryPicture = new Bitmap(entryDiam, entryHeight);
              using (Graphics gg = Graphics.FromImage(entryPicture))
              {
                gg.Clear(Color.LightGray);
                gg.DrawRectangle(new Pen(Color.Blue, 4), 2, 2, entryDiam - 4, entryHeight - 4);
              }
            }

            //Отметки
            g.DrawImage(entryPicture, new Rectangle(NamesWidth + LengthWidth + DiamWidth + WeightWidth + PicsWidth / 2 - entryDiam / 2, NextTop, entryDiam, entryHeight));
            // Image.FromFile keeps the file open until the image is disposed, so each picture is
            // released right after drawing.
            entryPicture.Dispose();
            string dets = es.GetName() + "\r\nL = " + es.Length + "м, D = " + es.Diam + "мм";
            if (es.Weight != 0)
              dets += "\r\nМ = " + es.Weight + "кг";

            int top = NextTop + entryHeight / 2;

            g.DrawString(asm.GetWrapName(es.GetName()), fnt, Brushes.Black, NamesWidth / 2, top, sf);
            g.DrawString(es.Length.ToString("0.00"), fnt, Brushes.Black, NamesWidth + LengthWidth / 2, top, sf);
            if (es.Diam != 0)
              g.DrawString(es.Diam.ToString(), fnt, Brushes.Black, NamesWidth + LengthWidth + DiamWidth / 2, top, sf);
            if (es.Weight != 0)
              g.DrawString(es.Weight.ToString("0.0"), fnt, Brushes.Black, NamesWidth + LengthWidth + DiamWidth + WeightWidth / 2, top, sf);

            if (es is PltAsmEntry && es.Picture.Methods.Length > 0)
            {
              SortedDictionary<decimal, string> mdetails = new SortedDictionary<decimal, string>();
              PltAsmEntry pltl = es as PltAsmEntry;
              foreach (string m in es.Picture.Methods)
              {
                string mname = "";
                string cname = "";
                // A method string is either "name=curve" or a single name used as both method and
                // curve name.
                string[] methl = m.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                if (methl.Length > 1)
                {
                  mname = methl[0].Trim();
                  cname = methl[1].Trim();
                }
                else
                  mname = cname = m.Trim();
                Curve curve = pltl.Planshet.Curves.FirstOrDefault(c => c.Name.ToLower().Trim() == cname.Trim().ToLower());
                if (curve != null)
                {
                  // pat is the depth from the top of the assembly for the label text; the
                  // dictionary is keyed by the position within this entry.
                  decimal pat = curve.RecordPoint + TotalLength;
                  decimal posi = curve.RecordPoint;
                  if (!mdetails.ContainsKey(posi))
                    mdetails.Add(posi, "[" + pat.ToString("0.00") + "] " + mname);
                  else
                    if (mdetails[posi].Count(ch => ch == '\n') < 2)
                    {
                      if (mdetails[posi].Length - mdetails[posi].LastIndexOf('\n') > 30)
                        mdetails[posi] += "\r\n";
                      else
                        mdetails[posi] += ", ";
                      mdetails[posi] += mname;
                    }
                }
              }
              if (mdetails.Count > 0)
              {
                decimal first = mdetails.Keys.Min();
                int ptop = NextTop + (int)(first * 1000 / YCoef);
                // Labels start level with the first curve, but if it lies below half the row they
                // start a third of the way down.
                if(first>entryHeight/2)
                  ptop = NextTop + entryHeight / 3;

                foreach (decimal pos in mdetails.Keys)
                {
                  int top2 = NextTop + (int)(pos * 1000 / YCoef);
                  dets = mdetails[pos];
                  // The bracketed value is the length from the record point to the bottom of the
                  // assembly: total 10 m, 4 m above, point at 1.5 m gives 4.5.
                  decimal LengthToEnd = asm.Selected.Sum(s => s.Length) - (pos + TotalLength);
                  dets += " [" + LengthToEnd.ToString("0.00") + "]";

                  Font nmFont = new Font("Tahoma", smlWidth, FontStyle.Bold);
                  g.DrawString(dets, nmFont, Brushes.Black, NamesWidth + LengthWidth + DiamWidth + WeightWidth + PicsWidth, ptop, new StringFormat { LineAlignment = StringAlignment.Center });
                  // A leader runs from the curve's depth on the picture's centre line to the
                  // label.
                  g.DrawLine(new Pen(Color.Black, 2), NamesWidth + LengthWidth + DiamWidth + WeightWidth + PicsWidth / 2, top2, NamesWidth + LengthWidth + DiamWidth + WeightWidth + PicsWidth, ptop);
                 
                  // Each label moves the next one down by 100 px plus 100 px per extra line.
                  ptop += 100 + 100 * dets.Count(c => c == '\n');
                }
              }
            }



            g.DrawLine(blk, 0, NextTop, NamesWidth + LengthWidth + DiamWidth + WeightWidth + PicsWidth / 2, NextTop);
            NextTop += entryHeight;

            TotalLength += es.Length;
          }
        }

        // A thicker line closes the last drawn row across the data columns.
        g.DrawLine(new Pen(Color.Black, 6), 0, NextTop, NamesWidth + LengthWidth + DiamWidth + WeightWidth, NextTop);

        // The column borders run the full image height, through the header and totals rows.
        g.DrawLine(blk, NamesWidth, 0, NamesWidth, StructWidth);
        g.DrawLine(blk, NamesWidth + LengthWidth, 0, NamesWidth + LengthWidth, StructWidth);
        g.DrawLine(blk, NamesWidth + LengthWidth + DiamWidth, 0, NamesWidth + LengthWidth + DiamWidth, StructWidth);
        g.DrawLine(blk, NamesWidth + LengthWidth + DiamWidth + WeightWidth, 0, NamesWidth + LengthWidth + DiamWidth + WeightWidth, StructWidth);
      }
      return bmp;
    }
  }
}
