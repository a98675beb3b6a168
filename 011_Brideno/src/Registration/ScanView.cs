/*
 * Draws a scan image: for each pixel row of the visible depth range it reads a set of numbered
 * sensor values, linearly interpolates them across the road's width, and writes palette colours
 * straight into the control's bitmap. The palette intervals are loaded from a file on first use
 * and the Palett is built from them. ClearPalett drops both caches so that a new PalettFile is
 * picked up on the next access. DrawSession calls GetValuesConvert for each row, which calls
 * GetValues, and then passes the result to DrawData.
 */
using System;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing.Imaging;
using System.IO;

namespace Brideno.Registration
{
    public class ScanView : Curve
	{
        private PalettIntervals palettIntervals;

        [XmlIgnore]
        private PalettIntervals PalettIntervals
        {
            // The path is RegPaths.PalettsPath + PalettFile + ".Palett", for example
            // "ScanViewPalett.Palett" with the default name. A missing file throws instead of
            // returning null, so Palett and drawing fail until PalettFile names an existing file.
            get
            { if (palettIntervals == null)
                {
                    string file = RegPaths.PalettsPath + PalettFile + ".Palett";
                    if (File.Exists(file))
                        palettIntervals = PalettIntervals.FromFile(file);
                    else
                        throw new Exception("Палитра не найдена " + PalettFile);
                }
                return palettIntervals;
            }
            set { palettIntervals = value; }
        }
        private Palett palett;

        [Browsable(false)]
        public Palett Palett
        {
            get
            {
                // Built once and cached, so a later change to PalettFile is not seen until
                // ClearPalett resets it.
                if (palett == null)
                    palett = new Palett(PalettIntervals);
                return palett;
            }
        }
        
        /// <summary>
        /// Both caches are reset together; clearing only the intervals would leave a cached Palett
        /// still built from the old ones.
        /// </summary>
        public void ClearPalett()
        {
            palettIntervals = null;
            palett = null;
        }
        
        /// <summary>
        /// These overrides only forward to the base class; they exist so that Browsable(false)
        /// hides the inherited settings from the property editor.
        /// </summary>
        [Browsable(false)]
        public override decimal RecordPoint
        {
            get { return base.RecordPoint; }
            set { base.RecordPoint = value; }
        }
        
        [Browsable(false)]
        public override decimal RecordPointOffset
        {
            get { return base.RecordPointOffset; }
            set { base.RecordPointOffset = value; }
        }
        
        [Browsable(false)]
        public override string Mnemonic
        {
            get { return base.Mnemonic; }
            set { base.Mnemonic = value; }
        }
        
        [Browsable(false)]
        public override string Unit
        {
            get { return base.Unit; }
            set { base.Unit = value; }
        }
        
        [Browsable(false)]
        public override Color LineColor
        {
            get { return base.LineColor; }
            set { base.LineColor = value; }
        }
        
        [Browsable(false)]
        public override decimal ValueCost
        {
            get { return base.ValueCost; }
            set { base.ValueCost = value; }
        }
        
        [Browsable(false)]
        public override decimal CountStart
        {
            get { return base.CountStart; }
            set { base.CountStart = value; }
        }
        
        [Browsable(false)]
        public override string ConstantSourse
        {
            get { return base.ConstantSourse; }
            set { base.ConstantSourse = value; }
        }
        
        [GDisplayName("Название кривой с данными")]
        public string SourceCurveName { get; set; }

        private int pointsCount;
        [GDisplayName("Количество датчиков")]
        public int PointsCount
        {
            get { return pointsCount; }
            set
            {
                pointsCount = value;
            }
        }

        private string palettFile = "ScanViewPalett";

        [GDisplayName("Палитра")]
        [TxtFormatter]
        [Editor(typeof(SelectFileTypeEditor), typeof(UITypeEditor))]
        [FileSearсh(Path = "Paletts\\", Ext = ".Palett")]
        public string PalettFile
        {
            get { return palettFile; }
            set
            {
                palettFile = value;
            }
        }

        /// <summary>
        /// Sensor curves are read by SourceCurveName plus a 1-based index, so "S" with PointsCount
        /// 3 reads "S1", "S2" and "S3". The method returns null if the session has no data at this
        /// depth or any one sensor is missing, and then the whole row is skipped.
        /// </summary>
        private double[] GetValues(RecSession s, long depth)
        {
            
            double[] vs = new double[PointsCount];

            if (s.GetData(depth) == null)
                return null;

            for (int i = 0; i < PointsCount; i++)
            {
                double? dVal = s.GetValue(SourceCurveName + (i + 1), depth);
                if (dVal.HasValue == false)
                    return null;
                vs[i] = dVal.Value;
            }
            return vs;
        }

        /// <summary>
        /// Stretches PointsCount sensor values over h pixels and returns null whenever GetValues
        /// does.
        /// </summary>
        private double[] GetValuesConvert(RecSession s, long d, int h)
        {
            double[] curV = GetValues(s, d);
            if (curV == null)
                return null;

            if (curV.Length != PointsCount)
                return null;

            double[] resVal = new double[h];

            if (PointsCount == 1)
            {
                for (int j = 0; j < resVal.Length; j++)
                    resVal[j] = curV[0];
                return resVal;
            }

            // With N sensors there are N-1 gaps, so each gap spans h/(N-1) pixels; e.g. h=100, N=5
            // gives step 25 and gaps start at 0, 25, 50, 75. PointsCount of 1 fills the whole row
            // with that sensor's value above, and 0 or less gives a negative step.
            decimal step = (decimal)h / (decimal)(PointsCount - 1);

            int xl = 0;

            double cof = 0;

            int x = 0;

            // Each gap writes pixels start..stop-1 as a ramp from val0 toward val1. In the last
            // gap xl is -1, so cof reaches exactly 1 and the row ends on the last sensor's value.
            // With h=100 and N=5 the last gap runs from 75 to 100, and at j=99 cof is 24/(25-1)=1.
            // In earlier gaps the ramp stops just short of val1, because the next gap starts on
            // that value.
            for (int i = 0; i < PointsCount - 1; i++)
            {
                double val0 = curV[i];
                double val1 = curV[i + 1];
                int start = (int)(i * step);
                int stop = (int)((i + 1) * step);
                for (int j = start; j < stop; j++)
                {
                    xl = i == PointsCount - 2 ? -1 : 0;
                    x = j - start;
                    cof = (double)x / (double)(stop-start+xl);
                    // Guards against a computed index falling outside the h-pixel result.
                    if (j >= 0 && j < resVal.Length)
                        resVal[j] = val0 + (val1 - val0) * cof;
                }
            }            

            return resVal;
        }

        public override bool NeddHDCToDraw
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Locks the whole bitmap and treats every pixel as a 32-bit uint, so the image must use a
        /// 32-bit pixel format. Row y is written from one pixel inside the road's left edge.
        /// </summary>
        private void DrawData(Bitmap img, int y, double[] vals, Road r, UnitConvert convert)
        {
            var bits = img.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.WriteOnly, img.PixelFormat);
            try
            {
                unsafe
                {
                    {
                        uint* curLine = (uint*)bits.Scan0.ToPointer();
                        int imgWidth = img.Width;
                        int pX = (int)convert.CmToPointsF(r.StartPosition) + 1;
                        int textureIndex = imgWidth * y + pX;
                        int MaxIds = imgWidth * img.Height;
                        if (textureIndex < 0)
                            return;
                        for (int i = 0; i < vals.Length; i++)
                        {
                            // Values are truncated to short and then reinterpreted as ushort, so a
                            // negative value such as -1 becomes 65535. Such values, and any index
                            // past the palette's end, are skipped by the check below unless the
                            // palette is that long.
                            ushort coIndex = (ushort)(short)vals[i];
                            if (coIndex >= Palett.Colors.Length)
                                continue;
                            int curindex = textureIndex + i;
                            if (curindex >= 0 && curindex < MaxIds)
                                curLine[curindex] = Palett.Colors[coIndex];
                        }                        
                    }
                }
            }
            finally
            {
                // Unlocking in finally releases the bitmap even after the early return or an
                // exception.
                img.UnlockBits(bits); 
            }
        }

        public override void DrawSession(RecSession s, MainGraphicsControl graph, DepthDiapason diap)
        {
            UnitConvert convert = graph.UnitConvert;

            // Road is a 1-based road number; an out-of-range, missing or hidden road draws
            // nothing.
            if (Road <= 0 || Road > ((Planshet)graph.Planshet).Roads.Count)
                return;

            Road road = ((Planshet)graph.Planshet).GetRoad(Road);
            if (road == null || !road.Visible)
                return;

            // Rows are drawn every dx1 pixel, and the range extends dx2 pixels beyond the
            // requested depths. If diap.Up maps to 10 points, drawing starts at -54; the start is
            // clamped at -64 and the end at Height+64.
            int dx1 = 1;
            int dx2 = 64;

            int y = convert.DepthToPoints(diap.Up - graph.DepthPosition) - dx2;
            if (y < -dx2)
                y = -dx2;
            int endPos = convert.DepthToPoints(diap.Down - graph.DepthPosition) + dx2;
            if (endPos > graph.Height + dx2)
                endPos = graph.Height + dx2;

            Bitmap img = (Bitmap)graph.Image;


            for (; y < endPos; y += dx1)
            {
                // The row's depth is shifted by RecordPointCm and rounded to the session step, so
                // neighbouring rows may read the same sample.
                long depth = s.RoundToStep(convert.PointsToDepth(y) + graph.DepthPosition - RecordPointCm);

                int x = (int)convert.CmToPointsF(road.StartPosition) + 1;

                int roadWidth = x + convert.CmToPoints(road.RoadWidth);

                // The interpolated row is two pixels narrower than the road, leaving a margin at
                // each edge.
                int dWidth = roadWidth - x - 2;


                double[] vals = GetValuesConvert(s, depth, dWidth);
                if (vals == null)
                    continue;

                DrawData(img, y, vals, road, convert);
            }


        }
    }
}
