/*
 * Runs a background poll that talks to a device over the shared CommonA485Exchange link once the
 * registrator connects, and shows whether the link is alive on a side panel. Each round, about
 * every 200 ms, sends a command built from State and Config and checks a 3-byte reply by CRC8.
 * Depth from raw samples and a matched curve value from calculated steps go into the static State,
 * which the next command is built from. Activate must run first because it loads Config and the
 * optional curve name. Config, State, the panel and the connection flag are static, so every
 * instance shares them.
 */
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;
using System;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;
using System.Linq;
using System.IO;

namespace Brideno.Plugins
{
    public class BurPult : BasePlugin
    {
        /// <summary>
        /// Passed to State.GetCmd on every exchange, so it must be loaded by Activate before
        /// polling starts.
        /// </summary>
        public static BurPultConfig Config { get; set; }

        /// <summary>
        /// Counts consecutive bad exchanges and is reset by any good CRC; for example one failure
        /// gives 1, still reported alive, and a second gives 2, reported dead.
        /// </summary>
        int errorCount;
        /// <summary>
        /// Compared case-insensitively as a substring of curve keys; while null, Process does
        /// nothing.
        /// </summary>
        private static string tenseCurveName;

        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);

            Config = Brideno.Utils.TryLoadFromXml<BurPultConfig>(ConfigPath(), true);

            // This argument is optional; when it is absent, the static field keeps any earlier
            // value.
            if (base.ArgParams.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(35102)))
            {
                tenseCurveName = base.ArgParams[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(35102)];
            }
        }
        #region CONFIG

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static string ConfigPath()
        {
            return Path.Combine(RegPaths.UserDeviceSettingsPath, HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(35064));
        }

        public static void SaveConfig()
        {
            // Overwrites the same file that Activate reads.
            Config.SaveAsXml(ConfigPath());
        }

        #endregion

        #region INPUT NOTIFICATIONS

        static BurPultControl panel;
        static bool connected;
        static bool ans;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegistratorConnected()
        {
            connected = true;
            // Not awaited, so the loop keeps running until RegistratorDisconnected clears
            // connected.
            TestBurPult();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override object GetSidePanelControl()
        {
            panel = new BurPultControl();
            return panel;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
            // Depth is the only field taken from raw samples.
            State.DepthCM = raw.DepthCM;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void CurvesCalculated(OneStepRecord data)
        {
            // Depth-driven steps and time-driven steps share one handler.
            Process(data);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void CurvesCalcByTime(OneStepRecord data)
        {
            Process(data);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void Process(OneStepRecord a)
        {
            if (BurPult.tenseCurveName == null)
                return;
            // Takes the first matching key in dictionary order; for example the name "abc" matches
            // the key "XAbCy".
            string tenseKey = a.CurvesData.Keys.FirstOrDefault(c => c.ToLower().Contains(BurPult.tenseCurveName.ToLower()));

            if (tenseKey != null)
            {
                double tenseValue = a.CurvesData[tenseKey];
                // A NaN keeps the previous value; other values are cut toward zero by the cast, so
                // 12.7 becomes 12.
                if (!double.IsNaN(tenseValue))
                    State.Tense = (short)tenseValue;
                return;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void RegistratorDisconnected()
        {
            connected = false;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExchangeWithPult()
        {
            // Holding the shared mutex across the write, wait and read stops other users from
            // interleaving traffic on the link.
            lock (CommonA485Exchange.Mutex)
            {
                try
                {
                    CommonA485Exchange.Write(State.GetCmd(Config));
                    // Gives the device time to answer before three bytes are read.
                    Thread.Sleep(50);
                    var ans = CommonA485Exchange.ReadBytes(3);
                    // The third byte must equal the CRC8 of the first two.
                    if (CRC.Calc_CRC8(ans, 2) == ans[2])
                    {
                        errorCount = 0;
                    }
                    else
                    {
                        errorCount++;
                    }
                }
                catch
                {
                    // Any exception, such as a failed read, counts as a failure.
                    errorCount++;
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private async Task TestBurPult()
        {
            while (connected)
            {
                // Waiting in 10 ms slices, 20 of them or about 200 ms, lets a disconnect end the
                // loop quickly.
                for (int i = 0; i < 20; i++)
                {
                    await Task.Delay(10);
                    if (!connected)
                        return;
                }

                ans = false;

                // A round that only connects does no exchange, so errorCount and the reported
                // status carry over from earlier rounds.
                if (!CommonA485Exchange.Connected)
                {
                    await Task.Run(() => CommonA485Exchange.Connect());
                }
                else
                {
                    await Task.Run(() => ExchangeWithPult());
                }

                ans = errorCount < 2;

                if (panel != null)
                {
                    // panel stays null until the host asks for the side panel.
                    panel.SetAnsAstatus(ans);
                }
            }
        }

        #endregion


        /// <summary>
        /// Shared by all instances; RegDataReceived and Process write to it, and ExchangeWithPult
        /// reads it.
        /// </summary>
        public static BurPultState State { get; set; }

        #region CONSTRUCTOR        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public BurPult()
        {
            
        }
        #endregion

    }
}
