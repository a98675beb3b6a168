using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration;
using ZedGraph;

namespace Brideno.Controls.Registration
{
    /// <summary>
    /// Спектры одной группы окна спектров (SpectrsForm): по кривой на видимый спектр, ось X - номер
    /// отсчёта; данные - из записи сессии на глубине или из пришедшего кадра.
    /// </summary>
    public class SpectrControl : UserControl
    {
        private readonly ZedGraphControl Graph;
        private readonly Dictionary<string, LineItem> Curves = new Dictionary<string, LineItem>();

        public SpectrControl(Spectr[] specs, int selectionCount, string group)
        {
            Spectrs = specs;
            Group = group;
            Graph = new ZedGraphControl() { Dock = DockStyle.Fill };
            var pane = Graph.GraphPane;
            pane.Title.Text = group;
            pane.XAxis.Title.Text = "";
            pane.YAxis.Title.Text = "";
            int maxLen = 1;
            foreach (var sp in Spectrs.Where(s => s.Visible))
            {
                maxLen = Math.Max(maxLen, sp.SpectrLength);
                Curves[sp.Name] = pane.AddCurve(sp.Name, new PointPairList(), sp.LineColor, SymbolType.None);
            }
            pane.XAxis.Scale.Min = 0;
            pane.XAxis.Scale.Max = maxLen;
            pane.Legend.IsVisible = Curves.Count > 1;
            Controls.Add(Graph);
        }

        public Spectr[] Spectrs { get; }

        public string Group { get; }

        public bool SelectionsEnabled { get; private set; } = true;

        public void DisableSelections()
        {
            SelectionsEnabled = false;
        }

        private void Show(string name, float[] data)
        {
            if (data == null || !Curves.ContainsKey(name))
                return;
            var points = new PointPairList();
            for (int i = 0; i < data.Length; i++)
                points.Add(i, data[i]);
            Curves[name].Points = points;
        }

        private void Redraw()
        {
            if (IsDisposed) return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action(Redraw));
                return;
            }
            Graph.AxisChange();
            Graph.Invalidate();
        }

        /// <summary>
        /// Спектры записи сессии: каждый на глубине со сдвигом на свою точку записи
        /// </summary>
        public void SetData(RecSession ses, int depth)
        {
            foreach (var sp in Spectrs.Where(s => s.Visible))
            {
                var rd = ses.GetData(depth - sp.RecordPointCm);
                if (rd != null && rd.FloatArray.ContainsKey(sp.Name))
                    Show(sp.Name, rd.FloatArray[sp.Name]);
            }
            Redraw();
        }

        /// <summary>
        /// Спектры пришедшего кадра
        /// </summary>
        public void SetData(RegData rd, RegistredData data)
        {
            foreach (var sp in Spectrs.Where(s => s.Visible))
            {
                if (data.FloatArray.ContainsKey(sp.Name))
                    Show(sp.Name, sp.GetFloatArray(rd));
            }
            Redraw();
        }
    }
}
