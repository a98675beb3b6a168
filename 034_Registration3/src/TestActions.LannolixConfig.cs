/*
 * Maintenance routines for registration data: rewriting device configuration files, renumbering
 * channel sources, inverting bits, refreshing the Lannolix2 auto-detect table, and merging a
 * 4128-byte record file into registration files. Each routine opens its own dialogs or files and
 * writes results straight back to disk. ImportRegistrationFile works in two passes: it first
 * indexes records by key, then uses that index while converting the selected files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Registration3
{
    public abstract partial class TestActions
    {
        /// <summary>
        /// For each matching packet in the exchange folder, finds the device config named after its
        /// planshet. In every decoder whose module name starts with the serial prefix and ";", it
        /// cuts off the first seven characters. Every config that is found is saved, even if no
        /// name changed.
        /// </summary>
        static void LoadDeviceConfigs()
        {
            var packetFiles = Directory.GetFiles(Brideno.Registration.Planshet.ExchangeFilesFolder, "???_*_*.ucpack");

            foreach (var fileName in packetFiles)
            {
                Brideno.Registration.Planshet p = (Brideno.Registration.Planshet)LoadPlanshet(fileName);
                string cfgName = Path.Combine((string)GetCfgPath(), GetPlanshetPriborName(p) + ".pcfg");
                // A packet with no matching config is skipped.
                if (!File.Exists(cfgName))
                    continue;
                Brideno.PriborConfig cfg = (Brideno.PriborConfig)LoadPriborConfig(cfgName);
                foreach (var dec in cfg.NumberDecoderCollection)
                {
                    if (!((string)GetModuleName(dec)).StartsWith(Brideno.Registration.GlobalConsts.SerialIDPrefix + ";"))
                        continue;
                    SetModuleName(dec, ((string)GetModuleName(dec)).Substring(7));
                }
                cfg.Save();
            }
        }

        /// <summary>
        /// Adds a number typed by the user to each channel's index. The index is the description
        /// after its first two characters. Example: "CH12" with 3 entered gives source "A1.1-15".
        /// </summary>
        static void AssignChannelSources()
        {
            Brideno.Registration.GetStringDlg dlg = new Brideno.Registration.GetStringDlg();
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            int n;
            // A cancelled dialog or text that is not an integer leaves every channel unchanged.
            if (!int.TryParse((string)GetSelectedString(dlg), out n))
                return;
            var p = Registration.Planshet;
            foreach (var ch in p.Channels)
            {
                int r;
                string x = ch.ChanelDescription.Substring(2);
                // Channels whose description tail is not an integer keep their current source.
                if (int.TryParse(x, out r))
                {
                    ch.ChanelSource = "A1.1-" + (r + n).ToString();
                }
            }
        }

        /// <summary>
        /// Truncates the value toward zero and returns the complement of its low 16 bits, dropping
        /// all higher bits. Example: 5 (binary 101) gives 0xFFFA = 65530. NaN passes through
        /// unchanged.
        /// </summary>
        static double InvertLowWord(double a)
        {
            if (double.IsNaN(a))
                return double.NaN;
            int n = 0;
            int nn = (int)a;
            for (int i = 0; i < 16; i++)
            {
                bool f = ((nn >> i) & 1) == 1;
                int fn = f ? 0 : 1;
                n |= fn << i;
            }
            return n;
        }

        /// <summary>
        /// Loads the plugin config before asking for a file. The auto-detect table is replaced only
        /// when a record file is chosen.
        /// </summary>
        public static void LannolixConfig()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            SetFileFilter(dlg, GetRegFiltersInterval());
            Brideno.Plugins.Lannolix2AutoForm.Lannolix2AutoConfig cfg = LoadPluginConfig(Brideno.Plugins.Lannolix2AutoForm.ConfigFile, typeof(Brideno.Plugins.Lannolix2AutoForm.Lannolix2AutoConfig)) as Brideno.Plugins.Lannolix2AutoForm.Lannolix2AutoConfig;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                Brideno.Registration.RecordInterval ri = new Brideno.Registration.RecordInterval(dlg.FileName, true);
                SetLannolix2Table(cfg, GetAsmAutoDetectTable(ri.IntervalInfo));
            }
            // The config is saved even after a cancelled dialog, which rewrites the file with its
            // loaded contents.
            cfg.Save(Brideno.Plugins.Lannolix2AutoForm.ConfigFile);

        }

        /// <summary>
        /// Both dialogs must be confirmed before any work is done.
        /// </summary>
        static void ImportRegistrationFile()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            OpenFileDialog md = new OpenFileDialog();
            SetMultiselect(md, true);
            SetFileFilter(dlg, "4128|*.ucf4128");
            md.Filter = "*.*|*.*";
            bool progress = ShowProgress("Loading...", false);
            try
            {
                if (dlg.ShowDialog() == DialogResult.OK && md.ShowDialog() == DialogResult.OK)
                {
                    // Maps a key to the 1024 words taken from each 4128-byte record. The first
                    // record seen for a key wins.
                    Dictionary<int, ushort[]> d = new Dictionary<int, ushort[]>();
                    using (FileStream fs = (FileStream)OpenReadFile(dlg.FileName))
                    {
                        while (fs.Position < fs.Length)
                        {
                            byte[] b = new byte[4128];
                            fs.Read(b, 0, b.Length);
                            BinaryReader bw = new BinaryReader(new MemoryStream(b));
                            bw.BaseStream.Position = 8;
                            byte[] i1 = bw.ReadBytes(4);
                            // Reads the four bytes at offset 8 as a big-endian integer; for
                            // example, 00 00 01 02 gives 258.
                            int m = i1[3] | (i1[2] << 8) | (i1[1] << 16) | (i1[0] << 24);
                            bw.BaseStream.Position = 238;
                            ushort[] pp = new ushort[1024];
                            for (int i = 0; i < pp.Length; i++)
                                pp[i] = SwapBytes(bw.ReadUInt16());
                            if (!d.ContainsKey(m))
                                d.Add(m, pp);
                            // The progress bar tracks only this indexing pass.
                            SetProgressValue(fs.Position, fs.Length);
                        }

                        foreach (var s in (string[])GetFileNames(md))
                        {
                            // Each converted file is written as a .dt2 file with the same base
                            // name, in a "Converted" folder beside the source.
                            string dir = Path.Combine(Path.GetDirectoryName(s), "Converted");
                            CreateDirectory(dir);
                            using (FileStream f = (FileStream)OpenReadFile(s))
                            using (FileStream fss = File.Create(Path.Combine(dir, GetFileNameWithoutExtension(s) + ".dt2")))
                            {
                                while (f.Position < f.Length)
                                {
                                    Brideno.RegData r = Brideno.RegData.Deserialize(f);
                                    var ss = new ushort[6000];
                                    CopyArrayTo(r.DataB, ss, 0);
                                    // The key joins two data words as a high and a low half.
                                    int key = r.DataB[97] << 16 | ((ushort[])GetRegDataB(r))[98];
                                    if (d.ContainsKey(key))
                                    {
                                        ushort[] uu = d[key];
                                        // Matched words fill positions 4000 to 5023 of the
                                        // enlarged 6000-word buffer. Records with no match keep
                                        // zeros there.
                                        for (int i = 0; i < uu.Length; i++)
                                            ss[i + 4000] = uu[i];
                                    }
                                    r.DataB = ss;
                                    r.Serrialize(fss);
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Closes the progress window only if ShowProgress reported that it opened one.
                if (progress)
                    Brideno.Progress.Close();
            }
        }

    }
}
