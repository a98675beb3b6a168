using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The AKS plug-ins as the program makes them (PluginCreator from a config string), each run
    /// on a frame the test builds.
    /// </summary>
    public class AksTests
    {
        static AksTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            RegPaths.CreateRegistrationPaths();
        }

        [Fact]
        public void AkcNpfAk_RecentresTheAcousticWaveOfFrameB()
        {
            var plugin = (AKC_NPF_AK)Made.Plugin("Brideno : Plugins.AKC_NPF_AK : 0");
            // The wave takes channels 2..3 (1-based) of frame B.
            plugin.Planshet.Curves.Add(new Acoustic { WaveStartChannel = 2, WaveLengthChannel = 2 });
            var raw = new RegData(new ushort[4], new ushort[] { 10, 2046, 2050, 5 });

            plugin.RegDataReceived(raw);

            // (2046 - 2047) * 4 = -4, kept as 65532; (2050 - 2047) * 4 = 12; the rest unchanged.
            Assert.Equal(new ushort[] { 10, 65532, 12, 5 }, raw.DataB);
        }

        [Fact]
        public void AksAsm_RepacksEachModuleFoundBehindItsMarker()
        {
            var plugin = (AksAsm)Made.Plugin("Brideno : Plugins.AksAsm : 0");
            Assert.Same(plugin, AksAsm.Current);
            AksAsm.AsmTable = new[] { new AksAsm.AksAsmItem { SN = 0, WordCount = 3, StartCh = 5 } };
            try
            {
                // Four header words, the marker pair 0x06AE 0xD63B, then module 3's record
                // (0x0C00 = 3 << 10) and its words; the answer id stands second to last.
                ushort[] frame = { 1, 2, 3, 4, 0x06AE, 0xD63B, 0x0C00, 11, 12, 13, 0x55, 0 };
                var raw = new RegData(frame, new ushort[0]) { HasNewData = true };

                plugin.RegDataReceived(raw);

                Assert.Equal(10000, raw.DataA.Length);
                Assert.Equal(new ushort[] { 1, 2, 3, 4, 0x0C00, 11, 12, 0 }, raw.DataA.Take(8).ToArray());
                // The first answer differs from the start value, so it is taken as received.
                Assert.True(AksAsm.LastReceiveOK);
            }
            finally
            {
                AksAsm.AsmTable = null;
            }
        }

        /// <summary>
        /// Reading a module's calibration record: the read command goes to the recorder, and the
        /// record is taken from the reply that comes back for that command.
        /// </summary>
        [Fact]
        public void AksAsm_ReadClbRecordSendsItsReadCommandAndTakesTheReply()
        {
            var plugin = (AksAsm)Made.Plugin("Brideno : Plugins.AksAsm : 0");
            var reg = new AnsweringRegistrator(plugin);
            try
            {
                Registrator.Current = reg;

                AKSCalibration clb = plugin.ReadClbRecord(0xC81);

                // Module 3's read-record command (3 << 10 | 0x81), sent once: the first reply holds the record.
                Assert.Equal(new[] { "3201Read\n" }, reg.Sent);
                Assert.NotNull(clb);
            }
            finally
            {
                reg.Disconnect();
                Registrator.Current = null;
            }
        }

        /// <summary>A connected recorder that answers each command line with a frame for that command.</summary>
        class AnsweringRegistrator : Registrator
        {
            readonly AksAsm plugin;
            public readonly List<string> Sent = new List<string>();
            public AnsweringRegistrator(AksAsm plugin) { this.plugin = plugin; _Connected = true; }
            public void Disconnect() { _Connected = false; }
            public override void PerformComand(RegCommand command, object param)
            {
                base.PerformComand(command, param);
                string line = (string)command.Param;
                Sent.Add(line);
                ushort cmd = ushort.Parse(line.Substring(0, line.IndexOf("Read")));
                // The command echoed in word 1, a 2-word record (its first word 1, no items), the answer id.
                plugin.RegDataReceived(new RegData(new ushort[] { 0, cmd, 0, 2, 1, 0, 7, 0 }, new ushort[0]) { HasNewData = true });
            }
        }

        /// <summary>
        /// The task form as Registration3's menu creates it (here without a licence: the operator's
        /// Enter answers its licence message): the group chosen is stored when it closes.
        /// </summary>
        [Fact]
        public void AksTaskForm_StoresTheChosenGroupWhenClosed()
        {
            bool opened = false;
            var enter = new Thread(() =>
            {
                // No Enter after the form exists: a late one would reach the next test's window.
                for (int i = 0; i < 30; i++)
                {
                    Thread.Sleep(1000);
                    if (opened)
                        break;
                    Process.Start("xdotool", "key Return").WaitForExit(5000);
                }
            }) { IsBackground = true };
            enter.Start();
            AksTaskForm form;
            try { form = new AksTaskForm(); }
            finally { opened = true; enter.Join(); }
            form.Show();
            Application.DoEvents();
            var group3 = All(form).OfType<RadioButton>().Single(r => "3".Equals(r.Tag));
            group3.Checked = true;

            form.Close();

            Assert.True(form.IsDisposed);
            // The key is a hidden string (its stand-in gives "#" and the number).
            Assert.Equal(3, Convert.ToInt32(UserSettings.Get("#24852")));
        }

        internal static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
    }
}
