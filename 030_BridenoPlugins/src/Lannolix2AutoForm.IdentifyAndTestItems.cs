/*
 * Handlers and helpers for a semi-automatic test form. Button clicks send text or voltage commands
 * to the current registrator, and test items of four kinds are started one at a time or in a fixed
 * sequence. Identification first waits on testWorker, then checks lastFrame against a predicate
 * supplied by the caller, up to a given number of attempts, and throws with the given message if
 * no attempt matches. RunAllTestItems runs accept, reject, unstable and empty items in turn,
 * blocks on the worker between them, and stops early once testFailed is set. Per-type results are
 * read back from a flags character in the frame info.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Linq;
using Brideno;
using Brideno.Registrators.Forms;
using System.ComponentModel;

namespace Brideno.Plugins
{
    // плагин  полуавтоматической отбраковки
    public partial class Lannolix2AutoForm : Form
    {
        /// <summary>
        /// Reports s as a progress message at 0 percent on bw and always returns true.
        /// </summary>
        bool Attempt(string s, BackgroundWorker bw)
        {
            bw.ReportProgress(0, s);
            return true;
        }

        TestState GetTestState(RegData data, TestItemType type)
        {
            // Each test type has its own char in the info array, offset by 5: a type with Index 2
            // reads element 7. Bit 0 means tested and bit 1 means failed.
            int flags = ((char[])Info.Get(data))[5 + type.Index];
            if ((flags & 1) == 0)
                return TestState.NotTested;
            // Flags 1 gives Passed, 3 gives Failed, and 0 or 2 give NotTested.
            if ((flags >> 1 & 1) == 0)
                return TestState.Passed;
            return TestState.Failed;
        }

        /// <summary>
        /// Passes noException as false, so a failed identification surfaces as an exception.
        /// </summary>
        void Identify(Func<RegData, bool> layerStart, int attemptCount, string error, Func<RegData, bool> command)
        {
            TryToIdentify(layerStart, attemptCount, error, command, false);
        }

        void TryToIdentify(Func<RegData, bool> layerStart, int attemptCount, string error, Func<RegData, bool> TextCommand, bool noException)
        {
            // An initial Wait runs before any attempt, and noException is passed through to every
            // Wait.
            Wait(testWorker,
                                  500,
                                  20,
                                  1,
                                  noException);

            // With attemptCount 0 or less the loop is skipped and the exception is thrown at once.
            for (int i = 0; i < attemptCount; i++)
            {
                Wait(testWorker,
                                      500,
                                      20,
                                      2,
                                      noException);

                // On each attempt the optional TextCommand runs first on the same lastFrame that
                // layerStart then checks, and its result is ignored.
                if (TextCommand != null)
                    TextCommand(lastFrame);

                if (layerStart(lastFrame))
                    return;
            }

            // Reached whenever no attempt matched, even when noException is true.
            throw new Exception(error);
        }

        bool TryToIdentifyExceprionless(Func<RegData, bool> layerStart, int attemptCount)
        {
            try
            {
                // Any exception, whether from Wait or from the final throw, turns into false.
                TryToIdentify(layerStart, attemptCount, "", null, true);
                return true;
            }
            catch { }

            return false;
        }

        void SendCommand2(string commandText)
        {
            // Commands are dropped without notice when no registrator is connected.
            if (Registrator.CurrentConnected)
            {
                ((Registrator)Registrator.Current).PerformComand(new RegCommand(commandText), null);
            }
        }

        void BtnStart_Click(object sender, EventArgs e)
        {
            SendCommand2("items_popup_detector.idle;");
        }

        void BtnStop_Click(object sender, EventArgs e)
        {
            SendCommand2("items_popup_detector.stop;");
        }

        void PbPingVoltage_Click(object sender, EventArgs e)
        {
            // Sends the voltage and current values currently set in voltageControl as a SetVoltage
            // command.
            if (Registrator.CurrentConnected)
            {
                ((Registrator)Registrator.Current).PerformComand(new RegCommand(Brideno.RegCommandType.SetVoltage, new decimal[]
                {
                        voltageControl.U, voltageControl.I
                }), null);
            }
        }

        /// <summary>
        /// The plain handlers pass stable as true and the L variants pass false, and none of them
        /// waits for the worker.
        /// </summary>
        void AddAceptTestItem(object sender, EventArgs e)
        {
            StartTestItem(true, new AcceptTestType());
        }

        void AddAceptLTestItem(object sender, EventArgs e)
        {
            StartTestItem(false, new AcceptTestType());
        }

        void AddRejectTestItem(object sender, EventArgs e)
        {
            StartTestItem(true, new RejectTestType());
        }

        void AddRejectLTestItem(object sender, EventArgs e)
        {
            StartTestItem(false, new RejectTestType());
        }

        void AddUnstableTestItem(object sender, EventArgs e)
        {
            StartTestItem(true, new UnstableTestType());
        }

        void AddUnstableLTestItem(object sender, EventArgs e)
        {
            StartTestItem(false, new UnstableTestType());
        }

        void AddEmptyTestItem(object sender, EventArgs e)
        {
            StartTestItem(true, new EmptyTestType());
        }

        void AddEmptyLTestItem(object sender, EventArgs e)
        {
            StartTestItem(false, new EmptyTestType());
        }

        void AddAllTestItems(object sender, EventArgs e)
        {
            RunAllTestItems(true);
        }

        void AddAllLTestItems(object sender, EventArgs e)
        {
            RunAllTestItems(false);
        }

        void SendShape_Click(object sender, EventArgs e)
        {
            // Nothing is sent if the selected preset name has no entry in presetCommands.
            if (!presetCommands.ContainsKey(presetComboBox.SelectedItem.ToString()))
                return;

            ((Registrator)Registrator.Current).PerformComand(new RegCommand(presetCommands[presetComboBox.SelectedItem.ToString()]), null);
            // The preset command goes first, then after half a second the detector start command
            // is sent.
            Thread.Sleep(500);
            ((Registrator)Registrator.Current).PerformComand(new RegCommand("items_popup_detector.start;"), null);
        }

        void AddTestItem(bool stable, TestItemType legalityLevel)
        {
            StartTestItem(stable, legalityLevel);

            // Pumps the message queue every 50 ms so the UI stays responsive, which makes
            // AddTestItem return only after the worker finishes.
            if (testWorker != null)
            {
                while (testWorker.IsBusy)
                {
                    Thread.Sleep(50);
                    Application.DoEvents();
                }
            }
        }

        void SaveConfig(object sender, EventArgs e)
        {
            ConfigForm configForm = new ConfigForm(formConfig.CloneXml(),
                false,
                PropertySort.NoSort);
            if (configForm.ShowDialog() == DialogResult.OK)
            {
                // The dialog edits a clone, so formConfig is replaced and saved only when the user
                // confirms with OK.
                formConfig = configForm.SelectedObject as Lannolix2AutoForm.Lannolix2AutoConfig;
                formConfig.Save(ConfigFile);
            }
        }

        void RunAllTestItems(bool stable)
        {
            string s = stable ? "Stable objects" : "Unstable objects";
            SetStatusText(s + ": processing...");

            DateTime ownDateTime = DateTime.Now;
            // Cleared before the run so that an earlier failure cannot stop this sequence, and
            // checked after each item.
            testFailed = false;

            AddTestItem(stable, new AcceptTestType());
            if (testFailed)
                return;

            AddTestItem(stable, new RejectTestType());
            if (testFailed)
                return;

            AddTestItem(stable, new UnstableTestType());
            if (testFailed)
                return;

            // This last item has no failure check because nothing follows it, and the elapsed time
            // is reported either way.
            AddTestItem(stable, new EmptyTestType());

            TimeSpan ts = DateTime.Now - ownDateTime;
            SetStatusText(string.Concat(s, ": done in ", FormatDuration(ts)));
        }

        string FormatDuration(TimeSpan ts)
        {
            // Minutes excludes whole hours, and seconds are padded to two digits: 65.5 seconds
            // gives "1m 05s".
            return string.Concat(ts.Minutes.ToString(), "m ", ts.Seconds.ToString("00"), "s");
        }


        protected override void Dispose(bool disposing)
        {
            // Releases designer-created components only on an explicit dispose, then lets the base
            // Form clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
