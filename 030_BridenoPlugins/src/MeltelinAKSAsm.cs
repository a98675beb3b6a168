/*
 * A plugin for a module assembly loads the .asmbl file named by the current planshet and reads
 * each selected module's MeltelinAksAsmItemParam. From these it builds the cmd_prm table sent to
 * the registrator and the merged channel list written to PriborConfig. Static fields hold the
 * loaded Asm, the module list and the last activated planshet file, so every instance shares them;
 * Activate drops the cached Asm when the planshet file changes. The table is resent on connect, on
 * StartRegistring and after AfterSetAsmAsync. The configuration menu edits a copy of the module
 * parameters, writes confirmed items back into each module's .planshet file and rebuilds the list.
 */
using Brideno.Registration;
using Registration3;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Brideno.Plugins
{
    public class MeltelinAKSAsm : BasePlugin
    {
        /// <summary>
        /// Replaced as a whole by UpdateSelecteModules rather than edited in place, so a list
        /// obtained earlier keeps its old contents.
        /// </summary>
        private static List<MeltelinAksAsmItemParam> _SelecteModules = new List<MeltelinAksAsmItemParam>();
        /// <summary>
        /// GetAsm returns this regardless of the planshet passed, so it must be cleared (Activate)
        /// or replaced (AfterSetAsmAsync) whenever the assembly changes.
        /// </summary>
        private static Asm CurrentAsm = (Asm)null;
        /// <summary>
        /// Holds the file name from the last Activate; comparing against it decides whether the
        /// cached Asm and the module list are stale.
        /// </summary>
        private static string SelectedPlanshet = (string)null;
        public static MeltelinAKSAsm ActivePlugin;
        public const string OpenSaprirAksParamsWindowAction = "OpenSaprirAksParamsWindowAction";
        public static MeltelinAKSAsm CurrentMeltelinAsm;

        private string PramsMenuName
        {
            get
            {
                return "Параметры обмена Сапфип АКС";
            }
        }

        public override PluginMenu[] GetPluginMenus()
        {
            // The menu command is enabled only while Registration3.Registration.Instance.Recording
            // is false. The async lambda runs through Action, so nothing waits for the window to
            // close.
            return new PluginMenu[1]
            {
        new PluginMenu()
        {
          Category = PluginMenuCategory.Configuration,
          Caption = this.PramsMenuName,
          Command = new PluginCommand((Action) (async () => await this.OpenParamsWindow()), (Func<bool>) (() => !Registration3.Registration.Instance.Recording))
        }
            };
        }

        public List<MeltelinAksAsmItemParam> SelecteModules
        {
            get
            {
                return MeltelinAKSAsm._SelecteModules;
            }
        }

        public void UpdateSelecteModules()
        {
            // Parameters are re-read from each module's file on every call, in asm.Selected order.
            // Entries that are not PltAsmEntry, and modules with no file or no parameters, are
            // left out. With no assembly, the list becomes empty.
            List<MeltelinAksAsmItemParam> asmItemParamList = new List<MeltelinAksAsmItemParam>();
            Asm asm = this.GetAsm(this.Planshet);
            if (asm != null)
            {
                foreach (PltAsmEntry pltAsmEntry in asm.Selected.Where<AsmEntry>((Func<AsmEntry, bool>)(a => a is PltAsmEntry)).Cast<PltAsmEntry>())
                {
                    MeltelinAksAsmItemParam meltelinItemParams = this.GetMeltelinItemParams(pltAsmEntry.Planshet?.Name);

                    if (meltelinItemParams != null)
                    {
                        asmItemParamList.Add(meltelinItemParams);
                        if (pltAsmEntry.Planshet != null)
                            meltelinItemParams.Name = pltAsmEntry.Planshet.Name;
                    }
                }
            }
            MeltelinAKSAsm._SelecteModules = asmItemParamList;
        }

        private MeltelinAksAsmItemParam GetMeltelinItemParams(string name)
        {
            // Looks beside the current planshet for name + ".planshet". A null name makes the file
            // name just ".planshet".
            string path = Path.Combine(Path.GetDirectoryName(this.Planshet.FileName), name + ".planshet");

            if (File.Exists(path))
                return Planshet.FromFile(path).MeltelinAksAsmItemParam;

            return null;
        }
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            // Only a different file name invalidates the cache; reactivating the same planshet
            // keeps the cached Asm and module list. ActivePlugin always points to the most
            // recently activated instance.
            if (MeltelinAKSAsm.SelectedPlanshet != plt.FileName)
            {
                MeltelinAKSAsm.CurrentAsm = (Asm)null;
                this.UpdateSelecteModules();
            }
            MeltelinAKSAsm.SelectedPlanshet = plt.FileName;
            MeltelinAKSAsm.ActivePlugin = this;
        }

        public override void RegistratorConnected()
        {
            // Close is called only if ShowActive reports that this call showed the progress
            // display, and it is in finally so a failure still closes it. The module list is
            // refreshed before the table is sent and the channels are written.
            bool progressShown = Progress.ShowActive("Настройка сборки");
            try
            {
                this.UpdateSelecteModules();
                this.SendAsmToVulcan(this.Planshet, 0);
                this.SetChanels(this.Planshet, this.PriborConfig);
            }
            finally
            {
                if (progressShown)
                    Progress.Close();
            }
        }

        private async Task OpenParamsWindow()
        {
            this.UpdateSelecteModules();
            MeltelinAksAsmItemParams prms = new MeltelinAksAsmItemParams();
            prms.Items.AddRange((IEnumerable<MeltelinAksAsmItemParam>)this.SelecteModules);
            await this.OpenParamsWindow(prms);
        }

        private async Task OpenParamsWindow(MeltelinAksAsmItemParams prms)
        {
            // Works on an XML clone, so the cached SelecteModules items stay untouched unless the
            // window returns a result. Any result that is not a MeltelinAksAsmItemParams returns
            // without saving.
            prms = prms.CloneXml() as MeltelinAksAsmItemParams;
            object actionResult = await PluginUIService.Instance.PerformCustomAction("OpenSaprirAksParamsWindowAction", (object)prms);
            prms = actionResult as MeltelinAksAsmItemParams;
            if (prms == null)
                return;
            foreach (MeltelinAksAsmItemParam prm in prms.Items)
                this.SaveKaskadItemParams(prm);
            this.UpdateSelecteModules();
        }

        private void SaveKaskadItemParams(MeltelinAksAsmItemParam item)
        {
            // An item whose module file no longer exists is dropped without notice. When the
            // current planshet is not an assembly, the updated module planshet is also sent
            // through SendNewPlanshet before it is saved.
            string path = Path.Combine(Path.GetDirectoryName(this.Planshet.FileName), item.Name + ".planshet");
            if (!File.Exists(path))
                return;
            Planshet planshet = Planshet.FromFile(path);
            planshet.MeltelinAksAsmItemParam = item;
            if (!this.Planshet.IsAssembly)
                this.SendNewPlanshet(planshet);
            planshet.Save();
        }

        private Asm GetAsm(Planshet plt)
        {
            // A cached Asm wins. Otherwise only an assembly planshet loads plt.AssemblyFile +
            // ".asmbl" from its folder; a null result is not cached, so later calls try again.
            if (MeltelinAKSAsm.CurrentAsm != null)
                return MeltelinAKSAsm.CurrentAsm;
            if (plt.IsAssembly)
            {
                string path = Path.Combine(Path.GetDirectoryName(plt.FileName), plt.AssemblyFile + ".asmbl");
                if (File.Exists(path))
                {
                    MeltelinAKSAsm.CurrentAsm = Asm.FromFile<Asm>(path);
                    return MeltelinAKSAsm.CurrentAsm;
                }
            }
            return (Asm)null;
        }

        private MeltelinAksAsmItemParam GetMeltelinParams(Planshet plt)
        {
            return plt.MeltelinAksAsmItemParam;
        }

        protected virtual string BaseDriver
        {
            get
            {
                return "meltelin_aks";
            }
        }

        public override void StartRegistring()
        {
            this.SendAsmToVulcan(this.Planshet, 0);
        }

        public override async Task AfterSetAsmAsync(Planshet plt, PriborConfig cfg, Asm asm)
        {
            bool pr = Progress.ShowActive("Настройка сборки");
            try
            {
                // Order matters: the device control is closed, the new Asm is cached and the
                // modules and channels are rebuilt before the driver reload. The table is resent
                // only after the reload and a 100 ms pause.
                base.AfterSetAsm(plt, cfg, asm);
                if (Registrator.CurrentConnected)
                    Registrator.Current.CloseDeviceControl();
                MeltelinAKSAsm.CurrentAsm = asm;
                this.UpdateSelecteModules();
                this.SetChanels(plt, cfg);
                if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
                {
                    VulcanRegistrator current = Registrator.Current as VulcanRegistrator;
                    this.SendUpdateSidePanel();
                    ((Registrator)current).CurrentConfig.V3Mode = cfg.V3Mode;
                    // The driver name is cfg.V3DriverB without its folder and extension.
                    await current.ReloadDriver(Path.GetFileNameWithoutExtension(cfg.V3DriverB));
                    Thread.Sleep(100);
                    this.SendAsmToVulcan(plt, 0);
                }
            }
            finally
            {
                if (pr)
                    Progress.Close();
            }
        }

        private void SendAsmToVulcan(Planshet plt, int oneTimeCmd = 0)
        {
            Asm asm = this.GetAsm(plt);
            if (asm == null)
                return;
            List<MeltelinAksAsmItemParam> source = new List<MeltelinAksAsmItemParam>();
            foreach (PltAsmEntry pltAsmEntry in asm.Selected.Where<AsmEntry>((Func<AsmEntry, bool>)(i => i is PltAsmEntry)).Cast<PltAsmEntry>())
            {
                // Unlike UpdateSelecteModules, this uses the parameters held on the in-memory
                // module planshet rather than re-reading its file.
                MeltelinAksAsmItemParam meltelinParams = this.GetMeltelinParams(pltAsmEntry.Planshet);
                if (meltelinParams != null)
                    source.Add(meltelinParams);
            }
            string cmd = "cmd_prm  ";
            foreach (MeltelinAksAsmItemParam aksAsmItemParam in source)
                cmd += aksAsmItemParam.GetPrmString();
            // Stored before oneTimeCmd is added, so AKP90XDSideControl.SendCmd reuses only the
            // table part.
            KaskadAsmUniversal.LastTableCmd = cmd;
            if (oneTimeCmd != 0)
                cmd = cmd + " " + oneTimeCmd.ToString();
            Registrator.SendRegComand(new RegCommand(cmd), (object)this);
            Thread.Sleep(200);
        }

        private void SetChanels(Planshet plt, PriborConfig cfg)
        {
            Asm asm = this.GetAsm(this.Planshet);
            if (asm == null)
                return;
            // Module channel numbers are shifted by a running base that starts at 32.
            int moduleBase = 32;
            ChanelInfoCollection chanelInfoCollection1 = new ChanelInfoCollection();
            int deviceCycle = 0;
            foreach (PltAsmEntry pltAsmEntry in asm.Selected.Where<AsmEntry>((Func<AsmEntry, bool>)(a => a is PltAsmEntry)).Cast<PltAsmEntry>().ToList<PltAsmEntry>())
            {
                MeltelinAksAsmItemParam meltelinParams = this.GetMeltelinParams(pltAsmEntry.Planshet);
                // Modules without parameters are skipped; the
                // device cycle is the sum of all module Time values.
                if (meltelinParams == null)
                    continue;
                int time = meltelinParams.Time;
                deviceCycle += time;
                // Channels are XML-cloned so renumbering does not touch the module's own planshet.
                ChanelInfoCollection chanelInfoCollection2 = pltAsmEntry.Planshet.Channels.CloneXml() as ChanelInfoCollection;
                foreach (ChanelInfo chanelInfo in (List<ChanelInfo>)chanelInfoCollection2)
                {
                    // Only sources longer than two characters whose tail parses as an int are
                    // renumbered. For example, with base 32, "AB5" becomes "AB37"; a non-numeric
                    // tail is left alone.
                    if (chanelInfo.ChanelSource.Length > 2)
                    {
                        string source = chanelInfo.ChanelSource;
                        string str = source.Substring(0, 2);
                        string s = source.Substring(2, source.Length - 2);
                        int result;
                        if (int.TryParse(s, out result))
                            chanelInfo.ChanelSource = str + (result + moduleBase).ToString();
                    }
                }
                foreach (Registration.Spectr sp1 in pltAsmEntry.Planshet.Spectrs)
                {
                    // Matches curves by name in the target planshet plt and writes there; module
                    // curves with no match are ignored, and when two modules share a name the
                    // later module's offset wins.
                    Registration.Spectr spectr = plt.Spectrs.FirstOrDefault<Registration.Spectr>((Func<Registration.Spectr, bool>)(s => ((Curve)s).Name == ((Curve)sp1).Name));
                    if (spectr != null)
                        spectr.SpectrStart = sp1.SpectrStart + moduleBase;
                }
                foreach (Registration.Acoustic ac1 in pltAsmEntry.Planshet.Acoustics)
                {
                    Registration.Acoustic acoustic = plt.Acoustics.FirstOrDefault<Registration.Acoustic>((Func<Registration.Acoustic, bool>)(a => ((Curve)a).Name == ((Curve)ac1).Name));
                    if (acoustic != null)
                        acoustic.WaveStartChannel = ac1.WaveStartChannel + moduleBase;
                }
                chanelInfoCollection1.AddRange((IEnumerable<ChanelInfo>)chanelInfoCollection2);
                // Each module takes FrameSizeWords plus one slot. For example, with base 32 and
                // FrameSizeWords 10, the next module starts at 43, so its "AB5" becomes "AB48".
                moduleBase = moduleBase + meltelinParams.FrameSizeWords + 1;
            }
            cfg.DeviceCicle = deviceCycle;
            // The configuration's channel list is replaced, not merged, and saved together with
            // the summed cycle.
            cfg.Chanels.Clear();
            cfg.Chanels.AddRange((IEnumerable<ChanelInfo>)chanelInfoCollection1);
            cfg.Save();
        }
    }
}
