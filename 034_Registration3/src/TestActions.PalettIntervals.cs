/*
 * Four dialog-driven utilities, each of which returns without doing anything if its file or folder
 * dialog is not confirmed with OK. The first pulls a color list out of an XML file, builds
 * numbered palette intervals from it and saves them beside the source. The second skips a fixed
 * byte offset in a binary file and reads four 32-bit integers. The third walks a folder tree,
 * widens width-1 line curves in each loadable planshet and reports totals. The fourth maps each
 * .pconf2 file to the value returned by GetRele and runs three checker predicates over the file
 * paths.
 */
using BrineNor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Xml;
using static System.Windows.Forms.LinkLabel;
using Brideno;

namespace Registration3
{
    public abstract partial class TestActions
    {
        private static void OpenPalettIntervals()
        {
            var dlg = new OpenFileDialog();
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            var xmlText = System.IO.File.ReadAllText(dlg.FileName);
            string colorsText = null;
            string valuesText = null;

            // If several Color or double elements occur, each later one overwrites the captured
            // text, so the last one wins. After the inner Read the reader sits on a text node with
            // an empty name, so the second test cannot match that same node.
            using (var rd = XmlTextReader.Create(new System.IO.StringReader(xmlText)))
            {
                while (rd.Read())
                {
                    if ((rd.Name == "Color")
                        && (rd.NodeType != XmlNodeType.EndElement))
                    {
                        rd.Read();
                        colorsText = rd.Value;
                    }
                    if ((rd.Name == "double")
                        && (rd.NodeType != XmlNodeType.EndElement))
                    {
                        rd.Read();
                        valuesText = rd.Value;
                    }
                }
            }

            if (colorsText == null)
            {
                return;
            }
            if (valuesText == null)
            {
                return;
            }

            var parts = colorsText.Trim().Split(' ');
            var colors = new List<Color>();
            var values = new List<decimal>();
            for (int n = 0; n < parts.Length; n++)
            {
                var part = parts[n];
                // Tokens without the autoNamed: prefix are skipped, so a color written in another
                // form produces no palette entry.
                if (!part.StartsWith("autoNamed:"))
                {
                    continue;
                }
                // For example, "autoNamed:(255,0,0)" becomes "255,0,0" and then three parts,
                // giving Color.FromArgb(255, 0, 0). Anything other than exactly three integers is
                // skipped.
                var sub_parts = part.Substring("autoNamed:".Length).Trim('(').Trim(')').Split(',');
                int r, g, b;
                if ((sub_parts.Length != 3) || !int.TryParse(sub_parts[0], out r) || !int.TryParse(sub_parts[1], out g) || !int.TryParse(sub_parts[2], out b))
                {
                    continue;
                }
                colors.Add(Color.FromArgb(r, g, b));
            }

            parts = valuesText.Trim().Split(' ');
            for (int n = 0; n < parts.Length; n++)
            {
                // Each space-separated token is passed through NormalizeDecimal before
                // decimal.TryParse, and tokens that still fail to parse are dropped.
                if (decimal.TryParse((string)NormalizeDecimal(parts[n]), out decimal v))
                {
                    values.Add(v);
                }
            }

            var palettIntervals = new Brideno.Registration.PalettIntervals();
            for (int i = 0; i < colors.Count; i++)
            {
                // The loop index becomes the interval number, so intervals are numbered 0, 1, 2…
                // in the order the colors appeared.
                palettIntervals.Add(new AcPalettInterval(i, colors[i]));
            }

            // A source file named pal.txt produces pal.xml in the same folder.
            var file_name = System.IO.Path.ChangeExtension(dlg.FileName, ".xml");
            SavePalettIntervals(palettIntervals, file_name);
        }


        private static void ReadBinaryHeader()
        {
            var fileDlg = new OpenFileDialog();
            if (fileDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            var fileStream = File.OpenRead(fileDlg.FileName);
            try
            {
                var reader = new BinaryReader(fileStream);
                // The stream has just been opened at position 0, so this seek leaves it at byte
                // 103. The four little-endian Int32 values then occupy bytes 103 to 118.
                fileStream.Seek(103, SeekOrigin.Current);
                var header = reader.ReadInt32();
                var IterationCount = reader.ReadInt32();
                var NStructCount = reader.ReadInt32();
                var Sec = reader.ReadInt32();

            }
            finally
            {
                // This runs even when a read throws, for example EndOfStreamException on a file
                // shorter than 119 bytes.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }

        private static void CountPlanshetCurves()
        {
            var folderDlg = new FolderBrowserDialog();
            if (folderDlg.ShowDialog() != DialogResult.OK)
                return;

            int totalCount = 0;
            int totalCurveCount = 0;
            foreach (var fileName in Directory.GetFiles(folderDlg.SelectedPath, "*.xml", SearchOption.AllDirectories))
                try
                {
                    // Any exception while loading or saving one file is swallowed by the empty
                    // catch, and that file adds to neither total.
                    bool found = false;
                    var planshet = (Brideno.Registration.Planshet)Brideno.Registration.Planshet.FromFile(fileName);
                    foreach (var inLc in planshet.LineCurves)
                    {
                        if (GetLineWidth(inLc) == 1)
                        {
                            SetLineWidth(inLc, 2);
                            found = true;
                            totalCurveCount++;
                        }
                    }
                    // A planshet is saved only if at least one of its curves was changed, so files
                    // with no width-1 curves are left untouched.
                    if (found)
                    {
                        totalCount++;
                        SavePlanshet(planshet);
                    }
                } catch
                {
                }
            // The first number is the count of planshets saved and the second is the count of
            // curves widened.
            System.Windows.Forms.MessageBox.Show("Всего " + totalCount.ToString() + " Ошибок " + totalCurveCount.ToString());
        }

        private static void LoadPriborConfigs()
        {
            var folderDlg = new FolderBrowserDialog();
            if (folderDlg.ShowDialog() == DialogResult.OK)
            {
                var checker = new FlagsChecker();
                checker.FlagBits = new Dictionary<string, int>();

                // Only the top folder is searched, because the default SearchOption is used here.
                var fileNames = Directory.GetFiles(folderDlg.SelectedPath, "*.pconf2");
                foreach (var fileName in fileNames)
                {
                    var pconf = Brideno.PriborConfig.FromFile(fileName);
                    // Keys are full file paths, which are distinct, so Add does not hit a
                    // duplicate key.
                    checker.FlagBits.Add(fileName, GetRele(pconf));
                }

                // ToArray forces each Where to call its predicate on every file-path key.
                checker.FlagBits.Keys.Where(checker.HasBit8).ToArray();
                checker.FlagBits.Keys.Where(checker.HasFlag).ToArray();
                checker.FlagBits.Keys.Where(checker.MatchesCode).ToArray();

                GetBackUpPath();
            }
        }
    }
}
