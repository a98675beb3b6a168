using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;

namespace Registration3
{
    /// <summary>
    /// Окно "Каналы": значения каналов прибора (в порядке конфигурации) по последней записи.
    /// Main_Form подписывает его на ChannelsCalculated, NewDataAtDepth и DataCalcByTimer.
    /// </summary>
    public class ChanelsViewDlg : Form
    {
        private readonly ListView channels_listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, GridLines = true };
        private readonly Dictionary<string, ListViewItem> rows = new Dictionary<string, ListViewItem>(StringComparer.OrdinalIgnoreCase);

        public ChanelsViewDlg(Planshet planshet, PriborConfig cfg)
        {
            Text = "Каналы" + (planshet != null ? " - " + planshet.Name : "");
            Width = 360;
            Height = 500;
            channels_listView.Columns.Add("Канал", 180);
            channels_listView.Columns.Add("Значение", 140);
            Controls.Add(channels_listView);
            if (cfg != null && cfg.Chanels != null)
                foreach (ChanelInfo ch in cfg.Chanels)
                    GetRow(ch.ChanelName);
        }

        public void OnRawData(object sender, NewDataAtDepthEventArgs e)
        {
            Show(e.Record);
        }

        public void OnNewDataAtDepth(object sender, NewDataAtDepthEventArgs e)
        {
            Show(e.Record);
        }

        private void Show(OneStepRecord record)
        {
            if (record == null || IsDisposed || !IsHandleCreated)
                return;
            Dictionary<string, double> values = new Dictionary<string, double>(record.Chanels);
            BeginInvoke((Action)(() =>
            {
                foreach (var v in values)
                    GetRow(v.Key).SubItems[1].Text = v.Value.ToString("0.###");
            }));
        }

        private ListViewItem GetRow(string name)
        {
            if (!rows.TryGetValue(name, out ListViewItem row))
            {
                row = new ListViewItem(new[] { name, "" });
                rows[name] = row;
                channels_listView.Items.Add(row);
            }
            return row;
        }
    }
}
