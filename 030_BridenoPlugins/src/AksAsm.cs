using System;
using System.IO;
using Brideno;
using Brideno.Registration;
using Brideno.Dialogs;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public partial class AksAsm : BasePlugin
    {
        Timer timer1;
        AksAsmConfig config;
        int counter;
        RegData regData;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowWriteClbForm(Planshet plt, PriborConfig cfg)
        {
            AksAsmItem asm;
            if (Registrator.Current == null)
                return;
            if (AsmTable != null)
            {
                // With two or more modules the user picks one, and cancelling does nothing. An
                // empty table returns without opening the form.
                if (AsmTable.Length > 1)
                {
                    MessageBox.Show("Выберите модуль АКС для записи калибровочных данных", "АКС", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    var objs = AsmTable;
                    var dlg = new OneItemSelectDlg(objs);
                    if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                        return;
                    asm = dlg.SelectedItem as AksAsmItem;
                }
                else
                {
                    if (AsmTable.Length == 0)
                        return;
                    asm = AsmTable[0];
                }
                var form = new AKS_CalibrationForm(asm, plt, cfg);
                form.ShowDialog();
                // The CT99 setting is refreshed only after a successful write, and only with a
                // VulcanRegistrator.
                #if ORIGINAL_API
                if (form.Written && Registrator.Current is VulcanRegistrator)
                    RegPlgAks.SetCurrentCT99((Registrator.Current as VulcanRegistrator));
#endif
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            base.WritingInterval(fileName, info, session);
            if (info.DeviceLengthes == null)
                return;
            // Lengths from an earlier interval are cleared first, even when AsmTable is null, so
            // stale modules are never kept.
            info.DeviceLengthes.Modules.Clear();
            if (AsmTable == null)
                return;
            var allItems = AsmTable;
            for (int assb = 0; assb < allItems.Length; assb++)
            {
                var asIt = allItems[assb];
                var mdsAll = asIt.UpperAdapters;
                for (int ml = 0; ml < mdsAll.Length; ml++)
                {
                    var md = mdsAll[ml];
                    info.DeviceLengthes.Modules.Add(new DeviceLength(md.Name, md.Length));
                }
                // Each assembly adds its upper adapters' lengths first, then its own entry, so the
                // list order follows AsmTable.
                info.DeviceLengthes.Modules.Add(new DeviceLength(asIt.Name, asIt.Len));

            }

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SaveConfig()
        {
            config.Save(AksAsmConfig.ConfigFile);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]  
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Current = this;
            timer1.Interval = 1000;
            timer1.Tick += new EventHandler(Timer1_Tick);
            timer1.Start();
            // The saved config replaces the current one only when its file exists; otherwise the
            // previous value stays.
            if (File.Exists(AksAsmConfig.ConfigFile))
                config = XmlSerrializedObject.FromFile<AksAsmConfig>(AksAsmConfig.ConfigFile);
            // The static control lists are cleared on every activation so controls from an earlier
            // session don't build up.
            AKC_NPF_FULL_SHORT.FullShortControls.Clear();
            AKC_OpenClose.OpenCloseControls.Clear();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Timer1_Tick(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]  
        Asm GetAsm(Planshet a)
        {
            if (a.IsAssembly)
            {
                var f1 = Path.Combine(Path.GetDirectoryName(a.FileName), a.AssemblyFile + ".asmbl");
                if (File.Exists(f1))
                    return XmlSerrializedObject.FromFile<Asm>(f1);
            }
            return null;
        }
        public static AksAsm Current { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        static AksAsmControl CB;
        [MethodImpl(MethodImplOptions.NoInlining)]  
        public override object GetSidePanelControl()
        {
            // A new panel is created on each call, replacing the static reference.
            CB = new AksAsmControl();
            return CB;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AKSCalibration ReadClbRecord(int cmd)
        {
            int total = 100, read;
            ushort[] buf;
            //1 запись в АКС
            WriteCmdWait(cmd.ToString() + AKC_SUBCMD.Read.ToString() + "\n");
            // With 100 polls of at least 50 ms each, the wait lasts at least 5 seconds before null
            // is returned. The read command is sent once more halfway through.
            for (read = 0; read < total; read++)
            {
                if (read == total / 2)
                    WriteCmdWait(cmd.ToString() + AKC_SUBCMD.Read.ToString() + "\n"); // Если вначале - не считалось, то еще раз попробуем считать прошивку.
                System.Threading.Thread.Sleep(50);
                RegPlgAks.WaitRespone();
                // The regData field is read on every poll, so a reply must be stored there before
                // a frame can be accepted.
                if (regData == null)
                    continue;
                buf = regData.DataA;
                ushort count = buf[3];
                // Only a reply to this command whose word count is under 4096, with a 1 at index 4
                // and index 5 below 1024, is parsed; any other frame is skipped and the poll goes
                // on.
                if (buf[1] == cmd && count < 4096 && buf[4] == 1 && buf[5] < 1024)
                {
                    MemoryStream ms = new MemoryStream();
                    BinaryWriter writer = new BinaryWriter(ms);
                    // The stream starts at index 4, so the check of buf[4] == 1 is also its first
                    // word. If count exceeds the buffer length minus 4, the read throws
                    // IndexOutOfRangeException.
                    for (int i = 0; i < count; i++)
                    {
                        writer.Write(buf[i + 4]);
                    }
                    ms.Position = 0;
                    var dumpFile = Path.Combine(Path.GetTempPath(), string.Format("{0}_{1}.dat", StringExtentions.GetDateString(true), cmd));
                    var copy = regData.Clone();
                    using (var fs = File.Create(dumpFile))
                    {
                        // The dump repeats the same frame 100 times, one second apart, so the file
                        // looks like a recorded run.
                        for (int k = 0; k < 100; k++)
                        {
                            copy.Time = copy.Time.AddSeconds(1d);
                            copy.Serrialize(fs);
                        }
                    }
                    return new AKSCalibration(ms);
                }
            }
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]         
        public static int GetInnerAdr(string name, string pribName)
        {
            var configFname = Path.Combine(RegPaths.CfgPath, pribName + ".config");
            if (File.Exists(configFname))
            {
                var cfg = XmlSerrializedObject.FromFile<PriborConfig>(configFname);
                foreach (var item in cfg.NumberDecoderCollection)
                    if (item.ModuleName == name)
                    {
                        int rs = item.GetValue("SubAddress", 0);
                        // A SubAddress of 0 is treated as unset and the search continues. 0 is
                        // also what the method returns when nothing matches or the config file is
                        // missing.
                        if (rs != 0)
                            return rs;
                    }
            }
            return 0;
        }
        public static bool LastReceiveOK;
        public static int TekChannelsSize;
        public static AksAsmItem[] AsmTable;
        static bool calConnected;
        public static bool Recording;
        int timeVal;
        bool timestampEnabled;
    }
}
