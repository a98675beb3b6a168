/*
 * Connects an aktor/gekat controller to a V6Registrator. ConnectAsync subscribes to the
 * registrator's message and close events. Incoming "akgstt" status messages are parsed into an
 * AktorGekatDataFrame that is kept in LastFrame, and SetUI sends "akgctl" commands back. CurMode
 * picks the parameter prefix used both for reading status and for writing commands. The
 * registrator must be the connected current one when ConnectAsync runs; otherwise no events are
 * wired and SetUI sends nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Registrators
{
    public class V6AktorGekatControler : AktorGekatControlerBase
    {
        /// <summary>
        /// Set only by ConnectAsync; stays null if the current registrator is not a connected
        /// V6Registrator.
        /// </summary>
        V6Registrator v6reg;
        public override async System.Threading.Tasks.Task ConnectAsync()
        {
            _Connected = true;
            if (Registrator.CurrentConnected && Registrator.Current is V6Registrator)
            {
                v6reg = Registrator.Current as V6Registrator;
                v6reg.V6MessageReceived += V6reg_V6MessageReceived;
                v6reg.Closed += V6reg_Closed;
            }

        }

        /// <summary>
        /// Closing the registrator closes this controller too.
        /// </summary>
        private void V6reg_Closed(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Prefix for status keys and the command channel: "u" in Aktor mode, "m" in Gekat mode,
        /// null in any other mode.
        /// </summary>
        private string P
        {
            get
            {
                if (CurMode == AktorGekatMode.Aktor)
                    return "u";
                if (CurMode == AktorGekatMode.Gekat)
                    return "m";
                return null;
            }
        }

        private void V6reg_V6MessageReceived(object sender, V6MessageEventArgs e)
        {
            V6TcpMessage msg = e.Message;
            if (msg.CmdName == "akgstt")
            {
                var ev = new AktorGekatDataFrame();
                ev.DataReceived = false;
                int U = 0, I = 0, a = 0, DI = 0, freq = 0;
                List<int> freqs;

                // In Aktor mode this reads uset, umax, ua and udigIn; with P null the keys are
                // just set, max, a and digIn. The && chain stops at the first missing key, so a
                // partial set stores nothing here.
                if (msg.TryGetIntParam(P + "set", ref U)
                    && msg.TryGetIntParam(P + "max", ref I)
                    && msg.TryGetIntParam(P + "a", ref a)
                    && msg.TryGetIntParam(P + "digIn", ref DI))
                {
                    ev.DataReceived = true;
                    ev.CurrrentU = U;
                    ev.CurrrentI = I;
                    ev.Stabilizing = (a > 0);
                    ev.ManualControling = (DI == 0);
                    ev.Mode = CurMode;
                    // Only b38 values matching a defined AktorFreq member are accepted; any other
                    // value leaves ev.AktorFreq unchanged.
                    freqs = ((AktorFreq[])Enum.GetValues(typeof(AktorFreq))).Cast<int>().ToList();
                    if (CurMode == AktorGekatMode.Aktor)
                    {
                        if (msg.TryGetIntParam(P + "b38", ref freq))
                        {
                            if (freqs.Contains(freq))
                            {
                                ev.AktorFreq = (AktorFreq)freq;
                            }
                        }
                    }
                }

                // This block runs independently of the one above and can overwrite the U/I it
                // stored. Gekat (manual) mode takes the values only when b38 is 0. Aktor (auto) mode takes them
                // only when b38 equals the current AktorFreq.
                if (msg.TryGetIntParam("uset", ref U)
                    && msg.TryGetIntParam("iset", ref I)
                    && msg.TryGetIntParam("b38", ref freq))
                {
                    ev.DataReceived = true;
                    ev.Mode = CurMode;
                    if (CurMode == AktorGekatMode.Gekat && freq == 0)
                    {
                        ev.CurrrentU = U;
                        ev.CurrrentI = I;
                    }
                    if (CurMode == AktorGekatMode.Aktor && freq == AktorFreq)
                    {
                        ev.CurrrentU = U;
                        ev.CurrrentI = I;
                        ev.AktorFreq = (AktorFreq)freq;
                    }
                }

                // Stored for every akgstt message, with DataReceived false when neither block
                // matched.
                LastFrame = ev;
            }
        }

        public override void SetManualMode(bool manual)
        {
            
        }

        public override void SetUI(int u, int i)
        {
            if (v6reg != null && v6reg.Connected)
            {
                // Nothing is sent in a mode other than Aktor (auto, by frequency) or Gekat (manual).
                if (P != null)
                {
                    int freq = 0;
                    if (CurMode == AktorGekatMode.Aktor)
                        freq = AktorFreq;
                    // With u=500, i=20 this builds "akgctl 1 m20 500 0" in Gekat mode and
                    // "akgctl 1 u20 500 200" in Aktor mode at 200 Hz.
                    string msg = string.Format("akgctl 1 {3}{1} {0} {2}", u, i, freq, P);
                    v6reg.SendCommandToV6(msg);
                }
            }
        }

        public override bool TryTurnOff(bool wait)
        {
            SetUI(0, 0);
            return true;
        }
    }
}
