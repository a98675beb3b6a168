/*
 * Simulates a live data source and runs scripts for the registration window. A timer handler
 * builds synthetic RegData records, lets configured per-counter rules override their values, and
 * sends each record to both the regular and the test data events. A second handler moves an
 * imitated depth each tick by the configured speed, following the up/down/stop mode. Script
 * execution shows a progress window, suppresses message windows, and runs the script's commands in
 * order until the script is flagged as canceling. Closing that window sets the flag.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using System.Security.Principal;
using System.Windows;
using static System.Net.Mime.MediaTypeNames;
using System.Windows.Forms.Integration;

namespace Registration3
{
    public partial class Main_Form : System.Windows.Forms.Form, IMainRegWindow
    {
        public void SetAzerMode()
        {
            // Switches localization mode on, then hides a fixed set of menu items and two other
            // controls.
            SetLocalizationMode(true);

            MenuItem08.Visible = false;
            MenuItem23.Visible = false;
            MenuItem18.Visible = false;
            MenuItem24.Visible = false;
            MenuItem32.Visible = false;
            MenuItem22.Visible = false;
            MenuItem01.Visible = false;
            MenuItem02.Visible = false;
            MenuItem14.Visible = false;
            MenuItem33.Visible = false;
            MenuItem05.Visible = false;
            MenuItem04.Visible = false;
            lgwEadb2Fi.Visible = false;
            MenuItem21.Visible = false;
            MenuItem30.Visible = false;
            MenuItem06.Visible = false;
            MenuItem12.Visible = false;
            MenuItem07.Visible = false;
            MenuItem09.Visible = false;
            MenuItem20.Visible = false;
            MenuItem11.Visible = false;
            MenuItem13.Visible = false;
            MenuItem15.Visible = false;
            MenuItem16.Visible = false;
            MenuItem25.Visible = false;
            MenuItem19.Visible = false;
            MenuItem17.Visible = false;
            MenuItem03.Visible = false;
            MenuItem27.Visible = false;
            MenuItem26.Visible = false;
            MenuItem28.Visible = false;
            NslBXtatCD.Visible = false;
            MenuItem31.Visible = false;
        }

        private RegData BuildRegData()
        {
            // The counter wraps: once it reaches 11 it is reset to 0 at the start of the next
            // call, so records carry counter values 0 to 10.
            if (simulatedCounter > 10)
                simulatedCounter = 0;

            ushort[] fake_img = new ushort[Reg3Config.Instance.ImDataCount];
            int im_min = GetMinValue(Reg3Config.Instance);
            int im_count = Reg3Config.Instance.ImMaxVal;

            for (int i = 0; i < fake_img.Length; i++)
            {
                // random.Next(n) returns 0 to n-1, so each base value lies from im_min up to
                // ImMaxVal - 1.
                fake_img[i] = (ushort)(im_min + random.Next(im_count - im_min));
            }

            string[] aargs = (string[])GetImRules(Reg3Config.Instance);
            for (int k = 0; k < aargs.Length; k++)
            {
                // Each rule has the form key=value and is lowercased before splitting. Rules
                // without exactly one '=' are skipped.
                string[] sArgsCounter = aargs[k].ToLower().Split(new char[] { '=' });

                if (sArgsCounter.Length != 2)
                    continue;

                if (!sArgsCounter[0].Trim().StartsWith((string)Resources2.Strings.FqYXV7RdmY(3728)))
                    continue;

                int counter_index;
                // Stripping 'k' and 'b' from both ends of the key leaves a 1-based counter number,
                // so a key ending in 3 writes element 2.
                if (!int.TryParse(sArgsCounter[0].Trim(new char[] { 'k', 'b' }), out counter_index))
                    continue;

                string sValue = sArgsCounter[1].Trim();
                ushort value = 0;
                // A plain numeric value fixes that counter to the number.
                if (ushort.TryParse(sValue, out value))
                {
                    fake_img[counter_index - 1] = value;
                    continue;
                }

                string[] ss = sValue.Split(new char[] { ' ' });
                if (ss.Length == 0)
                    continue;

                // A value starting with this marker copies the current simulated counter into the
                // element.
                if (ss[0].StartsWith((string)Resources2.Strings.FqYXV7RdmY(3736)))
                {
                    fake_img[counter_index - 1] = (ushort)simulatedCounter;
                    continue;
                }

                if (!ss[0].StartsWith((string)LookupString(3754)))
                    continue;

                // The third form needs exactly three words: the marker, a lower bound and an upper
                // bound.
                if (ss.Length != 3)
                    continue;

                int emit_count = 0;
                int emit_delay = 0;

                if (!int.TryParse(ss[1], out emit_count))
                    continue;

                if (!int.TryParse(ss[2], out emit_delay))
                    continue;

                // The counter gets a random value in [lower, upper), so bounds 10 and 20 give 10
                // to 19. If upper is not above lower, the random base value stays.
                if (emit_delay > emit_count)
                    fake_img[counter_index - 1] = (ushort)(emit_count + random.Next(emit_delay - emit_count));
            }

            // The first RegData array is 16 elements, each set to ushort.MaxValue.
            ushort[] ret_img = new ushort[16];
            for (int i = 0; i < ret_img.Length; i++)
            {
                ret_img[i] = ushort.MaxValue;
            }

            RegData sdd = new RegData(ret_img, fake_img, 0, 0, 0);
            SetMark(sdd, new MMark());
            sdd.HasNewData = true;
            SetTime(sdd, GetNow());
            SetCounter(sdd, simulatedCounter);

            // Calls 0, 3, 6 and so on are marked as having no new data. The counter advances only
            // on the other calls, so it moves twice in every three calls.
            int cycle = sequenceNumber++;
            if (cycle % 3 == 0)
                sdd.HasNewData = false;

            if (sdd.HasNewData)
                simulatedCounter++;

            return sdd;
        }

        private void ReceiveData(object sender, EventArgs e)
        {
            RegData data = BuildRegData();
#pragma warning disable CS0618 // Тип или член устарел
            // The same record instance goes to both the regular and the test handlers.
            OnDataReceived(this, new DataReceiveEventArgs(data, 0));
#pragma warning restore CS0618 // Тип или член устарел
            OnTestDataReceived(this, new DataReceiveEventArgs(data, 0));
        }

        private void UpdateDepthImitation(object sender, EventArgs e)
        {
            // With zero speed the method returns early, so neither depth nor imitationSpeed
            // changes.
            if (GetDepthSpeed(Reg3Config.Instance) == 0M)
            {
                return;
            }

            // This is the step per tick: 100 × speed divided by ticks per hour. With a 500 ms
            // interval there are 2 × 3600 = 7200 ticks per hour, so a speed of 36 gives a step of
            // 0.5. 1000 / Interval is integer division, so an interval above 1000 ms makes the
            // divisor zero.
            decimal value = 100M * GetDepthSpeed(Reg3Config.Instance) / (1000 / dataTimer.Interval * 3600);

            switch (depthImitationMode)
            {
                case DepthImitationMode.Up:
                    depthValue = depthValue - value;
                    imitationSpeed = -GetDepthSpeed(Reg3Config.Instance);
                    break;
                case DepthImitationMode.Down:
                    depthValue = depthValue + value;
                    imitationSpeed = GetDepthSpeed(Reg3Config.Instance);
                    break;
                // Stop leaves depthValue where it is and reports zero speed.
                case DepthImitationMode.Stop:
                    imitationSpeed = 0M;
                    break;
            }
        }

        private void OnScriptingFormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the window only sets the canceling flag. The command loop stops before its
            // next command.
            if (RuningScript == null)
                return;
            SetScriptCanceling(RuningScript, true);
        }

        private void OpenScriptingForm()
        {
            if (RuningScript == null)
            {
                return;
            }

            scriptingForm = new ScriptingForm();
            scriptingForm.FormClosed += new FormClosedEventHandler(OnScriptingFormClosed);
            // The window title gets a separator string and the script's file name appended to it.
            scriptingForm.Text = string.Concat(scriptingForm.Text, LookupString(3770), GetFileNameOnly(GetScriptFileName(RuningScript)));
            scriptingForm.Show();

            // Message windows stay suppressed while the commands run. They are re-enabled after
            // the loop, whether it finished or was canceled.
            Brideno.Registrator.IgnoreAllMessageWindows = true;
            RuningScript.AddLog((string)LookupString(3776), false);

            RegScriptCmd[] aRes = (RegScriptCmd[])GetScriptCommands(RuningScript);
            for (int i = 0; i < aRes.Length; i++)
            {
                // The flag is checked before each command, so a command that has already started
                // runs to completion.
                if (IsScriptCanceling(RuningScript))
                {
                    break;
                }
                ExecuteScriptCommand(aRes[i]);
            }

            Brideno.Registrator.IgnoreAllMessageWindows = false;
        }
    }
}
