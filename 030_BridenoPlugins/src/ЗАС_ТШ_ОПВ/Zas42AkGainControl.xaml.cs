/*
 * WPF control that exposes the active Zas_TSH_OPV as Plugin for binding, along with a command that
 * asks it to apply its parameters.
 */
using System;
using System.Windows.Controls;


namespace Brideno.Plugins.ЗАС_ТШ_ОПВ
{
    /// <summary>
    /// Логика взаимодействия для Zas42AkGainControl.xaml
    /// </summary>
    public partial class Zas42AkGainControl : UserControl
    {
        public Zas42AkGainControl()
        {
            InitializeComponent();
            Zas_TSH_OPV.ActivePropertyChanged += Zas_TSH_OPV_ActivePropertyChanged;

            this.DataContext = this;
        }

        /// <summary>
        /// Resetting DataContext makes the bindings re-read Plugin, which has no change
        /// notification of its own.
        /// </summary>
        private void Zas_TSH_OPV_ActivePropertyChanged(object sender, EventArgs e)
        {
            this.DataContext = null;
            this.DataContext = this;
        }

        public BrineNor.WindowCommand SetGainCmd
        {
            get
            {
                // A new command is built on each read, and it does nothing when no instance is
                // active.
                return new BrineNor.WindowCommand(SetGain, null);
            }
        }

        void SetGain()
        {
            Plugin?.SetParams();
        }
        public Zas_TSH_OPV Plugin
        {
            get
            {
                return Zas_TSH_OPV.Active;
            }
        }
    }
}
