/*
 * Holds a named 16×16 pattern stored as one column index per row, paints it into a bitmap in a
 * mask colour over black, and loads such patterns from XML files. ReadMasks takes a directory path
 * and AddRealized deserializes each *.xml file in it into one QualityMask. SetColor stores the
 * colour and repaints the cached bitmap, so the pattern pixels use that colour only after it has
 * been called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using SnmLib;

namespace Brideno.Registration
{

    public class QualityMask
    {
        public string Name { get; set; }
        /// <summary>
        /// Row-to-column map: entry j names the single column lit in row j, and the constructor
        /// sizes it to MaskSize.
        /// </summary>
        public int[] Array { get; set; }
        public const int MaskSize = 16;

        [XmlIgnore]
        Color MaskColor { get; set; }

        Color BackColor = Color.Black;
        Bitmap Mask;

        public override string ToString()
        {
            return Name;
        }

        public void SetColor(Color col)
        {
            MaskColor = col;
            Mask = PaintWithColor(Array);
        }

        [XmlIgnore]
        public Bitmap MaskImage
        {
            get { return PaintWithColor(Array); }
        }

        /// <summary>
        /// Pixel (x = i, y = j) gets MaskColor only when Array[j] equals i, so Array[3] = 5 lights
        /// pixel (5,3); a row whose value lies outside 0..15 stays entirely BackColor. Array must
        /// hold at least MaskSize entries.
        /// </summary>
        Bitmap PaintWithColor(int[] a)
        {
            Bitmap b = new Bitmap(MaskSize, MaskSize);
            for(int i = 0; i < MaskSize; i ++)
                for(int j = 0; j < MaskSize; j++)
                    if (Array[j] == i)
                        b.SetPixel(i, j, MaskColor);
                    else
                        b.SetPixel(i, j, BackColor);
            return b;
        }

        static void AddRealized(List<QualityMask> ms, DirectoryInfo dir, List<int> ms_len)
        {
            foreach (FileInfo fi in dir.GetFiles("*.xml"))
            {
                // The extra-type list given to XmlSerializer has one QualityMask[] entry per
                // element of ms_len.
                Type[] ts = new Type[ms_len.Count];
                for (int i = 0; i < ts.Length; i++ )
                    ts[i] = typeof(QualityMask[]);
                XmlSerializer xs = new XmlSerializer(typeof(QualityMask), ts);
                using (StreamReader str = fi.OpenText())
                    ms.Add((QualityMask)xs.Deserialize(str));
            }
        }

        public static QualityMask[] ReadMasks(string file)
        {
            List<QualityMask> ms = new List<QualityMask>();
            List<int> ms_len = new List<int>();
            DirectoryInfo dir = new DirectoryInfo(file);
            // A directory that does not exist gives an empty array rather than an error.
            if (dir.Exists)
            {
                AddRealized(ms, dir, ms_len);
            }
            return ms.ToArray();
        }

        public QualityMask()
        {
            Array = new int[MaskSize];
        }
    }
}
