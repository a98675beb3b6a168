/*
 * On each tick, while connected and a device object exists, the handler stops timer1 and reads
 * three tool data blocks (1, 32, then 2), keeping the parsed results in the control's current-data
 * properties. The third block becomes a record built with the active plugin's settings. If that
 * record holds a particular float array, the array is scaled and drawn as a curve, kept in a
 * history of at most ten entries, and drawn again with a second curve taken from that history.
 * Every record value is then written to the output, and any error is reported there instead.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using Brideno;
using static PrivaVio.EnergyAutonom;
using ZedGraph;
using PrivaVio;
using System.Text;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public partial class EnergyAutonom_GGKLP_PluginControl : UserControl, IEnergyAutonom_GGKLP_PluginControl
    {
        // Содержит бизнес-логику плагина
        // Считывает данные с прибора и выводит их на экран
        private async void ReadTimer_Tick(object sender, EventArgs ev)
        {
            // This returns without touching timer1, so the timer stays in whatever state it
            // already had.
            if (!Connected || Energy == null)
            {
                return;
            }

            try
            {
                // Stopping timer1 before the awaits keeps it from firing again while these reads
                // are pending. It is started again only at the end.
                timer1.Stop();

                AddOutputSeparator();
                // The reads are awaited one after another, so each request finishes before the
                // next is sent. A failure in any of them skips the rest and goes to the catch.
                byte[] techFrame = await Energy.ReadToolData(1);
                CurrentTechDataFrame = new TechDataFrame(techFrame);

                AddOutputSeparator();
                byte[] accelFrame = await Energy.ReadToolData(32);
                CurrentAccelData = new AccelData(accelFrame);

                AddOutputSeparator();
                byte[] regFrame = await Energy.ReadToolData(2);

                // If Active is another type, the cast throws and the catch reports it.
                EnergyAutonom_GGKLP_Plugin plugin = (EnergyAutonom_GGKLP_Plugin)EnergyAutonom_GGKLP_Plugin.Active;
                Brideno.RegData regData = Energy.GetRegData(regFrame);
                CurrentRegData = regData;
                Brideno.OneStepRecord record = Energy.GetToolRecord(plugin.Planshet, plugin.PriborConfig, regData);

                if (record.FloatArray.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50074)))
                {
                    float[] values = record.FloatArray[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50074)];
                    // This default applies when the record lacks the scale entry.
                    float scale = 1000f;
                    if (record.CurvesData.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166458)))
                    {
                        scale = (float)record.CurvesData[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166458)];
                    }
                    if (record.CurvesData.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166470)))
                    {
                        int count = (int)record.CurvesData[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166470)];
                        TxtWorkingMode.Text = count.ToString();
                    }

                    float[] points = DmIFMA36KU(values, scale);
                    // When update is set, this tick's curve is still drawn but is not kept in
                    // the history. The flag is then cleared, so the next tick's curve is kept.
                    if (!update)
                    {
                        frames.Add(points);
                    }
                    update = false;
                    // Removing index 0 drops the oldest curve: an eleventh Add makes the count 11,
                    // and this brings it back to 10.
                    if (frames.Count > 10)
                    {
                        frames.RemoveAt(0);
                    }

                    ZedGraphKLP.DrawCurve(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50074), points);
                    ZedGraphKLP.DrawCurve(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50086), AverageFrames());
                    ZedGraphKLP.UpdateCurves();
                }

                StringBuilder stringBuilder = new StringBuilder();
                // This runs even without the float array, so record values still reach the output.
                foreach (string key in record.CurvesData.Keys)
                {
                    stringBuilder.Append(string.Format(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166482), key, record.CurvesData[key]));
                }
                stringBuilder.AppendLine();
                AddOutput(string.Format(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166508), stringBuilder), false);
            }
            catch (Exception exception)
            {
                // After the message is logged, control falls through to the restart check, so a
                // failed read does not end polling.
                AddOutput(exception.Message, true);
            }

            // The timer stays stopped when registering is false or the connection dropped during
            // the reads, so polling ends until something else starts it.
            if (registering && Connected)
            {
                timer1.Start();
            }
        }
    }
}
