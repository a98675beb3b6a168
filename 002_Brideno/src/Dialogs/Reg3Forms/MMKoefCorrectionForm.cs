using System;
using System.Windows.Forms;

namespace Brideno.Dialogs.Registration
{
    /// <summary>
    /// Depth coefficient correction by magnetic marks: each mark raised by the registrator
    /// (Registrator.MMRaisedGlobal, an MMRaisedData sender) is compared with the previous one; the
    /// registered distance against the known distance between marks (CmBetweenMM) gives a
    /// corrected counts-per-metre value, which "Применить" sets on the current registrator.
    /// </summary>
    public class MMKoefCorrectionForm : Form
    {
        private readonly ListView marks_listView = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true };
        private readonly Label result_label = new Label { Dock = DockStyle.Bottom, Height = 30 };
        private int? lastDepth;
        private decimal? proposedSk;

        public MMKoefCorrectionForm()
        {
            Text = "Коррекция коэффициента глубины по ММ";
            Width = 500;
            Height = 400;
            marks_listView.Columns.Add("Глубина, см", 120);
            marks_listView.Columns.Add("Расстояние, см", 120);
            marks_listView.Columns.Add("Имп/м", 120);
            Controls.Add(marks_listView);
            Controls.Add(result_label);
            var apply = new Button { Text = "Применить", Dock = DockStyle.Bottom };
            apply.Click += (s, e) => Apply();
            Controls.Add(apply);
            FormClosed += (s, e) => Registrator.MMRaisedGlobal -= OnMMRaised;
        }

        public void OnMMRaised(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(OnMMRaised), sender, e);
                return;
            }
            MMRaisedData mm = sender as MMRaisedData;
            Registrator reg = Registrator.Current;
            if (mm == null || reg == null)
                return;
            string dist = "", sk = "";
            if (lastDepth.HasValue && mm.Depth != lastDepth.Value && reg.CmBetweenMM > 0)
            {
                int d = Math.Abs(mm.Depth - lastDepth.Value);
                proposedSk = reg.SkIn1M * d / reg.CmBetweenMM;
                dist = d.ToString();
                sk = proposedSk.Value.ToString("0.###");
                result_label.Text = "Текущий: " + reg.SkIn1M + ", предлагаемый: " + sk;
            }
            lastDepth = mm.Depth;
            marks_listView.Items.Add(new ListViewItem(new[] { mm.Depth.ToString(), dist, sk }));
        }

        private void Apply()
        {
            if (proposedSk.HasValue && Registrator.Current != null)
            {
                Registrator.Current.SetSkIn1M(proposedSk.Value, true);
                result_label.Text = "Установлен: " + proposedSk.Value.ToString("0.###");
            }
        }
    }
}
