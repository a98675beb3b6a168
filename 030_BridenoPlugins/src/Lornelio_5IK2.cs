/*
 * Adds an angle channel to each new block of channel data and provides two buttons that manage
 * per-register correction constants named "Delt". For each probe i from 1 to ZondCount,
 * ChannelsCalculated computes channel "Ai" from the "JLi" and "Gi" channels, then sets a static
 * flag and keeps the record. F2_Click zeroes all Delt corrections and then waits on that flag to
 * collect ten fresh readings. It averages each register and, if the user agrees, writes the
 * averages back as Delt values in an XML constants file. Otherwise it restores the file bytes
 * saved beforehand. After each write to the file, the constants are reloaded and resent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Brideno;
using System.Windows.Forms;
using System.IO.Ports;
using Brideno.Registration;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Brideno.Plugins
{
    public class Lornelio_5IK2: BasePlugin
    {
        private string NameReg;
        /// <summary>
        /// Static, so every instance of this class and of derived classes shares this flag and the
        /// record below. ChannelsCalculated sets them and the wait loop in F2_Click reads them.
        /// </summary>
        private static bool recalculate = false;
        private static RegistredData lastData;
        /// <summary>
        /// The probe count sets the range of numbered channels and registers. With the default of
        /// 5, channels A1 to A5 are written and ten registers are handled.
        /// </summary>
        protected virtual int ZondCount => 5;

        [MethodImpl(MethodImplOptions.NoInlining)]

        public override void CurvesCalculated(OneStepRecord data)
        {
            base.CurvesCalculated(data);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
        {
            
            base.Activate(argument, plt, cfg);

            if (base.ArgParams.ContainsKey("Name"))
            {
                // NameReg names the constants file, ConstPath + NameReg + ".xml". It is also the
                // key passed to PriborNumber.GetNumber. It stays null when the "Name" argument is
                // absent.
                NameReg = (ArgParams["Name"] as string).Trim();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {

            if (raw.HasNewData)
            {


                // A separate record holds only this block, so channels and curves are computed
                // from it alone. The result is written back into the caller's data.
                OneStepRecord tmp = new OneStepRecord(0);
                tmp.AddData(data);
                tmp.CalculateChanels(PriborConfig, Planshet);
                tmp.CalculateCurves(Planshet);

                for (int i = 1; i <= ZondCount; i++)
                {
                    string str = "JL" + i.ToString();

                    string str2 = "G" + i.ToString();

                    // A probe is skipped when either channel is missing, and its "Ai" channel is
                    // then not set.
                    if (tmp.Chanels.ContainsKey(str) && tmp.Chanels.ContainsKey(str2))
                    {
                        double cor = tmp.Chanels[str];

                        // Atan2 of G over JL, converted to degrees, gives an angle in the range
                        // -180 to 180. For example, G = 1 and JL = 1 give 45, and G = 1 and JL = 0
                        // give 90.
                        double value = Math.Atan2(tmp.Chanels[str2], cor) * 180 / Math.PI;
                        data.Chanels.Set("A" + i.ToString(), value);
                    }
                }

                // Set only when the raw data holds new values, so the wait loop in F2_Click
                // advances once for each new block.
                recalculate = true;
                lastData = data;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]


        public override object GetSidePanelControl()
        {
            FlowLayoutPanel panel = new System.Windows.Forms.FlowLayoutPanel()
            {
                AutoSize = true,
                AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink
            };

            panel.Tag = "za";

            panel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            panel.WrapContents = false;

            Button button = new Button();

            button.Text = "Ðàñ÷åòíûå êàíàëû, óðîâíè, óãëû";
            button.AutoSize = true;

            button.Click += new EventHandler(F1_Click);
            
            

            Button button2 = new Button();

            button2.Text = "Ðàñ÷åòíûå ðåãèñòðû";
            button2.AutoSize = true;

            button2.Click += new EventHandler(F2_Click);

           
            panel.Controls.Add(button);
            panel.Controls.Add(button2);

            return panel;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]


        private string GetRegName()
        {
            return Planshet.PriborNumber.GetNumber(NameReg);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        private string[] GetList()
        {
            List<string> list = new List<string>();

            for (int i = 1; i <= ZondCount; i++)
            {
                // Registers are listed in pairs. With five probes the order is JL1, G1, JL2, G2,
                // up to G5, which makes ten names.
                list.Add(string.Format("JL{0}", i));
                list.Add(string.Format("G{0}", i));
            }

            return list.ToArray();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]

        private void F2_Click(object sender, EventArgs e)
        {
            bool show = Progress.Show("Ðàñ÷åò ïî íåäåëüíèêàì çàâåðøåí...", false);
            StringBuilder sb = new StringBuilder();
            // The constants file is snapshotted before ResetRegisters overwrites it, so the
            // finally block can put it back. When no file existed, the snapshot is null and the
            // finally block deletes the file the reset created.
            string constFile = RegPaths.ConstPath + NameReg + ".xml";
            byte[] savedConst = File.Exists(constFile) ? File.ReadAllBytes(constFile) : null;
            bool applied = false;

            try
            {
                // Every Delt is zeroed and resent first, so the readings collected below carry no
                // earlier correction.
                ResetRegisters();

                // /ïîëó÷àåì âñå ðåãèñòðû
                var regs = GetList();
                int MaxRead = 10;

                // ñëîâàðü íàéäåííûõ ðåãèñòðîâ
                Dictionary<string, List<double>> data = new Dictionary<string, List<double>>();

                for (int k = 0; k < MaxRead; k++)
                {
                    // ñáðàñûâàåì ôëàã
                    recalculate = false;
                    // Clearing the stored record means only a block that arrives after this point
                    // can count as a sample.
                    lastData = null;

                    while (!recalculate)
                    {
                        // Events are pumped and the loop polls every 100 ms. This keeps the window
                        // and the cancel request responsive while it waits for ChannelsCalculated.
                        Application.DoEvents();

                        Thread.Sleep(100);

                        if (Progress.Canceling)
                        {
                            // Cancelling exits before any averages are saved. The finally block
                            // then restores the offsets that were in place before the reset.
                            return;
                        }
                    }

                    Progress.SetValue(k + 1, MaxRead);

                    if (lastData != null)
                    {
                        OneStepRecord tmp = new OneStepRecord(0);

                        tmp.AddData(lastData);

                        tmp.CalculateChanels(PriborConfig, Planshet);

                        tmp.CalculateCurves(Planshet);

                        sb.AppendLine(string.Format("Íîìåð ðåãèñòðà {0}", lastData.DepthCM));
                        // çàïèñûâàåì â ñëîâàðü
                        for (int j = 0; j < regs.Length; j++)
                        {
                            string reg = regs[j];

                            // Every register gets a list even when no value arrives. Only lists
                            // with at least one value are averaged below.
                            if (!data.ContainsKey(reg))
                            {
                                data.Add(reg, new List<double>());
                            }

                            // Samples are taken from the computed curves, not from the raw
                            // channels.
                            if (tmp.CurvesData.ContainsKey(reg))
                            {
                                //  äîáàâëÿåì òåêóùèå çíà÷åíèÿ â ïîäñïèñî÷íûé ñëîâàðü
                                data[reg].Add(tmp.CurvesData[reg]);

                                sb.AppendLine(string.Format("{0} = {1}", reg, tmp.CurvesData[reg]));
                            }
                        }
                    }
                }

                Dictionary<string, double> result = new Dictionary<string, double>();

                // ïîñ÷èòûâàåì â íåì ñðåäíåå
                foreach (string reg in data.Keys)
                {
                    if (data[reg].Count > 0)
                    {
                        // This is a plain mean of the collected samples. For example, the readings
                        // 1.0, 1.2 and 1.1 store 1.1.
                        result.Add(reg, data[reg].Average());
                    }
                }

                // ñïèñîê ðåçóëüòàòîâ
                
                string mes = "";

                foreach (string reg in result.Keys)
                {
                    var val = result[reg];

                    mes += string.Format("{0}\t=\t{1}\r\n", reg, val);
                }

                if (show)
                {
                    Progress.Close();
                }

                if (MessageBox.Show("Ïðèìåíèòü ðåçóëüòàòû: \r\n" + mes, "Ïðîâåðêà êàñàòåëüíûõ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Marking the result applied before writing tells the finally block to leave
                    // the file as written here instead of restoring the snapshot.
                    applied = true;

                    foreach (var d in result.Keys)
                    {
                        // Each average becomes the Delt of its register. Registers with no samples
                        // keep the zero set by the reset.
                        CorRegisters(d, result[d]);
                    }

                    // The constants are reloaded and resent here when the user accepts. If the
                    // user declines, the finally block restores the previous offsets.
                    Planshet.ReadConstants(false);

                    SendNewPlanshet(Planshet);
                }
            }
            finally
            {
                if (show)
                {
                    Progress.Close();

                }

                // This path runs on cancel, on a declined dialog and on an exception before
                // acceptance. Each of these restores the previous file or removes the new one,
                // then reloads and resends.
                if (!applied)
                {
                    if (savedConst != null)
                        File.WriteAllBytes(constFile, savedConst);
                    else if (File.Exists(constFile))
                        File.Delete(constFile);

                    Planshet.ReadConstants(false);

                    SendNewPlanshet(Planshet);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        private void CorRegisters(string reg, double value)
        {
            string number = GetRegName();

            // 1. çàãðóæàåì ôàéë êàëèáðîâêête
            ConstantsCollection constants;
            string file = RegPaths.ConstPath + NameReg + ".xml";

            // A missing file starts an empty collection with the path set, so Save creates the
            // file.
            if (File.Exists(file))
            {
                constants = ConstantsCollection.FromFile(file);
            }
            else
            {
                constants = new ConstantsCollection();

                constants.FileName = file;
            }

            CurveConstants c = constants.GetCurveConstants(number, reg);

            // When the register has no entry yet, it starts as a copy of the same-named line
            // curve's constants, when such a curve exists. Otherwise it starts without them.
            if(c == null)
            {
                string name = reg;

                // åñëè åå íåò ñîçäàåì
                c = new CurveConstants(name);

                var ck = Planshet.LineCurves.FirstOrDefault(k => k.Name == name);

                if (ck != null)
                {
                    c.Collection = ck.Constants.Collection.CloneXml() as List<Constant>;
                }

            }


            var cs = c.GetConstant("Delt");

            // An existing Delt is overwritten and a missing one is appended. Other constants of
            // the register are kept.
            if (cs != null)
                cs.Value = value;
            else
                c.Collection.Add(new Constant("Delt", value));
            // è ñîõðàíÿåì
            constants.SetCurveConstants(number, c);

            // Each call saves the whole file at once, so resetting ten registers rewrites it ten
            // times.
            constants.Save();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        private void ResetRegisters()
        {
            // All registers, JL1 to JLn and G1 to Gn for n probes, are set to zero before the constants are
            // reloaded once.
            var regs = GetList();

            for (int i = 0; i < regs.Length; i++)
            {
                CorRegisters(regs[i], 0);
            }

            // Reloading and sending the planshet here makes the zeroed values take effect before
            // the caller continues.
            Planshet.ReadConstants(false);

            SendNewPlanshet(Planshet);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]

        private void F1_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Сбросить расчетные поправки?", "Ïðîâåðêà êàñàòåëüíûõ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // Unlike F2_Click, this reset keeps no snapshot, so the earlier Delt values are
                // not restored.
                ResetRegisters();
            }
        }
    }
}
