using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;
using Brideno.Registrators.Horiz;
using Brideno.WinForms;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The SGSL-2 and GKS-SNGK plug-ins' windows while registering, and the Horiz recorder's terminal,
    /// self-test and service windows opened through the WinForms UI helper the program hands it.
    /// </summary>
    public class Sgsl2GksSngkHorizTests
    {
        static Sgsl2GksSngkHorizTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            RegPaths.CreateRegistrationPaths();
        }

        /// <summary>Start shows the tool's window, a frame's six readings reach its title, and Stop closes it.</summary>
        [Fact]
        public void Sgsl2AndGksSngkShowTheirWindowWhileRegistering()
        {
            foreach (var cfg in new[] { "Brideno : Plugins.SGSL_2_Plugin : 0", "Brideno : Plugins.GKS_SNGK_Plugin : 0" })
            {
                IRegPlugin plugin = Made.Plugin(cfg);
                plugin.StartRegistring();
                var form = Application.OpenForms.OfType<SGSL_2_Form>().Single();
                Assert.True(form.Visible);

                var raw = new RegData(new ushort[0], new ushort[0]) { РИ32 = 1, ПСД32 = 2, ОСД32 = 3, ЗСД32 = 4, С32 = 5, Ф32 = 6 };
                plugin.ChannelsCalculated(new RegistredData(), raw);
                Assert.Equal(form.SpecName + "  РИ:1 ПСД:2 ОСД:3 ЗСД:4 С:5 Ф:6", form.Text);

                plugin.StopRegistring();
                Assert.True(form.IsDisposed);
            }
        }

        /// <summary>
        /// ShowTerminal, StartSelTest and ShowServiceWindow open the WinForms UI helper's terminal,
        /// self-test and service windows for the recorder (the operator closes each).
        /// </summary>
        [Fact]
        public void HorizOpensItsTerminalSelfTestAndServiceWindows()
        {
            var opened = new List<Form>();
            Run.UI(() =>
            {
                IGlobalUI bakUI = GlobalUI.UI;
                var closer = new System.Windows.Forms.Timer { Interval = 200 };
                closer.Tick += (s, e) => { foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { opened.Add(f); f.Close(); } };
                try
                {
                    GlobalUI.UI = new GlobalUIWinForms();
                    var horiz = new HorizRegistrator();
                    Registrator.Current = horiz;
                    horiz.RegistratorUIHelper = GlobalUI.UI.GetRegistratorUIHelper(horiz);
                    closer.Start();
                    horiz.ShowTerminal();
                    horiz.StartSelTest();
                    horiz.ShowServiceWindow();
                }
                finally
                {
                    closer.Dispose();
                    Registrator.Current = null;
                    GlobalUI.UI = bakUI;
                }
            });
            Assert.Collection(opened,
                f => Assert.IsType<HorizTerminalForm>(f),
                f => Assert.IsType<HorizSelfTestForm>(f),
                f => Assert.IsType<HorizServiceForm>(f));
        }
    }
}
