using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Brideno.Plugins
{
    public partial class MeltelinAKP100SKControl : UserControl
    {
        /// <summary>
        /// Maps each channel name to its curve, so SetData can find the curve by name. Keys are the
        /// six names registered in the constructor.
        /// </summary>
        private readonly Dictionary<string, Brideno.Chart.ChartCurveCircle> CIRCLES_ = new Dictionary<string, Brideno.Chart.ChartCurveCircle>();

        public MeltelinAKP100SKControl()
        {
            InitializeComponent();

            // Each curve is sized to MeltelinAKP100SK.PointsCount points, and its name is the key
            // SetData later uses.
            AddCircleCurve(WHN_ChartControl, "WHN", Colors.Red);
            AddCircleCurve(WHF_ChartControl, "WHF", Colors.Blue);
            AddCircleCurve(WLN_ChartControl, "WLN", Colors.Red);
            AddCircleCurve(WLF_ChartControl, "WLF", Colors.Blue);
            AddCircleCurve(WH_KZ_ChartControl, "WH_KZ", Colors.IndianRed);
            AddCircleCurve(WL_KZ_ChartControl, "WL_KZ", Colors.IndianRed);

            // Binding happens after the curves are added, so the shared tool parameters drive the
            // panel.
            DataContext = MeltelinAKP100SK.Params;
        }

        void AddCircleCurve(RalnoRia.Chart.ChartControl chart, string name, Color color)
        {
            var curve = new Brideno.Chart.ChartCurveCircle(name, MeltelinAKP100SK.PointsCount, new SkiaSharp.SKColor(color.R, color.G, color.B, color.A), 2);
            // Indexer assignment, so a repeated name replaces the earlier map entry rather than
            // throwing.
            CIRCLES_[name] = curve;
            chart.AddCurve(curve);
        }

        public void SetData(string name, double[] data)
        {
            // An unknown name is ignored silently and the data is dropped.
            if (CIRCLES_.ContainsKey(name))
                CIRCLES_[name].SetData(data);
        }

    }

#if REPEATS // MeltelinPowerType: a repeat; built from 011_Brideno/src/Plugins/MeltelinPowerType.cs (the one MeltelinAsm and LornelioSelectPowerModeForm use)
    public class MeltelinPowerType
    {
        public MeltelinPowerType(string name, int rele, string desc, Brideno.ToolPowerMode mode)
        {
            Name = name;
            Rele = rele;
            Desc = desc;
            Mode = mode;
        }

        public string Name { get; set; }
        public int Rele { get; set; }
        public string Desc { get; set; }
        public Brideno.ToolPowerMode Mode { get; set; }
    }
#endif
}
