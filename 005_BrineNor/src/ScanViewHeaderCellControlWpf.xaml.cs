/*
 * A WPF header cell that binds to itself and shows the names of a scan's first and last points,
 * plus a Value string that notifies bindings whenever it changes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Brideno;
using Brideno.Registration;
using System.Runtime.CompilerServices;

namespace BrineNor
{
    /// <summary>
    /// Interaction logic for ScanViewHeaderCellControlWpf.xaml
    /// </summary>
    public partial class ScanViewHeaderCellControlWpf : UserControl, ICurveTableCellBase , INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public ScanViewHeaderCellControlWpf(ScanView scan, UnitConvert unitConvert)
        {
            InitializeComponent();
            this.Curve = scan;
            this.UnitConvert = unitConvert;
            // Bindings in the XAML resolve against this control's own properties.
            this.DataContext = this;
        }

        /// <summary>
        /// With SourceCurveName "T" and PointsCount 8, StartName is "T1" and EndName is "T8".
        /// </summary>
        public string StartName => Scan.SourceCurveName + "1";
        public string EndName => Scan.SourceCurveName + Scan.PointsCount;

        /// <summary>
        /// The cast throws if Curve is later set to a Curve that is not a ScanView.
        /// </summary>
        ScanView Scan => (ScanView)Curve;

        public Curve Curve
        {
            get; set;
        }
        public UnitConvert UnitConvert
        {
            get; private set;
        }
        public bool Selected
        {
            get; set;
        }
        public bool SmallMode
        {
            get; set;
        }
        string _Value;
        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
                // Only Value raises PropertyChanged, so bindings to other properties do not
                // refresh when they change.
                OnPropertyChanged("Value");
            }
        }

        public void Render()
        {
        }

        public void SetData(OneStepRecord data)
        {
        }
    }
}
