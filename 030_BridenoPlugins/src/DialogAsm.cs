/*
 * Builds device commands and board configuration from the assembly (.asm) file stored beside the
 * current tablet file, using only its PltAsmEntry items. AfterSetAsm and RegistratorConnected both
 * rebuild and save the configuration in ConfigureBoard and send the "Irq" register command built
 * by GetSetRele. With a Vulcan registrator, AfterSetAsm also reloads the driver named in the new
 * configuration. GetSidePanelControl offers an open/close control, and OpenClose uses it to switch
 * an entry's relay, drive current and wait on the current reported through the UI. The static
 * Current points to the active instance, and the static pul holds the last RegUI passed to
 * UIChanged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{

    
    public class DialogAsm : BasePlugin
    {
        /// <summary>
        /// Set on Activate and on connect, and cleared on disconnect, so other code can reach the
        /// active instance.
        /// </summary>
        public static DialogAsm Current;
        /// <summary>
        /// SendCommand turns this into the command "Kar_Temp_200".
        /// </summary>
        int temp = 200;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Current = this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        Asm PltInfo(Brideno.Registration.Planshet plt)
        {
            // Returns null when the tablet is not an assembly or the .asm file is missing, and
            // every caller must handle that.
            string file = Path.Combine(Path.GetDirectoryName(plt.FileName), plt.AssemblyFile + ".asm");
            if (plt.IsAssembly == false)
                return null;
            if (!File.Exists(file))
                return null;

            return Brideno.XmlSerrializedObject.FromFile<Asm>(file);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void AfterSetAsm(Brideno.Registration.Planshet plt, PriborConfig cfg, Registration.Asm asm)
        {
            // The config is rebuilt before the driver reload below, so V3Mode and V3DriverB
            // already hold their new values when they are read.
            ConfigureBoard(plt, cfg);

            if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
            {
                VulcanRegistrator v = Registrator.Current as VulcanRegistrator;

                SendUpdateSidePanel();
                v.CurrentConfig.V3Mode = PriborConfig.V3Mode;
                // The driver is reloaded by its bare name, so "V3Public.bsy" becomes "V3Public".
                v.ReloadDriver(Path.GetFileNameWithoutExtension(PriborConfig.V3DriverB));
            }

            // With rele 0 and open 0 this sends just the register listing for all entries.
            LoadHardwares(plt);

            System.Threading.Thread.Sleep(100);

            SendCommand(temp);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SendCommand(int t)
        {
            Registrator.SendRegComand(new RegCommand("Kar_Temp_" + t.ToString()), this);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegistratorConnected()
        {
            // Unlike AfterSetAsm, the registers are sent before the board is configured.
            Current = this;

            LoadHardwares(Planshet);

            ConfigureBoard(Planshet, PriborConfig);

            if (Registrator.CurrentConnected)
            {
                if (Registrator.Current is VulcanRegistrator)
                {
                    (Registrator.Current as VulcanRegistrator).UIChanged += OnUIChanged;
                }
            }
            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegistratorDisconnected()
        {
            Current = null;
        }

        /// <summary>
        /// The address goes into the bits from bit 11 upward, and a constant is added below it,
        /// e.g. Reg(3) = 6144 + 1281 = 7425.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int Reg(int adr)
        {
            int a = (int)((uint)adr << 11);
            a += 1024 + 256 + 1;
            return a;
        }

        /// <summary>
        /// For example, RegAdr(3) = 6144 + 321 = 6465.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int RegAdr(int adr)
        {
            int a = (int)((uint)adr << 11);
            a += 256 + 64 + 1;
            return a;
        }
        /// <summary>
        /// For example, RegRele(3) = 6144 + 257 = 6401.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int RegRele(int adr)
        {
            int a = (int)((uint)adr << 11);
            a += 256 + 1;
            return a;
        }
        /// <summary>
        /// i is a channel size and is integer-divided by 16, e.g. i = 32 gives 2 - 1 + 16 = 17, so
        /// RegKul(3, 32) = 6144 + 145 = 6289.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static int RegKul(int adr, int i)
        {
            int a = (int)((uint)adr << 11);
            a += 128 + (i / 16 - 1 + 16);
            return a;
        }

        static RegUI pul;
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnUIChanged(object sender, EventArgs e)
        {
            if (sender is RegUI)
                pul = sender as RegUI;
        }

        /// <summary>
        /// The last control handed out, kept so that OpenClose can disable it during a switch.
        /// </summary>
        DialogAsmOpenCloseControl ctrl;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            
            
            var a = PltInfo(Planshet);

            if (a == null)
                return null;

            // Entries with Rele = 1 go into the open list and entries with Open = 1 into the close
            // list, and a missing parameter counts as 0.
            var open = a.Selected.Where((i) => i is PltAsmEntry).Cast<PltAsmEntry>().Where(
                (p) => p.GetIntParam("Rele", 0) == 1).ToList();

            var close = a.Selected.Where((i) => i is PltAsmEntry).Cast<PltAsmEntry>().Where(
                (p) => p.GetIntParam("Open", 0) == 1).ToList();

            // When both lists are empty no panel is shown.
            if(open.Count > 0 || close.Count > 0)
            {
                return ctrl = new DialogAsmOpenCloseControl(open, close);
            }
            else

            return null;

            
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void LoadHardwares(Brideno.Registration.Planshet plt)
        {
            GetSetRele(plt, 0, 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetRele(int adr, bool on)
        {
            // Only the relay value changes here, and the full register listing is sent again.
            GetSetRele(Planshet, Reg(adr), on ? 1 : 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void GetSetRele(Brideno.Registration.Planshet plt, int rele, int open)
        {

            string c;    // Строка с запросом            
            Asm a = PltInfo(plt);

            if (a == null)
                return;

            int adr;
            int t;
            int r;
            // Each non-acoustic entry adds five numbers, and rele and open come last, e.g. one
            // entry at address 3 with size 32 and add 20 gives "Irq,6465,6401,6289,32,20,0,0".
            c = "Irq";

            foreach (PltAsmEntry p in a.Selected.Where((i) => i is PltAsmEntry).Cast<PltAsmEntry>())
            {
                if (IsLoc((Brideno.Registration.Planshet)p.Planshet))
                    continue;

                t = p.GetIntParam("TypeChAdd", 20);
                adr = p.GetIntParam("TypeChSize", 32);
                r = p.Adress;

                c += "," + RegAdr(r).ToString();
                c += "," + RegRele(r).ToString();
                c += "," + RegKul(r, adr).ToString() + "," + adr.ToString() + "," + t.ToString();
            }

            c += "," + rele.ToString() + "," + open.ToString();

            Registrator.SendRegComand(new RegCommand(c), this);
            // The calling thread blocks for 200 ms after every send.
            Thread.Sleep(200);
        }
        

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenClose(string name, int adr, bool open)
        {
            if (Registrator.Current is VulcanRegistrator)
            {
                VulcanRegistrator v = Registrator.Current as VulcanRegistrator;
                int rele;
                int k;
                // Opening and closing use different relay codes, and a single code switches it
                // off.
                if (open)
                    rele = 141825;
                else
                    rele = 141829;
                int releOff = 532993;

                // Progress.Show reports whether it opened a window, and only then is the window
                // closed.
                bool showprogress = Brideno.Progress.Show(Strings.Rele + "  " + name, false);
                if (ctrl != null)
                    ctrl.Enabled = false;
                try
                {

                    // The entry's relay is switched on, and 500 ms pass before the current is
                    // applied.
                    SetRele(adr, true);
                    System.Threading.Thread.Sleep(500);

                    int maxi = v.MaxI;

                    v.PerformComand(new RegCommand(RegCommandType.Rele, new decimal[] { rele, 10, 10 }), null);
                    v.PerformComand(new RegCommand(RegCommandType.Set, new decimal[] { 150, maxi }), null);
                    Thread.Sleep(3000);

                    Progress.SetInfoText(Strings.Waiting2);

                    k = 0;
                    // This polls up to 1000 times at 100 ms, about 100 seconds. DoEvents lets UI
                    // events and Cancel be processed. The loop stops once the reported current
                    // drops below 10, and with no pul it runs until cancel or timeout.
                    while (k < 1000)
                    {
                        Thread.Sleep(100);
                        System.Windows.Forms.Application.DoEvents();

                        if (pul != null)
                        {
                            Progress.SetInfoText(Strings.Fatigue + pul.I.ToString());
                            if (pul.I < 10)
                                break;
                        }

                        if (Progress.Canceling)
                            break;

                        k++;
                    }

                    // A Set with two zero values removes the current.
                    v.PerformComand(new RegCommand(RegCommandType.Set, new decimal[2]), null);
                    Thread.Sleep(1000);
                }
                finally
                {
                    // This runs even after an exception: the relay goes off, the off code is sent,
                    // and the progress window and control are restored.
                    SetRele(adr, false);
                    Thread.Sleep(1000);

                    v.PerformComand(new RegCommand(RegCommandType.Rele, new decimal[] { releOff, 10, 10 }), null);

                    if (showprogress)
                        Progress.Close();
                    if (ctrl != null)
                        ctrl.Enabled = true;
                }

            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool HasLoc()
        {

            // True when any selected entry's tablet has acoustics.
            return PltInfo(Planshet).Selected.Where((i) => i is Brideno.Registration.PltAsmEntry).Cast<Brideno.Registration.PltAsmEntry>().FirstOrDefault((p) => IsLoc((Brideno.Registration.Planshet)p.Planshet)) != null;

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IsLoc(Brideno.Registration.Planshet a)
        {
            return a.Acoustics.Count > 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void ConfigureBoard(Brideno.Registration.Planshet a, PriborConfig cfg)
        {
            Asm asm = PltInfo(Planshet);

            if (asm == null)
                return;

            // nom offsets channel numbers and r accumulates the device cycle, and both start
            // higher when any entry is acoustic.
            int nom = 0;
            int r = 0;
            bool loc = HasLoc();

            if (loc)
            {
                r = 1000;
                nom = 8249;
            }

            Brideno.ChanelInfoCollection chs = new ChanelInfoCollection();
            bool l;
            int add;
            int size;

            foreach (var v in asm.Selected.Where((i) => i is Brideno.Registration.PltAsmEntry).Cast<Brideno.Registration.PltAsmEntry>())
            {
                l = IsLoc((Brideno.Registration.Planshet)v.Planshet);

                add = v.GetIntParam("TypeChAdd", 195);
                // Only non-acoustic entries add TypeChAdd to the cycle, so two such entries with
                // the default give 390.
                if (!l)
                    r += add;

                // The channels are cloned so that the renumbering leaves the entry's own tablet
                // unchanged.
                ChanelInfoCollection chs2 = Brideno.ObjectExtensions.CloneXml(v.Planshet.Channels) as ChanelInfoCollection;

                string ss;
                int ii;
                foreach (var ci in chs2)
                {
                    // Sources of two characters or fewer, acoustic ones and those with a
                    // non-numeric tail keep their value.
                    if (ci.ChanelSource.Length <= 2)
                        continue;
                    ss = ci.ChanelSource;
                    string s0 = ss.Substring(0, 2);
                    string s1 = ss.Substring(2, ss.Length - 2);
                    ii = 0;

                    if (l)
                        continue;

                    if (!int.TryParse(s1, out ii))
                        continue;

                    // For example, "AB12" with nom 39 becomes "AB51".
                    ci.ChanelSource = s0 + (ii + nom).ToString();
                }

                foreach (var x in v.Planshet.Spectrs)
                {
                    
                    // Spectra on the target tablet are matched by name and start at the entry's
                    // start plus nom.
                    var curve = a.Spectrs.FirstOrDefault((i) => i.Name == x.Name);
                    if (curve != null)
                    {
                        curve.SpectrStart = x.SpectrStart + nom;
                    }
                }

                chs.AddRange(chs2);

                size = v.GetIntParam("TypeChSize", 32);
                // Every entry, acoustic ones included, moves nom on by size + 7, e.g. 0, 39, 78
                // for entries of size 32.
                nom += 6 + size + 1;
            }

            PriborConfig fs = cfg;
            VulkanMode fx;
            if(loc)
            {
                fx = VulkanMode.Acoustic;
            }
            else
            {
                fx = VulkanMode.Standard;
            }
            // fs is the same object as cfg.
            fs.V3Mode = fx;
            cfg.V3DriverB = loc ? "LorneLioA4.bsy" : "V3Public.bsy";

            SendCommand(temp);

            cfg.DeviceCicle = r;

            // The channel list is replaced completely, and Save stores the whole config.
            cfg.Chanels.Clear();
            cfg.Chanels.AddRange(chs);

            cfg.Save();
        }
    
    }
}
