using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Controls.Registration
{
    /// <summary>
    /// Ячейка заголовка таблицы для развёртки (ScanView): имя первой и последней точки
    /// исходной кривой и значение (как ScanViewHeaderCellControlWpf).
    /// </summary>
    public class ScanViewHeaderCellControl : CurveTableCellBase
    {
        private readonly Label startLabel = new Label { Dock = DockStyle.Left, AutoSize = true };
        private readonly Label endLabel = new Label { Dock = DockStyle.Right, AutoSize = true };
        private readonly Label valueLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
        private Curve curve;

        public ScanViewHeaderCellControl()
        {
            Height = 20;
            Controls.Add(valueLabel);
            Controls.Add(startLabel);
            Controls.Add(endLabel);
        }

        public override Curve Curve
        {
            get { return curve; }
            set { curve = value; Render(); }
        }

        public override string Value
        {
            get { return valueLabel.Text; }
            set { valueLabel.Text = value; }
        }

        public override void Render()
        {
            // Labels count from 1: source curve "T" with 20 points gives "T1" and "T20".
            ScanView scan = curve as ScanView;
            startLabel.Text = scan == null ? "" : scan.SourceCurveName + "1";
            endLabel.Text = scan == null ? "" : scan.SourceCurveName + scan.PointsCount;
        }
    }
}
