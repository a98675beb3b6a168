/*
 * Drives an external indicator over the shared CommonA485Exchange link, feeding it speed, depth
 * and a tense value taken from incoming registrator data and calculated curves. Activate loads the
 * XML config and reads the curve name and depth divider from its arguments. RegistratorConnected
 * starts PollLoop, which roughly every 100 ms either connects the link or runs one command and
 * reply exchange, then reports the answer status to the side panel. Config, State and the
 * connection flag are static, so all instances share them, and RegistratorDisconnected stops the
 * loop.
 */
using Brideno.Registration;
using Brideno.Registrators;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Brideno.Plugins
{
    public class IndicatorInterface : Brideno.BasePlugin
    {
        static BurPultConfig config = new BurPultConfig();
        public static BurPultConfig Config { get => config; set => config = value; }
        private static string tenseCurveName = @"com11";
        /// <summary>
        /// Raw depth is divided by this before it goes to State; 1 leaves depth unchanged, and
        /// Activate replaces it only with a parsed nonzero value, so RegDataReceived never divides
        /// by zero.
        /// </summary>
        private static int depthDivider = 1;
        private static IndicatorInerfaceControl sidePanelControl;

        static IndicatorInerfaceState state = new IndicatorInerfaceState();
        static bool answerOk = false;
        /// <summary>
        /// Counts consecutive failed exchanges and is reset to zero by any reply whose CRC matches.
        /// </summary>
        private int errorCount = 0;
        private static string GetConfigPath() { return Path.Combine(RegPaths.UserDeviceSettingsPath, @"RayPaksCfg.xml"); }
        public override void Activate(string argument, Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            Config = Utils.TryLoadFromXml<BurPultConfig>(GetConfigPath(), true);
            if (ArgParams.ContainsKey(@"com span"))
            {
                tenseCurveName = ArgParams["com span"];
            }
            if (ArgParams.ContainsKey(@"obj_weight_curve"))
            {
                if (int.TryParse(ArgParams[@"obj_weight_curve"], out int divider) && divider != 0)
                    depthDivider = divider;
            }
        }
        public static void SaveConfig() { Config.SaveAsXml(GetConfigPath()); }

        public override void RegistratorConnected()
        {
            connected = true;
            PollLoop();
        }
        static bool connected = false;
        public override object GetSidePanelControl()
        {
            if (sidePanelControl == null)
            {
                sidePanelControl = new IndicatorInerfaceControl();
            }
            return sidePanelControl;
        }
        private async Task PollLoop()
        {
            while (connected)
            {
                // Ten 10 ms waits instead of one 100 ms wait let a disconnect end the loop within
                // about 10 ms.
                for (int i = 0; i < 10; i++)
                {
                    await System.Threading.Tasks.Task.Delay(10);
                    if (!connected) return;
                }

                answerOk = false;
                if (!CommonA485Exchange.Connected) await System.Threading.Tasks.Task.Run(() => CommonA485Exchange.Connect());
                else await System.Threading.Tasks.Task.Run(() => ExchangeWithIndicator());

                // One failed exchange is tolerated: the status stays true at errorCount 1 and
                // turns false at 2. A pass that only connects leaves errorCount as it was.
                answerOk = errorCount < 2;

                if (sidePanelControl != null) sidePanelControl.SetAnsAstatus(answerOk);
            }
        }

        private void ExchangeWithIndicator()
        {
            // Holding the mutex across write, pause and read keeps other code that locks it off
            // the link between command and reply.
            lock (CommonA485Exchange.Mutex)
            {
                try
                {
                    CommonA485Exchange.Write(State.GetCmd(Config));
                    Thread.Sleep(50);

                    var res = CommonA485Exchange.ReadBytes(3);
                    // The reply is two data bytes plus a CRC8 over those two; a mismatch or any
                    // exception during the exchange counts as an error.
                    if (CRC.Calc_CRC8(res, 2) != res[2])
                        errorCount++;
                    else errorCount = 0;
                }
                catch
                {
                    errorCount++;
                }
            }
        }

        public override void RegDataReceived(RegData raw)
        {
            // Direction is dropped, so a speed of -35 is sent as 35.
            State.Speed = (ushort)Math.Abs(raw.Speed);
            State.DepthCM = (raw.DepthCM / depthDivider);
        }
        public override void CurvesCalculated(OneStepRecord data) { UpdateTense(data); }
        public override void CurvesCalcByTime(OneStepRecord data){UpdateTense(data);}
        private void UpdateTense(OneStepRecord a)
        {
            // Takes the first curve whose name contains the configured name, ignoring case; with
            // no match or a NaN value State keeps its previous tense.
            string x = a.CurvesData.Keys.FirstOrDefault(c => c.ToLower().Contains(tenseCurveName.ToLower()));
            if (x == null) return;
            double tense = a.CurvesData[x];
            if (double.IsNaN(tense)) return;
            // The cast truncates toward zero, so 12.7 becomes 12.
            State.Tense = ((short)tense);
        }
        public static IndicatorInerfaceState State { get => state; set => state = value; }
        public override void RegistratorDisconnected()
        {
            // PollLoop sees this flag during its next wait and returns.
            connected = false;
        }
    }
}
