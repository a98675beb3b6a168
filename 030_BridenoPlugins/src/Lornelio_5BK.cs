/*
 * Supplies a side panel with two buttons that manage constants for eighteen curves, ldr1 to ldr9
 * and pch1 to pch9, stored in an XML constants file. The reset path writes zero for every channel
 * and reloads the planshet. The autotest path zeroes the constants and then waits for ten rounds
 * of ChannelsCalculated, which records the latest data in static fields that the test polls. It
 * recomputes curves from each sample and averages them per channel. Averages are written only if
 * the user accepts; otherwise the file is restored from a byte snapshot taken before the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IK5Wrapper;
using Brideno;
using Brideno.Registration;
using Brideno.WinForms;
using System.IO;
using System.Text;

namespace Brideno.Plugins
{
    public class Lornelio_5BK : BasePlugin
    {
        private string configFile = "Lornelio-5BK.xml";
        /// <summary>
        /// Static, so shared by all instances. ChannelsCalculated sets it to true when the raw data
        /// is new, and AutoTest clears it before each wait.
        /// </summary>
        private static bool m_measured;
        /// <summary>
        /// Holds the latest calculated data from ChannelsCalculated. It is replaced on every call,
        /// even without new raw data, and AutoTest sets it to null before each wait.
        /// </summary>
        private static RegistredData m_data;

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            if (this.ArgParams.ContainsKey("configfile"))
            {
                // A configfile argument replaces the default name, with surrounding whitespace
                // trimmed.
                this.configFile = this.ArgParams["configfile"].Trim();
            }
        }

        /// <summary>
        /// Key under which SetConstantLocal stores each curve's constants in the collection.
        /// </summary>
        private string ConstPathEx => this.Planshet.PriborNumber.GetNumber(this.configFile);

        /// <summary>
        /// Full path of the constants file that SetConstantLocal reads and writes and that AutoTest
        /// snapshots and restores.
        /// </summary>
        private string ConstFileName =>
            string.Concat(RegPaths.ConstPath, this.configFile, ".xml");

        /// <summary>
        /// Returns eighteen names in a fixed order, ldr1 through ldr9 and then pch1 through pch9;
        /// both reset and autotest act on exactly this set.
        /// </summary>
        private string[] GetChannels()
        {
            List<string> list = new List<string>();
            for (int a = 1; a <= 9; a++)
            {
                list.Add("ldr" + a.ToString());
            }

            for (int c = 1; c <= 9; c++)
            {
                list.Add("pch" + c.ToString());
            }

            return list.ToArray();
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            // Only new raw data marks a measurement as complete, so calls without it do not
            // advance the autotest.
            if (raw.HasNewData)
            {
                Lornelio_5BK.m_measured = true;
            }

            Lornelio_5BK.m_data = data;
        }

        public override object GetSidePanelControl()
        {
            FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
            flowLayoutPanel.AutoSize = true;
            flowLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            flowLayoutPanel.Tag = "Произвести настройку плагина";
            flowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanel.WrapContents = false;
            Button button = new Button();
            button.Text = "Сброс констант";
            button.AutoSize = true;
            Button sender = button;
            sender.Click += new EventHandler(this.ResetConstants);
            Button button2 = new Button();
            button2.Text = "Автотест";
            button2.AutoSize = true;
            Button sender2 = button2;
            sender2.Click += new EventHandler(this.AutoTest);
            flowLayoutPanel.Controls.Add(sender);
            flowLayoutPanel.Controls.Add(sender2);
            return flowLayoutPanel;
        }

        private void ResetConstants(object sender, EventArgs e)
        {
            // Constants are reset only on a Yes answer; No leaves the file untouched.
            if (MessageBox.Show("Константы сброшены, требуется перезапуск", "Вопрос", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.ResertConstantsFromSource();
            }
        }

        private void ResertConstantsFromSource()
        {
            string[] array = this.GetChannels();
            for (int i = 0; i < array.Length; i++)
            {
                string constantName = array[i];
                // Each call reopens and saves the file, so the file is rewritten once per channel.
                this.SetConstantLocal(constantName, 0.0);
            }

            // Reloads so the planshet picks up the values just written, then passes it on through
            // SendNewPlanshet.
            this.Planshet.ReadConstants(false);
            this.SendNewPlanshet(this.Planshet);
        }

        private void AutoTest(object sender, EventArgs e)
        {
            bool progressShown = Progress.Show("автотест", false);
            StringBuilder log = new StringBuilder();
            string constFile = this.ConstFileName;
            // Snapshot of the file bytes, or null when no file exists, so the finally block can
            // restore the earlier state, including deleting a file the test created.
            byte[] savedConst = File.Exists(constFile) ? File.ReadAllBytes(constFile) : null;
            bool applied = false;
            try
            {
                // All channels are zeroed before measuring, so the ten samples are calculated with
                // zero constants. If the test is cancelled or declined, the finally block restores
                // the previous constants.
                this.ResertConstantsFromSource();
                string[] channels = this.GetChannels();
                Dictionary<string, List<double>> values = new Dictionary<string, List<double>>();
                int step = 0;
                int stepCount = 10;
                while (step < stepCount)
                {
                    // Both statics are cleared so that only a ChannelsCalculated call made during
                    // this wait counts as the next sample.
                    Lornelio_5BK.m_measured = false;
                    Lornelio_5BK.m_data = null;
                    while (!Lornelio_5BK.m_measured)
                    {
                        // DoEvents keeps the UI responsive and lets a cancel request through;
                        // cancelling returns, and the finally block restores the constants.
                        Application.DoEvents();
                        Thread.Sleep(100);
                        if (Progress.Canceling)
                        {
                            return;
                        }
                    }

                    // The step counts even when no data arrived, so fewer than ten samples may be
                    // averaged.
                    step++;
                    Progress.SetValue(step, stepCount);
                    if (Lornelio_5BK.m_data == null)
                    {
                        continue;
                    }

                    OneStepRecord oneStepRecord = new OneStepRecord(0L);
                    oneStepRecord.AddData(Lornelio_5BK.m_data);
                    // Curves are recomputed from the sample using the currently zeroed constants,
                    // giving the values averaged below.
                    oneStepRecord.CalculateChanels(base.PriborConfig, this.Planshet);
                    oneStepRecord.CalculateCurves(this.Planshet);
                    log.AppendLine(string.Format("Глубина: {0}", Lornelio_5BK.m_data.DepthCM));
                    foreach (string text in channels)
                    {
                        // Every channel gets a list even if it never appears in CurvesData; such
                        // empty lists are skipped when averaging.
                        if (!values.ContainsKey(text))
                        {
                            values.Add(text, new List<double>());
                        }

                        if (oneStepRecord.CurvesData.ContainsKey(text))
                        {
                            values[text].Add(oneStepRecord.CurvesData[text]);
                            log.AppendLine(string.Format("{0}: {1}", text, oneStepRecord.CurvesData[text]));
                        }
                    }
                }

                Dictionary<string, double> averages = new Dictionary<string, double>();
                foreach (string key in values.Keys)
                {
                    // For example, ldr1 values of 0.5 five times and 0.7 five times average to
                    // 0.6. A channel with no values gets no entry, so its constant stays at zero
                    // if the results are saved.
                    if (values[key].Count > 0)
                    {
                        averages.Add(key, values[key].Average());
                    }
                }

                string message = "Результаты автотеста:\r\n";
                foreach (string key in averages.Keys)
                {
                    message = message + key + " = " + averages[key].ToString("0.###") + "\r\n";
                }

                if (progressShown)
                {
                    Progress.Close();
                }

                // Answering No restores the previous constants in the finally block.
                if (MessageBox.Show(message + "Сохранить полученные константы?", "Вопрос", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                // Set before writing so that the finally block keeps the new constants instead of
                // restoring the snapshot.
                applied = true;

                foreach (string key in averages.Keys)
                {
                    this.SetConstantLocal(key, averages[key]);
                }

                this.Planshet.ReadConstants(false);
                this.SendNewPlanshet(this.Planshet);
            }
            finally
            {
                if (progressShown)
                {
                    Progress.Close();
                }

                // Runs on cancel, on a No answer and on any exception, reloading the planshet
                // after restoring or deleting the file.
                if (!applied)
                {
                    if (savedConst != null)
                        File.WriteAllBytes(constFile, savedConst);
                    else if (File.Exists(constFile))
                        File.Delete(constFile);

                    this.Planshet.ReadConstants(false);
                    this.SendNewPlanshet(this.Planshet);
                }
            }
        }

        /// <summary>
        /// Loads the existing collection or starts a new one bound to the same path. It then
        /// replaces this curve's constants with a single ПрР entry holding the value and saves the
        /// whole collection.
        /// </summary>
        private void SetConstantLocal(string constantName, double value)
        {
            ConstantsCollection constantsCollection;
            string fileName = this.ConstFileName;
            if (System.IO.File.Exists(fileName))
            {
                constantsCollection = ConstantsCollection.FromFile(fileName);
            }
            else
            {
                constantsCollection = new ConstantsCollection();
                constantsCollection.FileName = fileName;
            }

            CurveConstants curveConstants = new CurveConstants(constantName);
            curveConstants.Collection.Add(new Constant("ПрР", value));
            string text = this.ConstPathEx;
            constantsCollection.SetCurveConstants(text, curveConstants);
            constantsCollection.Save();
        }
    }
}
