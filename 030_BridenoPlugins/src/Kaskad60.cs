/*
 * Runs a plugin that works with the module assembly selected in the current planshet. It tells the
 * registrator which modules to poll, reads module ID numbers, dumps raw packets to files and
 * rebuilds the device channel configuration. Incoming RegData goes through RegDataReceived into
 * lastreg and, while saveRD is set, into rDataReceived. SaveRD and GetAllIDs send a command and
 * then poll those fields while pumping UI events. SelecteModules maps selected assembly entries to
 * Modules by name, and ID reading, configuration rebuilding and the SetPltAsm command all use it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.WinForms;
using GarteDex;
using RalnoRia;

namespace Brideno.Plugins
{
    using Spectr = Brideno.Registration.Spectr;
    public class Kaskad60 : BasePlugin
    {
        /// <summary>
        /// Shared by all instances and assigned only in GetSidePanelControl, so data forwarding and
        /// open/close refresh do nothing until the side panel has been created.
        /// </summary>
        private static Kaskad60Control control;
        /// <summary>
        /// Set in Activate, so it refers to the most recently activated instance.
        /// </summary>
        public static Kaskad60 Current;
        public List<Kaskad60Module> Modules;
        /// <summary>
        /// Most recent packet that carried new data; GetAllIDs inspects it on every poll to find a
        /// module's answer.
        /// </summary>
        private RegData lastreg;

        #region RegData и Статические методы

        List<RegData> rDataReceived = new List<RegData>();
        /// <summary>
        /// Only SaveRD turns this on, for the length of one capture window.
        /// </summary>
        private bool saveRD = false;
        /// <summary>
        /// Keyed by IdName, or Name when IdName is null, with the ID word as a decimal string; Add
        /// throws if two modules with the same key both answer in one pass.
        /// </summary>
        Dictionary<string, string> AllIDs = new Dictionary<string, string>();


        public override void RegDataReceived(RegData raw)
        {
            // Packets without new data neither replace lastreg nor get recorded, but they still
            // reach the side panel.
            if (raw.HasNewData)
            {
                if (saveRD)
                    rDataReceived.Add(raw);
                lastreg = raw;
            }
            if (control != null)
                control.SetData(raw);
        }

        public void SaveRD(string cmd, string name)
        {
            string s = RegPaths.BackUpPath + @"\" + name + ".rd";
            Registrator.SendRegComand(new RegCommand(cmd), this);
            // Capture starts only after this one-second pause, so packets arriving in that first
            // second are not saved. The window then lasts 100 × 100 ms, about 10 s, with DoEvents
            // letting RegDataReceived run meanwhile.
            Thread.Sleep(1000);
            saveRD = true;
            rDataReceived.Clear();
            int i = 0;
            while (i < 100)
            {
                Thread.Sleep(100);
                Application.DoEvents();
                i++;
            }

            // File.Create overwrites an existing file; packets are written in arrival order into
            // one file.
            FileStream fs = File.Create(s);
            try
            {
                foreach (RegData item in rDataReceived)
                {
                    item.Serrialize(fs);
                }
            }
            finally
            {
                fs?.Dispose();
            }
            // Clearing the buffer and the flag stops later packets from piling up in memory.
            rDataReceived.Clear();
            saveRD = false;

        }

        public void SaveAllRd()
        {
            // Each module costs two captures of roughly 11 s each. Cancel is checked after every
            // capture, and the finally block closes the window only if this call opened it.
            bool canceling = Progress.Show("Скидывать все данные в отдельные файлы", false);
            try
            {
                int k = 0;
                foreach (Kaskad60Module item in Modules)
                {
                    Progress.SetValue(k++, Modules.Count);
                    Progress.SetInfoText(item.Name);
                    SaveRD(item.GetIDCmd(), item.Name + "_ID.rd");
                    if (Progress.Canceling)
                        return;
                    SaveRD(item.GetDataCmd(true), item.Name + "_Start.rd");
                    if (Progress.Canceling)
                        return;
                }
            }
            finally
            {
                if (canceling)
                    Progress.Close();
            }
        }

        public override void StartRegistring()
        {
            base.StartRegistring();
        }

        /// <summary>
        /// Builds the module mnemonic from words 21 and 22: each word goes through LIS.Swap, the
        /// writer's bytes are decoded as code page 1251 and the text is uppercased for comparison
        /// with Mnem.
        /// </summary>
        private string GetIDStr(ushort[] data)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter ww = new BinaryWriter(ms);
            ww.Write(LIS.Swap(data[21]));
            ww.Write(LIS.Swap(data[22]));
            return System.Text.Encoding.GetEncoding(1251).GetString(ms.ToArray()).ToUpper();
        }

        public bool ReadingIDs { get; set; }

        private void GetAllIDs()
        {
            /// Сначала проверяем какие модули будут определяться. 
            /// Определение ID завершается при получении ответа с совпадающей мнемоникой, 
            /// либо максимум после 30 опросов
            /// Если ID не определился - добавляется предупреждение
            bool progressShown = Progress.Show("Определение ID модулей", false);
            StringBuilder report = new StringBuilder();
            AllIDs.Clear();
            try
            {
                ReadingIDs = true;
                List<Kaskad60Module> use_modules = SelecteModules().ToList();
                int progress = 0;
                List<string> ids = new List<string>();

                foreach (Kaskad60Module module in use_modules)
                {
                    // Submodules flagged NoId are never asked for an ID.
                    foreach (Kaskad60Module m in module.AllModules.Where(mm => !mm.NoId))
                    {
                        string id = m.IdName != null ? m.IdName : m.Name;
                        ids.Add(id);
                        Registrator.SendRegComand(new RegCommand(m.GetIDCmd()), this);
                        // After a 100 ms pause, up to 30 polls of 100 ms follow, so an unanswered
                        // module costs about 3.1 s. A packet counts only if word 1 equals the
                        // module address, word 2 is zero and the mnemonic matches.
                        Thread.Sleep(100);
                        for (int attempt = 0; attempt < 30; attempt++)
                        {
                            Thread.Sleep(100);
                            Application.DoEvents();
                            if (lastreg != null && lastreg.DataB[1] == m.Adress && lastreg.DataB[2] == 0
                                && GetIDStr(lastreg.DataB) == m.Mnem)
                            {
                                // Word 30 is taken as the ID; for example 1234 is stored as "1234"
                                // and reported as "NAME: 1234".
                                ushort number = lastreg.DataB[30];
                                AllIDs.Add(id, number.ToString());
                                report.AppendLine(id + ": " + number.ToString());
                                break;
                            }
                        }
                        Progress.SetValue(progress++, use_modules.Count);
                    }
                }

                // Every queried key is kept in ids so that modules which never answered are still
                // listed in the report.
                foreach (string id in ids)
                {
                    if (!AllIDs.ContainsKey(id))
                        report.AppendLine(id + " - ID не определен");
                }
            }
            finally
            {
                // Runs even after an exception, so the registrator gets the module list again and
                // ReadingIDs is reset last.
                SendAsmToVulcan(Planshet);
                if (progressShown)
                    Progress.Close();
                if (report.Length > 0)
                    MessageBox.Show(report.ToString(), "ID");
                ReadingIDs = false;
            }
        }

        public override void BeforeGetSerialNumbers()
        {
            // With a FileRegistrator no polling happens, and whatever AllIDs holds from an earlier
            // reading is applied.
            if (!(Registrator.Current is FileRegistrator))
                GetAllIDs();

            foreach (string id in AllIDs.Keys)
            {
                Planshet.PriborNumber.SetNumber(id, AllIDs[id]);
            }
        }


        public List<Kaskad60Module> SelecteModules()
        {
            List<Kaskad60Module> res = new List<Kaskad60Module>();
            // Returns an empty list when the planshet is not an assembly or its .asm file is
            // missing. Selected entries whose planshet name matches no module are dropped, and the
            // order follows asm.Selected.
            Asm asm = LoadSelecteDAsm(Planshet);
            if (asm != null)
            {
                foreach (PltAsmEntry ae in asm.Selected.Where(a => a is PltAsmEntry))
                {
                    Kaskad60Module m = Modules.FirstOrDefault(mm => mm.Name == ae.Planshet.Name);
                    if (m != null)
                        res.Add(m);
                }
            }
            return res;
        }

        private Asm LoadSelecteDAsm(Planshet plt)
        {
            if (plt.IsAssembly)
            {
                // The .asm file is looked for in the planshet file's own directory.
                string file = Path.Combine(Path.GetDirectoryName(plt.FileName), plt.AssemblyFile + ".asm");
                if (File.Exists(file))
                    return XmlSerrializedObject.FromFile<Asm>(file);
            }
            return null;
        }

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Current = this;
        }

        public override object GetSidePanelControl()
        {
            control = new Kaskad60Control();
            return control;
        }

        public override void RegistratorConnected()
        {
            base.RegistratorConnected();
            // The module list is sent before the channel configuration is rebuilt.
            SendAsmToVulcan(Planshet);
            UpdateCurvesAndChanels(Planshet, PriborConfig);
        }

        private void UpdateCurvesAndChanels(Planshet plt, PriborConfig cfg)
        {
            Asm asm = LoadSelecteDAsm(Planshet);
            if (asm == null)
                return;

            // Running word offset in the data frame: each module with data takes 4 words before
            // its data and 2 after. For WordCount 20 the first module's offset is 1+4=5, then
            // 5+20+2=27, so the next module's offset is 31.
            int txb_bit = 1;
            ChanelInfoCollection self_chanels = new ChanelInfoCollection();
            List<string> soft_calcs = new List<string>();
            soft_calcs.Add("Kaskad60");

            foreach (PltAsmEntry item in asm.Selected.Where(a => a is PltAsmEntry))
            {
                Kaskad60Module module = Modules.FirstOrDefault(mm => mm.Name == item.Planshet.Name);
                if (module == null)
                    continue;

                foreach (Kaskad60Module m in module.AllModules.Where(mm => mm.WordCount != 0))
                {
                    txb_bit = txb_bit + 4;
                    if (m.HasDll)
                    {
                        string mnem = m.DllMnem != null ? m.DllMnem : m.Mnem;
                        string name = m.DllName != null ? m.DllName : m.Name;

                        // With WordCount 20, DllFloatParamCount 2, SrvDllShift 0 and offset 5 this
                        // gives "SrvDll MN 50 NAME dll w40 txb 8 0 5".
                        soft_calcs.Add("SrvDll " + mnem + " 50 " + name + " " + m.SrvDll + " w" + (m.WordCount * 2).ToString()
                            + " txb " + (m.DllFloatParamCount * 4).ToString() + " " + m.SrvDllShift.ToString() + " " + txb_bit.ToString());
                    }
                    if (item.Lib != null && item.Lib.Trim().Length > 0)
                    {
                        soft_calcs.Add(item.Lib + " " + txb_bit.ToString());
                    }
                    if (m == module)
                    {
                        // Channels are cloned so the module planshet keeps unshifted sources. A
                        // source longer than two characters with a numeric tail is shifted, e.g.
                        // "TX10" at offset 5 becomes "TX15"; a non-numeric tail is left alone.
                        ChanelInfoCollection clone = ObjectExtensions.CloneXml(item.Planshet.Channels) as ChanelInfoCollection;
                        foreach (ChanelInfo chanel in clone)
                        {
                            if (chanel.ChanelSource.Length > 2)
                            {
                                string source = chanel.ChanelSource;
                                string prefix = source.Substring(0, 2);
                                int number = 0;
                                if (int.TryParse(source.Substring(2, source.Length - 2), out number))
                                    chanel.ChanelSource = prefix + (number + txb_bit).ToString();
                            }
                        }
                        foreach (Spectr spectr in item.Planshet.Spectrs)
                        {
                            Spectr target = plt.Spectrs.FirstOrDefault(s => s.Name == spectr.Name);
                            // The new start is computed from the module planshet's value, not the
                            // target's, so rebuilding again does not add the offset twice; starts
                            // of 10000 or more are left unchanged.
                            if (target != null && target.SpectrStart < 10000)
                                target.SpectrStart = spectr.SpectrStart + txb_bit;
                        }
                        foreach (Acoustic acoustic in item.Planshet.Acoustics)
                        {
                            Acoustic target = plt.Acoustics.FirstOrDefault(a => a.Name == acoustic.Name);
                            if (target != null && target.WaveStartChannel < 10000)
                                target.WaveStartChannel = acoustic.WaveStartChannel + txb_bit;
                        }
                        self_chanels.AddRange(clone);
                    }
                    txb_bit = txb_bit + m.WordCount;
                    txb_bit = txb_bit + 2;
                }
            }
            // Libraries always begin with "Kaskad60". The channel list is replaced wholesale and
            // saved before the planshet is resent.
            cfg.Libs = soft_calcs.ToArray();
            cfg.Chanels.Clear();
            cfg.Chanels.AddRange(self_chanels);
            cfg.Save();
            SendNewPlanshet(plt);
        }
        #endregion

        #region Работа с тепловизором

        public void SendAsmToVulcan(Planshet plt)
        {
            SendAsmToVulcan(plt, null);
        }

        public void SendAsmToVulcan(Planshet plt, string oneTimeCmd)
        {
            // registerAdress is passed by ref so each module's segment continues the numbering.
            // Without oneTimeCmd the command ends "~~"; with "X" it ends "~^X~~".
            string cmd = "SetPltAsm";
            int registerAdress = 0;
            foreach (Kaskad60Module mm in SelecteModules())
            {
                cmd += mm.GetDataCmd(ref registerAdress, false);
            }
            cmd = cmd.Trim();
            cmd += "~";
            if (oneTimeCmd != null)
            {
                cmd += "^" + oneTimeCmd + "~";
            }
            cmd += "~";
            Registrator.SendRegComand(new RegCommand(cmd), this);
            Thread.Sleep(100);
        }

        public void SendOneTimeCmd(string cmd)
        {
            SendAsmToVulcan(Planshet, cmd);
        }
        #endregion

        #region Кривые и сопуствующие методы
        public override void AfterSetAsm(Planshet plt, PriborConfig cfg, Registration.Asm asm)
        {
            // Offsets and libraries are recomputed first, then the module list is resent, then the
            // side panel is refreshed, with short pauses in between.
            UpdateCurvesAndChanels(plt, cfg);
            Thread.Sleep(100);
            SendAsmToVulcan(plt);
            Thread.Sleep(100);
            if (control != null)
                control.SetOpenClose();
        }

        /// <summary>
        /// Parse format
        /// Tab separated columns, at least 6 per line:
        /// expression <tab> mnem <tab> unit <tab> ... <tab> ... <tab> name suffix
        /// </summary>
        /// <param name="plt"></param>
        public static void ParseCurves(Planshet plt)
        {
            ParseForm form = new ParseForm();
            // Curves are cleared before the dialog, so cancelling leaves the planshet with no
            // curves.
            plt.Curves.Clear();
            if (form.ShowDialog() != DialogResult.OK)
                return;
            string[] lines = form.Curves_textBox.Text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < lines.Length; i++)
            {
                // Trimming '\r' handles CRLF text. Columns 3 and 4 are ignored and the suffix is
                // not trimmed.
                string[] items = lines[i].Trim(new char[] { '\r' }).Split(new char[] { '\t' }, StringSplitOptions.None);
                if (items.Length < 6)
                    continue;
                string expression = items[0].Trim();
                string mnem = items[1].Trim();
                string unit = items[2].Trim();
                string suffix = items[5];
                LineCurve curve = new LineCurve();
                // For name "gk", mnem field "Gk" and the line "a+b, GR, API, x, y, 1" separated by
                // tabs, this gives Name "GK_1", Mnemonic "GR" and Expression "__txb gk_a+b".
                curve.Name = form.Name_textBox.Text.ToUpper() + "_" + suffix;
                curve.Unit = unit;
                curve.Mnemonic = mnem.ToUpper();
                curve.Expression = "__txb " + form.Mnen_textBox.Text.ToLower() + "_" + expression;
                plt.Curves.Add(curve);
            }
        }
        #endregion
    }
}
