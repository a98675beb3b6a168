using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Panel of the GGK-LP-76 calibration stand: lists every channel of the last completed frame
    /// with its value.
    /// </summary>
    public class GGK_LP_76_CalibrationControl : UserControl
    {
        private readonly ListView channelsView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };

        public GGK_LP_76_CalibrationControl()
        {
            channelsView.Columns.Add("Канал", 120);
            channelsView.Columns.Add("Значение", 120);
            Controls.Add(channelsView);
            Height = 300;
        }

        public void AddData(RegistredData data)
        {
            if (!IsHandleCreated)
                return;
            List<KeyValuePair<string, double>> channels = new List<KeyValuePair<string, double>>(data.Chanels);
            BeginInvoke((MethodInvoker)delegate
            {
                channelsView.BeginUpdate();
                channelsView.Items.Clear();
                foreach (KeyValuePair<string, double> channel in channels)
                    channelsView.Items.Add(new ListViewItem(new[] { channel.Key, channel.Value.ToString("0.###") }));
                channelsView.EndUpdate();
            });
        }
    }
}
