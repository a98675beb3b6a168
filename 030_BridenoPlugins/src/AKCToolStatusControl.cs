using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    /// <summary>
    /// Панель статусов индикаторов прибора АКЦ Инструмент: one indicator per channel to show,
    /// green while the channel's value is not zero.
    /// </summary>
    public class AKCToolStatusControl : UserControl
    {
        /// <summary>
        /// Channel numbers (from 1, in the order of the calculated channels); empty shows them all.
        /// </summary>
        private readonly List<int> channels = new List<int>();
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true };

        /// <param name="channelsToShow">Номера каналов через запятую, можно диапазоном (3-5).</param>
        public AKCToolStatusControl(string channelsToShow)
        {
            Controls.Add(panel);
            Size = new Size(200, 300);
            foreach (string part in channelsToShow.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] range = part.Split('-');
                int from, to;
                if (!int.TryParse(range[0].Trim(), out from))
                    continue;
                if (range.Length < 2 || !int.TryParse(range[1].Trim(), out to))
                    to = from;
                for (int i = from; i <= to; i++)
                    channels.Add(i);
            }
        }

        public void SetStates(RegistredData data)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<RegistredData>(SetStates), data);
                return;
            }
            List<KeyValuePair<string, double>> all = data.Chanels.ToList();
            List<KeyValuePair<string, double>> shown = channels.Count == 0 ? all
                : channels.Where(n => n >= 1 && n <= all.Count).Select(n => all[n - 1]).ToList();
            while (panel.Controls.Count < shown.Count)
                panel.Controls.Add(new Label { AutoSize = true, ForeColor = Color.White, Padding = new Padding(2) });
            for (int i = 0; i < panel.Controls.Count; i++)
            {
                Control label = panel.Controls[i];
                label.Visible = i < shown.Count;
                if (!label.Visible)
                    continue;
                label.Text = shown[i].Key + ": " + shown[i].Value;
                label.BackColor = shown[i].Value != 0 ? Color.Green : Color.Red;
            }
        }
    }
}
