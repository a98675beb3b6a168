using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Brideno.Registration
{
    //
    // Summary:
    //     16X16 Monochrome bitmask
    public class QualityMask
    {
        //
        // Summary:
        //     Gets/Sets the Name of the mask
        public string Name { get; set; }

        //
        // Summary:
        //     The bits of the mask array as an array of integer
        public int[] Array { get; set; }

        public const int MaskSize = 16;

        //
        // Summary:
        //     Converts this mask to a display string
        //
        // Returns:
        //     Returns the Name if the mask has bits
        public override string ToString()
        {
            // A mask with no bits shows as empty even when it has a name.
            if (Array != null) return Name;
            else return "";
        }

        //
        // Summary:
        //     The color of the mask not visible to outside
        [XmlIgnore()]
        public Color MaskColor { get; set; } = Color.Black;

        //
        // Summary:
        //     Sets the color of the mask and clears the bitmap cache
        //
        // Parameters:
        //   col:
        public void SetColor(Color col)
        {
            if (col != MaskColor)
            {
                MaskColor = col;
                // The cached bitmap was drawn in the old colour, so it is cleared. Setting the
                // same colour keeps the cache.
                MaskImageCashe = null;
            }
        }

        //
        // Summary:
        //     The cache of the bitmap of the mask generated with current settings
        [XmlIgnore()]
        public byte[] MaskImageCashe { get; set; }

        //
        // Summary:
        //     The PNG bytes of the mask image in the current color (made and cached on first call)
        public byte[] GetMaskImagePngData()
        {
            if (MaskImageCashe == null) this.GetMaskImage();
            return MaskImageCashe;
        }

        private static void AddItemsIfEnough(List<QualityMask> Masks, string Name, List<int> Items)
        {
            // A section becomes a mask only with a name and exactly 16 rows. With any other row
            // count the section is dropped; its rows are cleared either way, so they never reach
            // the next section's count.
            if (Name.Length > 0 && Items.Count == QualityMask.MaskSize)
            {
                List<int> Bits = new List<int>();
                foreach (int Item in Items)
                    for (int i = 0; i < QualityMask.MaskSize; i++)
                    {
                        // Bit i of each row is taken from the least significant end, so the row
                        // 0x0003 gives 1,1,0,0,... and a full mask holds 16 rows of 16 flags, 256
                        // in all.
                        int Bit = (Item >> i) & 0x1;
                        Bits.Add(Bit);
                    }
                Masks.Add(new QualityMask() { Name = Name, Array = Bits.ToArray() });
            }
            Items.Clear();
        }

        //
        // Summary:
        //     Reads mask file
        //
        // Parameters:
        //   file:
        public static QualityMask[] ReadMasks(string file)
        {
            List<QualityMask> Masks = new List<QualityMask>();
            List<int> Items = new List<int>();
            string Name = "";
            string[] rl = System.IO.File.ReadAllLines(file);
            for (int i = 0; i < rl.Length; i++)
            {
                string str = rl[i].Trim();
                if (str.StartsWith("[") && str.EndsWith("]"))
                {
                    // The rows gathered under the previous header are stored before the new name
                    // replaces it. Lines before the first header have an empty name, so they are
                    // never stored.
                    AddItemsIfEnough(Masks, Name, Items);
                    Name = str.Trim('[', ']');
                    continue;
                }
                if (str.StartsWith("byte"))
                {
                    var Lst = str.Split('=');
                    if (Lst.Length != 2) continue;
                    try
                    {
                        // The text after "=" is read in base 16, because MaskSize is also passed
                        // as the radix; "0x00FF}" becomes 255 after the brace is stripped.
                        // Unparsable values are skipped, which leaves the row short, and the
                        // section is then dropped.
                        int Number = Convert.ToInt32(Lst[1].Trim().Replace("}", ""), QualityMask.MaskSize);
                        Items.Add(Number);
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
            // Without this the last section in the file would be lost, since no further header
            // follows to store it.
            if (Items.Count > 0) AddItemsIfEnough(Masks, Name, Items);
            return Masks.ToArray();
        }
    }

    /// <summary>
    /// Property-grid editor that shows the fixed caption "Узор" as the value preview and offers no
    /// editing UI, since the edit style is None.
    /// </summary>
    public class QualityMaskEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Never called by the grid because the edit style is None.
            return null;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            e.Graphics.DrawString("Узор", new Font("Verdana", 8), Brushes.Black, e.Bounds);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }
    }
}
