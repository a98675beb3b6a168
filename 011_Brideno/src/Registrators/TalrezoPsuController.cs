/*
 * Implements IPSUController over the static Talrezo connection. The constructor hooks the
 * controller to Talrezo's frames; each frame stores voltage and current and then raises
 * DataUpdated. The current limits and last values are fixed constants. Connection state,
 * reconnection and voltage setting are passed through to Talrezo, and voltage is set only while it
 * reports a connection.
 */
using System;
using System.Linq;

namespace Brideno.Registrators
{
    /// <summary>
    /// Adapts the static Talrezo connection to IPSUController; readings arrive through the
    /// Talrezo.DataReceived event, not by polling.
    /// </summary>
    public class TalrezoPsuController : IPSUController
    {
        public Action DataUpdated { get; set; }

        public TalrezoPsuController()
        {
            // The event is static, so every constructed instance receives each frame; this handler
            // is the only writer of CurrentU and CurrentI.
            Talrezo.DataReceived += Talrezo_DataReceived;
        }

        private void Talrezo_DataReceived(object sender, TalrezoDataEventArgs e)
        {
            CurrentU = e.Frame.U;
            CurrentI = e.Frame.I;

            // DataUpdated is optional; without this check a controller nobody listens to would
            // throw on every frame.
            if (DataUpdated != null)
                DataUpdated();
        }

        public decimal MaxI { get { return 2000; } }

        public decimal MaxU { get { return 300; } }

        public bool Connected => Talrezo.TalrezoConnected;

        public bool TryConnectOnTimer => true;

        public decimal? LastI
        {
            get
            {
                return 220;
            }
        }

        public decimal? LastU
        {
            get
            {
                return 1000;
            }
        }

        public decimal CurrentU { get; private set; }
        public decimal CurrentI { get; private set; }

        public decimal[] GetSupportedVoltages()
        {
            var tt = new System.Collections.Generic.List<decimal>();
            // Fallback list is 12, 24, … 300, which is 25 values; it is returned when not
            // connected or when the device reports no voltages.
            for (int t = 12; t <= 300; t += 12)
                tt.Add(t);
            if (Connected)
            {
                var voltages = Talrezo.CurrentTalrezo.Settings.GetVoltages();
                if (voltages != null)
                    tt = voltages.Select(v => (decimal)v).ToList();
            }
            return tt.ToArray();
        }

        public void SetUI(int u, int i)
        {
            do
            {
                // When not connected, nothing is sent; the loop body runs once either way.
                if (Connected)
                {
                    Talrezo.CurrentTalrezo.SetVoltage(u, i);
                    break;
                }
            } while (false);
        }

        public void TryConnect()
        {
            Talrezo.TryConnect();
        }
    }
}
