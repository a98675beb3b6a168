using System;
using System.Collections.Generic;
using System.IO;
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Kaskad assembly plug-in and its open/close plug-ins, made as the program makes them
    /// (PluginCreator from a config string) and fed as the registration loop feeds them.
    /// </summary>
    public class KaskadTests
    {
        static KaskadTests()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
        }

        class SentCommands : IKaskadAsmGlobal
        {
            public readonly List<ushort> Cmds = new List<ushort>();
            public void SendCmd(ushort cmd, params ushort[] prm) { Cmds.Add(cmd); }
            public string LastTableCmd => null;
        }

        [Fact]
        public void NnkOpenCloseOpensAndStopsWhenTheLeversReportOpen()
        {
            KaskadAsmUniversal.ActivePlugin = null;
            var sent = new SentCommands();
            KaskadAsmGlobal.Kaskad = sent;
            var plugin = (KaskadOpenClose)PluginCreator.CreateRegPlugin("Brideno : Plugins.Kaskad2NNKOpenClose : 0",
                new Planshet { PriborName = "Test" }, new PriborConfig());

            plugin.DoOpen();
            Assert.Equal(new ushort[] { 20565, 20701 }, sent.Cmds);   // motor on, then open

            var data = new RegistredData();
            data.Chanels["ТЭНЫ"] = 0;        // motor short-circuit state: the panel is updated
            data.Chanels["ТРЕЩИНА"] = 13;    // levers open
            data.Chanels["ХИМЗАЩИТА"] = 0;
            plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[4]) { HasNewData = true });

            Assert.Equal(new ushort[] { 20565, 20701, 0 }, sent.Cmds);
        }

        [Fact]
        public void OpenClosePanelGoesToTheSidePanelAndStillStopsTheOpening()
        {
            KaskadAsmUniversal.ActivePlugin = null;
            var sent = new SentCommands();
            KaskadAsmGlobal.Kaskad = sent;
            var plugin = (KaskadOpenClose)PluginCreator.CreateRegPlugin("Brideno : Plugins.Kaskad2NNKOpenClose : 0",
                new Planshet { PriborName = "Test" }, new PriborConfig());

            var panel = Assert.IsType<KaskadOpenCloseControl>(plugin.GetSidePanelControl());
            using (var form = new System.Windows.Forms.Form())
            {
                form.Controls.Add(panel);   // as the main form's side panel holds it
                form.Show();
                plugin.DoOpen();
                var data = new RegistredData();
                data.Chanels["ТЭНЫ"] = 0;
                data.Chanels["ТРЕЩИНА"] = 13;    // levers open
                data.Chanels["ХИМЗАЩИТА"] = 0;
                plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[4]) { HasNewData = true });
                form.Controls.Remove(panel);
            }
            Assert.Equal(new ushort[] { 20565, 20701, 0 }, sent.Cmds);
        }

        [Fact]
        public void AsmPluginPutsAModuleCommandIntoTheModuleTable()
        {
            var dir = Path.Combine(Path.GetTempPath(), "kaskad_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var module = new Planshet { Name = "ННК", PriborName = "Test" };
            module.KaskadItemParam = new KaskadAsmUniversalItemParam { RequestCode = 0x2A, WordCount = 32, Time = 100 };
            module.Save(Path.Combine(dir, "ННК.planshet"));
            var asm = new Asm();
            asm.Selected.Add(new PltAsmEntry { Planshet = module });
            asm.Save(Path.Combine(dir, "Сборка.asmbl"));
            var plt = new Planshet { Name = "Сборка", PriborName = "Test", IsAssembly = true, AssemblyFile = "Сборка" };
            plt.FileName = Path.Combine(dir, "Сборка.planshet");

            var plugin = (KaskadAsmUniversal)PluginCreator.CreateRegPlugin("Brideno : Plugins.KaskadAsmUniversal : 0", plt, new PriborConfig());
            plugin.SendAsmToVulcan();
            Assert.Equal("cmd_prm  0,2A,32,100,0", KaskadAsmUniversal.LastTableCmd);

            plugin.ChangeModuleCmd("ннк", 0x50DD, "5&");
            Assert.Equal("cmd_prm  0,50DD,32,100,5&", KaskadAsmUniversal.LastTableCmd);
        }
    
        [Fact]
        public void LkLComplexSetsTheFeuCommandsWithinTheirRange()
        {
            var cfg = new PriborConfig();
            cfg.VulcanCommands.Add(new PriborCommand { CommandName = "ДисФЭУ1", MinValue = 900, MaxValue = 1800 });
            cfg.VulcanCommands.Add(new PriborCommand { CommandName = "ДисФЭУ2", MinValue = 900, MaxValue = 1800 });
            var plugin = (Lornelio_LK_L_complex)PluginCreator.CreateRegPlugin("Brideno : Plugins.Lornelio_LK_L_complex : 0",
                new Planshet { PriborName = "Test" }, cfg);

            plugin.SetFEU(1350.7, 2000);

            Assert.Equal(1350m, cfg.VulcanCommands[0].LastValue);
            Assert.Null(cfg.VulcanCommands[1].LastValue);   // 2000 is out of range
        }
    }
}
