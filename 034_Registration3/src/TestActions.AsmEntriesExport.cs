/*
 * Static test routines that turn data files into reports and constant sets, and that share no
 * state, so they can run in any order. One reads a serialized assembly and writes each PltAsmEntry
 * as a spreadsheet row and as a per-channel text listing. One reads the first single value of each
 * 552-byte block of a binary file. One lists the names of .prg configs by their AsmKRev text. One
 * walks the subfolders of a chosen folder and stores values from a .bin file, plus an optional CLB
 * file, into a constants collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Office;
using Brideno.Registration;
using System.Runtime.CompilerServices;

namespace Registration3
{
    public abstract partial class TestActions
    {
        /// <summary>
        /// Builds two outputs in one pass over the assembly: spreadsheet rows under a header row,
        /// and the text in s. If the .asm file is missing, only the still-empty text is written and
        /// no spreadsheet is created.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ExportAsmEntriesToExcel() {

            var tempPath = "\\\\fileserver.example\\b\\до_10_08\\asm";

            var s = new StringBuilder();
            var texcel = new MSExcel();
            var fpp = tempPath + "\\9401.asm";

            if (!File.Exists(fpp))
            {
                File.WriteAllText(@"D:\temp\asm.txt", s.ToString());
                return;
            }
            var asm = XmlSerrializedObject.FromFile<Asm>(fpp);
            texcel.Create();
            texcel.SelectWorkSheet(0);
            // The indexer takes the column first and the row second. Row 1 holds the headers, so
            // the first data row is row 2.
            int eei = 2;
            texcel[0, 1] = "Part No";
            texcel[1, 1] = "Component";
            foreach (AsmEntry ptc in asm)
            {
                // Entries of other AsmEntry types are skipped and add neither a row nor text.
                if (ptc is PltAsmEntry) {
                    PltAsmEntry ptc_pla = (ptc as PltAsmEntry);
                    texcel[0, eei] = ptc.PartNumber.ToString();
                    // Column 1 gets the address as upper-case hex with a 0x prefix and column 2
                    // gets it in decimal. For an address of 255 that gives 0xFF and 255.
                    texcel[1, eei] = "0x" + Convert.ToString(ptc_pla.Adress, 16).ToUpper();
                    texcel[2, eei] = ptc_pla.Adress.ToString();
                    eei++;
                    s.Append(ptc_pla.Planshet.ToString());
                    s.AppendLine();
                    foreach (ChanelInfo tfh in ptc_pla.Planshet.Channels) {
                        string channelBitString = tfh.ToString();
                        // A leading 0x is removed, so the listing shows only the digits of the
                        // channel's text.
                        if (channelBitString.StartsWith("0x"))
                        {
                            channelBitString = channelBitString.Substring(2);
                        }
                        s.AppendFormat("number in socket [{0}], bit string: [{1}]\n", tfh.IndexInSocket, channelBitString);
                    }
                    // Two blank lines separate one entry's block from the next.
                    s.AppendLine();
                    s.AppendLine();
                }
            }
            // The spreadsheet is saved and closed before the text file is written.
            texcel.Save("D:\\temp\\11t.xls");
            texcel.Close();
            File.WriteAllText(@"D:\temp\asm.txt", s.ToString());
        }

        /// <summary>
        /// Splits the file into consecutive 552-byte blocks and reads one single-precision value
        /// from each at offset u. With u at 0, that is the first four bytes of each block.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void LoadCurveSamples() {

            List<float> fls = new List<float>();
            int u = 0;
            FileStream fs = null;
            BinaryReader br;
            var fpath = @"C:\Program Files (x86)\Brideno\Calibrators\RegApp\!!projects\micron10\Micron_10_14.bin";
            try
            {

                fs = new FileStream(fpath, FileMode.Open);
                br = new BinaryReader(fs);
                fs.Position = 0;

                while (fs.Position < fs.Length)
                {
                    // Near the end of the file, ReadBytes returns only the bytes that remain, so
                    // the last block can be shorter than 552.
                    var dsdbr = new BinaryReader(new MemoryStream(br.ReadBytes(552)));
                    dsdbr.BaseStream.Position = u;

                    // чтение 
                    var adda =  dsdbr.ReadSingle();
                    fls.Add(adda);
                }
            }
            finally
            {
                // fs stays null if the open throws, hence the check before disposing.
                if (fs != null)
                    fs.Dispose();
            }

            var fl = fls.ToArray();
        }
        /// <summary>
        /// Collects the Name of each .prg config in the folder whose AsmKRev text compares greater
        /// than "0", writing one name per line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ExportPriborConfigNames()
        {
            string ddsdf = "";
            var files = Directory.GetFiles(@"D:\Projects\orig-NetD\Registration2\bin\Release\Dll\Micron10", "*.prg");
            foreach (var fname in files)
            {
                var prgb = Brideno.PriborConfig.FromFile(fname);
                // This is a string comparison, not a numeric one: "0" fails, while "1" and "10"
                // pass.
                if (prgb.AsmKRev.ToString().CompareTo("0") > 0)
                {
                    ddsdf += prgb.Name + "\n";
                }
            }

            File.WriteAllText(@"D:\ккк.txt", ddsdf);

        }
        /// <summary>
        /// For each subfolder of the chosen folder, the folder name serves as the curve name. The
        /// method dumps the first .bin file to text and saves its values as group "G", with an
        /// optional CLB file, into the constants XML in the startup folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ImportCurveConstants()
        {
            FolderBrowserDialog fff = new FolderBrowserDialog();
            if(fff.ShowDialog() != DialogResult.OK) return;

            var ssPaths = fff.SelectedPath;

            string[] curveDirs = Directory.GetDirectories(ssPaths);

            for (int pd = 0; pd < curveDirs.Length; pd++)
            {
                var curveDir = curveDirs[pd];
                var curveName = Path.GetFileName(curveDir);
                var dictIn = new Dictionary<string, double>();

                string[] ssDirPaths = Directory.GetFiles(curveDir, "*.bin", SearchOption.TopDirectoryOnly);

                for (int po = 0; po < ssDirPaths.Length; po++)
                {
                    var tScurvPath = ssDirPaths[po];

                    // The file is read as an int32 package number, an int32 segment count, 30
                    // doubles printed as T0 to T29, then 30 more doubles.
                    BinaryReader brScurvFile = new BinaryReader(new MemoryStream(File.ReadAllBytes(tScurvPath)));
                    var k3Package = brScurvFile.ReadInt32();
                    var numsegmPerCurv = brScurvFile.ReadInt32();

                    var stra = "Curve [" + k3Package.ToString() + "]\n";

                    // The first 30 doubles go only into the text dump.
                    for (int po3 = 0; po3 < 30; po3++)
                    {
                        string[] ciioo = new string[6];

                        ciioo[0] = stra;
                        ciioo[1] = "T";
                        ciioo[2] = po3.ToString();
                        ciioo[3] = ": ";
                        ciioo[4] = brScurvFile.ReadDouble().ToString();
                        ciioo[5] = "\n";

                        stra = String.Concat(ciioo);
                    }

                    stra = stra + "Count [" + numsegmPerCurv.ToString() + "]\n";

                    for (int po1 = 0; po1 < 30; po1++)
                    {
                        var key = "T" + po1.ToString();
                        double value = brScurvFile.ReadDouble();

                        stra = String.Concat(new string[] { stra, key, ": ", value.ToString(), "\n" });

                        // Only the first numsegmPerCurv keys are offered to the dictionary. With a
                        // count of 4, T0 to T3 are kept and T4 to T29 are only printed.
                        if (dictIn.Count < numsegmPerCurv)
                        {
                            Utils.Set(dictIn, key, value);
                        }
                    }

                    File.WriteAllText(tScurvPath + ".txt", stra);
                    // Only the first .bin file in each folder is processed.
                    break;
                }

                var clbName = "CLB" + curveName + ".clb";
                var clbPath = Path.Combine(curveDir, clbName);
                CurveClbFile clbFile = null;
                if (File.Exists(clbPath))
                {
                    clbFile = new CurveClbFile();
                    clbFile.Load(File.ReadAllBytes(clbPath));
                    clbFile.Name = clbName;
                }

                var path = Path.Combine(Application.StartupPath, "PCRV33.862.00.200.531.04" + ".xml");
                var clbConstantsName = "CLB";
                // If the constants XML is absent, the folder is skipped after its dump has already
                // been written.
                if (!File.Exists(path))
                    continue;

                var cc = new ConstantsCollection(path);
                CurveConstants cs;
                cs = new CurveConstants("G");
                foreach (string tck in dictIn.Keys)
                {
                    cs.Collection.Add(new Constant(tck, dictIn[tck]));
                }
                cc.AddConstant(curveName, cs);

                if (clbFile != null)
                {
                    CurveConstants cs2;
                    // An existing CLB group has its files cleared, so it ends up holding only the
                    // file just loaded.
                    cs2 = cc.GetCurveConstants(curveName, clbConstantsName);
                    if (cs2 == null)
                        cs2 = new CurveConstants(clbConstantsName);
                    else
                        cs2.CurveClb.Files.Clear();
                    cs2.CurveClb.Files.Add(clbFile);
                    cc.AddConstant(curveName, cs2);
                }

                // The collection is read again and saved once for each curve folder.
                cc.Save();
            }
        }
    }
}
