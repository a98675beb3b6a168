/*
 * Lets the user set a gain from 0 to 10 in hundredths with a slider, and keeps it in step with
 * other controls through the registrator's global command event. Moving the slider shows the gain
 * and broadcasts code 3 with the new value, and code-3 commands from other senders move the
 * slider.
 */
using Brideno;
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public partial class ZazTSH42_NoiseGain_Control : UserControl
    {
        internal static ZazTSH42_NoiseGain_Control self;

        public ZazTSH42_NoiseGain_Control()
        {
            InitializeComponent();

            Registrator.GlobalRegComand += new EventHandler<RegCmdEventArgs>(GlobalCmdHandle);

            // Если не ставить эту инструкцию - в дизайнере будет падать
            if (Registrator.Current is VulcanRegistrator)
            {
                VulcanRegistrator reg = Registrator.Current as VulcanRegistrator;
                setValue((decimal)reg.CurrentGain[2]); //усиление при создании равно величине полученной при вызове
            }
        }

        decimal value
        {
            get
            {
                // Slider positions are hundredths: position 250 reads as 2.5.
                return ((decimal)tbGainA.Value / 100);
            }
        }


        private void GlobalCmdHandle(object sender, RegCmdEventArgs e)
        {
            if (IsDisposed)
                return;

            // Drops commands this control sent itself, since its own slider changes go out through
            // the same event.
            if (sender == this)
                return;

            if (e.Command.CommandType == RegCommandType.UserCustom)
            {
                // по протоколу: 
                // param, param

                decimal[] vals = e.Command.Param as decimal[];

                if (vals != null)
                {
                    if (vals.Length >= 2)
                    {
                        int code = (int)vals[0];
                        decimal val = vals[1];


                        // Only code 3 with a value from 0 to 10 moves the slider, which matches
                        // its 0–1000 range.
                        if (code == 3)
                        {
                            if (val >= 0)
                            {
                                if (val <= 10)
                                {
                                    setValue(val);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void tbGainA_ValueChanged(object sender, EventArgs e)
        {
            tbGain.Text = value.ToString();

            if (Registrator.CurrentConnected)
            {
                RegCommand comm = new RegCommand(RegCommandType.UserCustom, new decimal[] { 3, value });

                Registrator.SendRegComand(comm, this);
            }
        }

        private void setValue(decimal value)
        {
            // The cast truncates, so 2.345 becomes 234. Out-of-range values are ignored. A changed
            // Value raises tbGainA_ValueChanged, which refreshes the text and may broadcast again.
            int val = (int)(value * 100);

            if (val <= tbGainA.Maximum)
            {
                if (val >= tbGainA.Minimum)
                {
                    tbGainA.Value = val;
                }
            }
        }
    }
}
