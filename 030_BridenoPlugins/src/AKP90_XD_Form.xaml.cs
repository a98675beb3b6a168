/*
 * Dialog content for choosing mode, length and packing. It is its own DataContext. Each of the
 * Mode, Len and Pack setters stores the value, recomputes ModeDesc by passing all three current
 * values to the supplied delegate, and raises PropertyChanged so bindings refresh.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Runtime.CompilerServices;


namespace Brideno.Plugins
{
    /// <summary>
    /// Interaction logic for AKP90_XD_Form.xaml
    /// </summary>
    public partial class AKP90_ReceiveMode_Control : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// No delegate is set here, so ModeDesc stays empty.
        /// </summary>
        public AKP90_ReceiveMode_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The delegate is stored first so the setters below can use it. Each setter recomputes the
        /// description with whatever is set so far, so only the value computed on the last, Pack,
        /// reflects all three inputs.
        /// </summary>
        public AKP90_ReceiveMode_Control(string[] modes, string mode, int len, bool pack, Func<string, int, bool, string> modeDesctiptionDel)
        {
            this.InitializeComponent();

            this.ModeDesctiptionDel = modeDesctiptionDel;
            Modes = modes;
            Mode = mode;
            Len = len;
            Pack = pack;


            this.DataContext = this;
        }

        public string[] Modes { get; set; }

        string _Mode = "";
        public string Mode
        {
            get => _Mode;
            set
            {
                _Mode = value;
                ModeDesc = ModeDesctiptionDel?.Invoke(Mode, Len, Pack);
                OnPropertyChanged(nameof(Mode));
            }
        }

        int _Len;
        public int Len
        {
            get => _Len;
            set
            {
                _Len = value;
                ModeDesc = ModeDesctiptionDel?.Invoke(Mode, Len, Pack);
                OnPropertyChanged(nameof(Len));
            }
        }

        string _ModeDesc = "";
        public string ModeDesc
        {
            get => _ModeDesc;
            set
            {
                _ModeDesc = value;
                OnPropertyChanged(nameof(ModeDesc));
            }
        }

        bool _Pack;
        public bool Pack
        {
            get => _Pack;
            set
            {
                _Pack = value;
                ModeDesc = ModeDesctiptionDel?.Invoke(Mode, Len, Pack);
                OnPropertyChanged(nameof(Pack));
            }
        }

        /// <summary>
        /// Get-only, so it is set only by the second constructor.
        /// </summary>
        public Func<string, int, bool, string> ModeDesctiptionDel { get; }

        /// <summary>
        /// Hidden keeps the panel's layout space while it is invisible, unlike Collapsed.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AcParamsStackPanel.Visibility = Mode != "Без ВК" ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
