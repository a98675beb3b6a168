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
            if (!Connected || vfDF3L0eE3 == null)
            {
                return;
            }

            try
            {
                // The timer is stopped while the awaited reads run, so a later tick cannot start a
                // second read sequence on the same tool. It is restarted only after the catch
                // block, whether or not the reads failed.
                X89FWpN9nI.Stop();

                AddOutputSeparator();
                byte[] techFrame = await vfDF3L0eE3.ReadToolData(1);
                CurrentTechDataFrame = new TechDataFrame(techFrame);

                AddOutputSeparator();
                byte[] accelFrame = await vfDF3L0eE3.ReadToolData(32);
                CurrentAccelData = new AccelData(accelFrame);

                AddOutputSeparator();
                byte[] regFrame = await vfDF3L0eE3.ReadToolData(2);

                EnergyAutonom_GGKLP_Plugin plugin = (EnergyAutonom_GGKLP_Plugin)EnergyAutonom_GGKLP_Plugin.Active;
                Brideno.RegData regData = vfDF3L0eE3.GetRegData(regFrame);
                CurrentRegData = regData;
                Brideno.OneStepRecord record = vfDF3L0eE3.GetToolRecord(plugin.Planshet, plugin.PriborConfig, regData);

                if (record.FloatArray.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50074)))
                {
                    float[] values = record.FloatArray[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50074)];
                    // If the record has no scale value, 1000 is used.
                    float scale = 1000f;
                    if (record.CurvesData.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166458)))
                    {
                        scale = (float)record.CurvesData[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166458)];
                    }
                    if (record.CurvesData.ContainsKey(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166470)))
                    {
                        int count = (int)record.CurvesData[HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166470)];
                        Uh8Fo5xSaX.Text = count.ToString();
                    }

                    float[] points = DmIFMA36KU(values, scale);
                    // When uvvFuHIhdW is set, this tick's curve is still drawn but is not kept in
                    // the history. The flag is then cleared, so the next tick's curve is kept.
                    if (!uvvFuHIhdW)
                    {
                        XoMFpbUTxF.Add(points);
                    }
                    uvvFuHIhdW = false;
                    // At most one curve is added per tick, so removing the oldest once keeps the
                    // history at ten curves.
                    if (XoMFpbUTxF.Count > 10)
                    {
                        XoMFpbUTxF.RemoveAt(0);
                    }

                    TlWFNef3gm.DrawCurve(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50074), points);
                    TlWFNef3gm.DrawCurve(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(50086), OGZFH4y35n());
                    TlWFNef3gm.UpdateCurves();
                }

                // The protocol log is written even when the measured curve is absent from the
                // record.
                StringBuilder stringBuilder = new StringBuilder();
                foreach (string key in record.CurvesData.Keys)
                {
                    stringBuilder.Append(string.Format(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166482), key, record.CurvesData[key]));
                }
                stringBuilder.AppendLine();
                AddOutput(string.Format(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(166508), stringBuilder), false);
            }
            catch (Exception exception)
            {
                // A failure in any read or in record building ends this tick and logs only the
                // exception message.
                AddOutput(exception.Message, true);
            }

            // The timer stays stopped when lVpFQkoUAC is false or the connection dropped during
            // the reads, so polling ends until something else starts it.
            if (lVpFQkoUAC && Connected)
            {
                X89FWpN9nI.Start();
            }
        }
    }
}
