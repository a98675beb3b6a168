using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Brideno;
using Brideno.Plugins;
using Brideno.Plugins.LPK76;
using Xunit;

namespace Tests
{
    public class Slips56BTests
    {
        // Find 84: the path the caller sets is the one show checks.
        [Fact]
        public void HorizontalShowChecksTheCallersPath()
        {
            var cl = Assembly.LoadFrom(Path.Combine(Run.Bin, "seltenia.dll")).GetType("seltenia.Classes.Horizotal_cl");
            int messages = 0;
            Run.UI(() =>
            {
                object horiz = Activator.CreateInstance(cl);
                cl.GetProperty("FolderPath").SetValue(horiz, "");
                using (var timer = new Timer { Interval = 300 })
                {
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray()) { messages++; f.Close(); }
                    };
                    timer.Start();
                    cl.GetMethod("show").Invoke(horiz, new object[] { false });
                }
            });
            Assert.Equal(1, messages);
        }

        // Find 85: a bad table before a good one leaves the section marked incorrect.
        [Fact]
        public void VerificationSectionWithAnEarlierBadTableIsNotCorrect()
        {
            var doc = new XmlDocument();
            doc.LoadXml("<R><Verification><Table VerificationType=\"None\"/><Table VerificationType=\"RelativeBearingProgram\"><Row><Column Value=\"1\"/></Row></Table></Verification></R>");
            var asm = typeof(ValsaRel.Ins).Assembly;
            var ser = asm.GetType("ValsaRel.Serializer.VerificationTableInsxSerializer");
            var tables = Activator.CreateInstance(typeof(System.Collections.Generic.Dictionary<,>).MakeGenericType(asm.GetType("ValsaRel.InsxVerificationTypes"), typeof(double[,])));
            object s = Activator.CreateInstance(ser, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { doc, System.Globalization.NumberFormatInfo.InvariantInfo }, null);
            ser.GetMethod("Deserialize").Invoke(s, new object[] { doc.DocumentElement, tables });
            Assert.Equal(1, ((ICollection)tables).Count);
            Assert.False((bool)ser.GetProperty("IsXmlDocumentCorrect").GetValue(s));
        }

        // Find 86: disabling module 1 keeps the channels of module 10.
        [Fact]
        public void DisabledAksModuleLeavesTheChannelsOfOtherAddresses()
        {
            RegPaths.ExecutablePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Tests.dll");
            var plugin = (AksAsm)Made.Plugin("Brideno : Plugins.AksAsm : 0");
            AksAsm.AsmTable = new[] { new AksAsm.AksAsmItem { Adress = 1, IsDisabled = true }, new AksAsm.AksAsmItem { Adress = 10 } };
            try
            {
                Run.UI(() => plugin.GetSidePanelControl());
                var data = new RegistredData();
                data.Chanels["1.Cell"] = 3;
                data.Chanels["10.Cell"] = 4;
                plugin.ChannelsCalculated(data, new RegData(new ushort[0], new ushort[0]));
                Assert.Equal(255, data.Chanels["1.Cell"]);
                Assert.Equal(4, data.Chanels["10.Cell"]);
            }
            finally
            {
                AksAsm.AsmTable = null;
                typeof(AksAsm).GetField("CB", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            }
        }

        // Find 88: applying the correction starts from the P005 position, not the peak.
        [Fact]
        public void Lpk76CorrectionStartsFromTheP005Position()
        {
            Run.UI(() =>
            {
                using (var form = new Form())
                {
                    var control = new LPK76Control(new LPK76Plugin());
                    form.Controls.Add(control);
                    form.Show();
                    control.SetVals(100f, 20, 45, 1);
                    Registration3SlipsTests.Field<Button>(control, "applyCorrection_button").PerformClick();
                    Assert.Equal(45, control.CurrentP005);
                }
            });
        }
    }
}
