using System;
using System.IO;
using System.Linq;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tool plug-ins (MND-45, GKS comb, AINK-90R3, Profilemer, MGDI-1, GKS NPF, SGSL-2, Meltelin GGKLP,
    /// SGK-1024, AK8 dialog, Drameno AKT-73), made as the program makes them (PluginCreator from a config
    /// string) and handed frames the test builds.
    /// </summary>
    public class ToolPluginsTests
    {
        static ToolPluginsTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            RegPaths.CreateRegistrationPaths();
        }

        static RegData Frame(int words, ushort fill, int tagAt, ushort tag)
        {
            var b = Enumerable.Repeat(fill, words).ToArray();
            b[tagAt] = tag;
            return new RegData(new ushort[0], b);
        }

        [Fact]
        public void Mnd45DecodesARecordOnlyWhenItsTagRepeatsAndSumsTheCountersOfBothBlocks()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.MND45 : 0");

            // A new tag (word 126) resets the run: nothing is decoded.
            RegData first = Frame(128, 0xFFFF, 126, 7);
            plugin.RegDataReceived(first);
            Assert.Equal(0, first.DataB[800]);

            // The same tag again: both 40-word blocks are decoded; every field is all ones.
            RegData second = Frame(128, 0xFFFF, 126, 7);
            plugin.RegDataReceived(second);
            Assert.Equal(2048, second.DataB.Length);
            Assert.Equal((2 * 65535) & 0xFFFF, second.DataB[800]);
            Assert.Equal(65535, second.DataB[803]);
        }
    
        /// <summary>A connected recorder that keeps the commands it is given.</summary>
        class KeptCommands : Registrator
        {
            public readonly System.Collections.Generic.List<RegCommand> Sent = new System.Collections.Generic.List<RegCommand>();
            public KeptCommands() { _Connected = true; }
            public override void PerformComand(RegCommand command, object param) { Sent.Add(command); }
        }

        [Fact]
        public void GksCombSendsItsFieldsToTheToolAddressUnderTheConfiguredHeader()
        {
            var rec = new KeptCommands();
            Registrator.Current = rec;
            try
            {
                IRegPlugin plugin = Made.Plugin("Brideno : Plugins.GKS_COMB : cmd=198,2,0");
                var panel = (System.Windows.Forms.Control)plugin.GetSidePanelControl();
                var fields = panel.Controls.OfType<System.Windows.Forms.NumericUpDown>().ToList();
                fields[0].Value = 0x1234;
                panel.Controls.OfType<System.Windows.Forms.Button>().Single().PerformClick();

                var sent = (decimal[])Assert.Single(rec.Sent).Param;
                Assert.Equal(3 + 34, sent.Length);
                Assert.Equal(new decimal[] { 198, 2, 0, 19, 0x34, 0x12 }, sent.Take(6));
            }
            finally { Registrator.Current = null; }
        }
    
        [Fact]
        public void SaveAcColonParamWritesTheFirstAmplitudeUnderTheConfiguredNameOnTheConfiguredCurvesOnly()
        {
            var plt = new Planshet { PriborName = "Test" };
            plt.Curves.Add(new LineCurve { Name = "AK1" });
            plt.Curves.Add(new LineCurve { Name = "AK2" });
            var plugin = (SaveAcColonParam)PluginCreator.CreateRegPlugin(
                "Brideno : Plugins.SaveAcColonParam : curves=ak1; ikvaluename=a1", plt, new PriborConfig());

            plugin.SetA1Const(2.5);

            Constant a1 = Assert.Single(plt.LineCurves[0].Constants.Collection);
            Assert.Equal("A1", a1.Name);
            Assert.Equal(2.5, a1.Value);
            Assert.Empty(plt.LineCurves[1].Constants.Collection);
        }
    
        [Fact]
        public void Aink90R3TakesTheModelFromTheFirstWordAndSumsEachSpectrumIntoItsChannel()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.AINK90_R3 : 0");
            // Word 0 names АИНК-43: the K spectrum is words 1..20, Eta words 21..40.
            var b = new ushort[128];
            b[0] = 43;
            for (int i = 1; i <= 20; i++) b[i] = (ushort)i;
            b[21] = 5;
            var raw = new RegData(new ushort[0], b) { HasNewData = true };

            plugin.RegDataReceived(raw);
            plugin.StartRegistring();
            try
            {
                plugin.RegDataReceived(raw);
                var data = new RegistredData();
                plugin.ChannelsCalculated(data, raw);
                Assert.Equal(210, data.Chanels["Aink.1"]);
                Assert.Equal(5, data.Chanels["Aink.2"]);
            }
            finally { plugin.StopRegistring(); }
        }
    
        static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> All(System.Windows.Forms.Control c)
        {
            foreach (System.Windows.Forms.Control x in c.Controls)
            {
                yield return x;
                foreach (var y in All(x)) yield return y;
            }
        }

        [Fact]
        public void ProfilemerShowsTheGfk73StatusWordFromChannel21WithoutTheGf40Check()
        {
            IRegPlugin plugin = Made.Plugin("Brideno : Profilemer : processor=gfk73");
            plugin.StartRegistring();
            try
            {
                // Word 21: action 1 (bits 0-2) and mode 1 (bits 3-4); no 0x6000 tag is needed.
                var b = new ushort[64];
                b[21] = 0x0009;
                plugin.RegDataReceived(new RegData(new ushort[0], b));

                var form = System.Windows.Forms.Application.OpenForms.OfType<Brideno.Plugins.Prof.ProfForm>().Single();
                Assert.Contains(All(form), c => c is System.Windows.Forms.Label && c.Text == Utils.Loc("ВХОД В ЧЕКПОИНТ", "ENTER IN CHECKPOINT") + " " + Utils.Loc("ВЫХОД ИЗ ЧЕКПОИНТА", "EXIT FROM CHECKPOINT"));
            }
            finally { plugin.StopRegistring(); }
        }
    
        [Fact]
        public void Mgdi1OpenCloseShowsItsStatusChannelOnlyOnceTwoRepliesOfTheToolAgree()
        {
            IRegPlugin tool = Made.Plugin("Brideno : Plugins.MGDI1Plugin : 0");
            IRegPlugin plugin = Made.Plugin("Brideno : Plugins.MGDI1OpenClose : ADDRESS=7;MODULENAME=m1;STAT=st");
            var panel = (System.Windows.Forms.Control)plugin.GetSidePanelControl();
            var data = new RegistredData();
            data.Chanels["st"] = 3;

            foreach (var expected in new[] { "NO DATA", "M1 3" })
            {
                // The tool's reply check: the second-to-last word equals the one before it.
                var raw = new RegData(new ushort[0], new ushort[] { 0, 0, 5, 0 }) { HasNewData = true };
                tool.RegDataReceived(raw);
                plugin.ChannelsCalculated(data, raw);
                Assert.Equal(expected, panel.Controls[0].Text);
            }
        }
    
        [Fact]
        public void GksNpfTakesThePeakWhoseShapeFitsTheConfiguredCsJTable()
        {
            var plugin = (GKS_NPF)Made.Plugin("Brideno : Plugins.GKS_NPF : 0");
            plugin.dE = 10;
            // The thorium window is 2490..2750 keV; its table (from the config) is a peak falling
            // below 0.9, 0.7, 0.5, 0.3 of its height 1..4 channels out on each side.
            plugin.Config.ThMax.ClbMatrixCsJ = new double[] { -40, -30, -20, -10, 10, 20, 30, 40 };
            plugin.Config.ThMax.ClbKoefsCsJ = new float[] { 0.9f, 0.7f, 0.5f, 0.3f };
            var sp = new float[300];
            for (int i = -4; i <= 4; i++) sp[262 + i] = 100 - 20 * Math.Abs(i);
            var data = new RegistredData();
            data.FloatArray["Speed"] = sp;
            data.FloatArray["Spectr"] = sp;

            plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[0]) { Counter = -1 });

            Assert.Same(plugin.Config.ThMax, plugin.FindedMax);
            Assert.Equal(262, plugin.FindedMax.CurrentMax);
            Assert.Equal(1, data.Chanels["th_rr"], 6);
        }

        [Fact]
        public void GksNpfMtTakesAFrameOnceWhileItsCounterStaysTheSame()
        {
            var plugin = (GKS_NPF)Made.Plugin("Brideno : Plugins.GKS_NPF : gks-npf_mt");
            plugin.dE = 10;
            var data = new RegistredData();
            data.FloatArray["Speed"] = new float[300];
            data.FloatArray["Spectr"] = Enumerable.Repeat(1f, 300).ToArray();
            plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[0]) { Counter = 5 });
            double first = data.Chanels["_Otrezki"];

            // The same frame handed on again (counter unchanged) with other numbers in it.
            data.FloatArray["Spectr"] = Enumerable.Repeat(3f, 300).ToArray();
            plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[0]) { Counter = 5 });

            Assert.Equal(first, data.Chanels["_Otrezki"]);
        }
    
        [Fact]
        public void Sgsl2FormSumsTheSpectrumInsideEachGraphSelection()
        {
            using (var form = new SGSL_2_Form())
            {
                // Windows missing from the config span 0..200; the 1024 bins hold 1 each.
                var b = Enumerable.Repeat((ushort)1, 1024).ToArray();
                form.OnData(new RegData(new ushort[0], b) { HasNewData = true });
                var data = new RegistredData();
                form.ChannelsCalculated(data);

                Assert.Equal(200, data.Chanels["Сумма (Т1"]);
                Assert.Equal(1024, data.Chanels["Сумма (Ш)"]);
            }
        }
    
        [Fact]
        public void MeltelinGgklpShowsItsPanelOnlyWhileTheAssemblyHoldsTheCalibratorModule()
        {
            string dir = Path.GetDirectoryName(Made.TempFile("x"));
            var plt = new Planshet { PriborName = "Test", FileName = Path.Combine(dir, "x.planshet"), AssemblyFile = "a", IsAssembly = true };
            var asm = new Asm();
            var calibrator = new PltAsmEntry { Planshet = new Planshet { Name = "Калибратор точ.положений 1" }, Adress = 3 };
            asm.Available.Add(calibrator);
            asm.Selected.Add(calibrator);
            // The assembly file's extension is a hidden string (the stand-in gives "#20722").
            asm.SaveCopy(Path.Combine(dir, "a#20722"));
            PluginCreator.CreateRegPlugin("Brideno : Plugins.MeltelinAsm : 0", plt, new PriborConfig());

            IRegPlugin plugin = PluginCreator.CreateRegPlugin("Brideno : Plugins.MeltelinGGKLP : 0", plt, new PriborConfig());
            Assert.IsType<MeltelinGGKLPControl>(plugin.GetSidePanelControl());

            asm.Selected.Clear();
            asm.SaveCopy(Path.Combine(dir, "a#20722"));
            Assert.Null(plugin.GetSidePanelControl());
        }

        [Fact]
        public void Sgk1024ReadsItsConfigFileAndQueuesTheAccumulationTimeTimes40ForTheTool()
        {
            var first = (SGK_1024Plugin)Made.Plugin("Brideno : Plugins.SGK_1024Plugin : 0");
            Directory.CreateDirectory(Path.GetDirectoryName(first.OLD_ConfigFileName.Replace('\\', '/')));
            new SGK1024Config { NacoplTime = 5, AccumSumTime = 30 }.Save(first.OLD_ConfigFileName);

            var plugin = (SGK_1024Plugin)Made.Plugin("Brideno : Plugins.SGK_1024Plugin : 0");
            plugin.OLD_PrepareForm();
            var form = (SGK_1024PluginForm)plugin.OLD_MainForm;
            try
            {
                // The form opens with the configured time: 40 × 5 queued under command 165.
                Assert.Equal(new[] { 165, 200, 200 }, new int[] { plugin.CmdAdr, plugin.GektorCmd, plugin.VulcanCmd });
                Assert.Equal(5, form.AccTime_specComand.Value);

                plugin.OLD_OnParamSet(form, new SpecPrmSetEventArgs(SpecParamType.Amp, 2.5m) { GectorCommand = 165 });
                Assert.True(plugin.NeedToSendCmd);
                Assert.Equal(100, plugin.GektorCmd);
                Assert.Equal(100, form.ReceiveStatus.AccTimeMax);
            }
            finally { form.Close(); }
        }


        [Fact]
        public void DialogAk8WritesTheSelectedChannelsAsABitMaskThenStartsUnderTheConfiguredHeader()
        {
            var rec = new KeptCommands();
            Registrator.Current = rec;
            try
            {
                IRegPlugin plugin = Made.Plugin("Brideno : Plugins.DialogAK8 : cmd=198,2,0; sel=7");
                var panel = (System.Windows.Forms.Control)plugin.GetSidePanelControl();
                var buttons = All(panel).OfType<System.Windows.Forms.Button>().ToList();
                buttons[0].PerformClick();   // all eight channels
                All(panel).OfType<System.Windows.Forms.CheckBox>().ElementAt(1).Checked = false;
                buttons[2].PerformClick();   // start

                Assert.Equal("DLTAK8", rec.Sent[0].Param);
                Assert.Equal(new decimal[] { 198, 2, 0, 3, 7, 0xFD, 0 }, (decimal[])rec.Sent[1].Param);
                Assert.Equal(new decimal[] { 198, 2, 0, 3, 9, 38, 0, 0, 0 }, (decimal[])rec.Sent[2].Param);
            }
            finally { Registrator.Current = null; }
        }

        [Fact]
        public void DramenoAkt73ModeSendsTheChosenModeFromZeroUnderTheConfiguredHeader()
        {
            var rec = new KeptCommands();
            Registrator.Current = rec;
            try
            {
                IRegPlugin plugin = Made.Plugin("Brideno : Plugins.DramenoAkt73Mode : speed=2; modes=3; cmd=198,2,0");
                var panel = (System.Windows.Forms.Control)plugin.GetSidePanelControl();
                var modes = All(panel).OfType<System.Windows.Forms.RadioButton>().ToList();
                Assert.Equal(3, modes.Count);
                modes[2].PerformClick();

                Assert.Equal(new decimal[] { 198, 2, 0, 2 }, (decimal[])Assert.Single(rec.Sent).Param);
            }
            finally { Registrator.Current = null; }
        }
    }
}
