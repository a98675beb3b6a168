/*
 * Lets the user set an emitter voltage and an AK gain, snaps each to a value that a code can
 * express, and sends the codes to the active Zas_TSH_OPV together with the stored Zas_42
 * parameters. Each spin box's Tag holds its current code. SetData compares those codes and the
 * stored parameters with incoming channel data, and colours mismatches red. The AK gain is kept in
 * step with Zas_TSH_OPV.Active in both directions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace Brideno.Plugins
{
    public partial class Zas_42_Control : UserControl, IZas_Control
    {
        private bool Inited=false;
       
        /// <summary>
        /// SeAlltParams runs here while Inited is still false, so the controls are snapped and
        /// tagged but no commands are sent.
        /// </summary>
        public  Zas_42_Control()
        {
            InitializeComponent();


            SeAlltParams();
            Inited = true;

            Zas_TSH_OPV.ActivePropertyChanged += Zas_TSH_OPV_ActivePropertyChanged;
            if (Zas_TSH_OPV.Active != null)
            {
                Zas_TSH_OPV.Active.PropertyChanged += Active_PropertyChanged;
                subscribedActive = Zas_TSH_OPV.Active;
            }
        }

        private Zas_TSH_OPV subscribedActive;

        /// <summary>
        /// Moves the PropertyChanged handler from the old Active to the new one, so that only the
        /// current instance is listened to.
        /// </summary>
        private void Zas_TSH_OPV_ActivePropertyChanged(object sender, EventArgs e)
        {
            if (subscribedActive != null)
                subscribedActive.PropertyChanged -= Active_PropertyChanged;
            subscribedActive = Zas_TSH_OPV.Active;
            if (subscribedActive != null)
                subscribedActive.PropertyChanged += Active_PropertyChanged;
        }

        
        private void Active_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The equality check skips the write when the values already match;
            // AK_numericUpDown_ValueChanged sends the value back to Active.
            if (e.PropertyName == nameof(Zas_TSH_OPV.AkGainVAlue))
            {   
                if(AK_numericUpDown.Value != Zas_TSH_OPV.Active.AkGainVAlue)
                {
                    AK_numericUpDown.SetValue(Zas_TSH_OPV.Active.AkGainVAlue);
                   
                }
               
            }
         
        }

        public void RecMode(bool rec)
        {
            Main_panel.Enabled = !rec;
        }

        /// <summary>
        /// Shows the speed warning only while a registrator is connected and reports depth
        /// skipping.
        /// </summary>
        public void SetPIK(double pik)
        {
            ExeedSpeed_label.Visible = (Registrator.CurrentConnected && Registrator.Current.SkDepthSkiping);
        }

        Zas_TSH_OPV_Params CurrentParnams;

        /// <summary>
        /// Код -> напряжение
        /// </summary>
        decimal CalcU(decimal code)
        {
            // Uses a fixed rational formula: code 0 gives about 50.10 V, code 50 about 57.64 V and
            // code 100 about 67.95 V.
            return (4327 * code - 49882670) / (2679 * code - 995657);
        }

        /// <summary>
        /// Получить код для напряжения
        /// </summary>
        int U_Code
        {
            get
            {
                // Tries codes 0 to 254 and keeps the one whose CalcU is closest to the entered
                // voltage; a tie keeps the lower code. The search reruns on every read.
                decimal u = U_IZL_numericUpDown.Value;

                decimal min = decimal.MaxValue;
                int code = 0;
                for (int i = 0; i < 255; i++)
                {
                    decimal diff = Math.Abs(CalcU(i) - u);
                    if (diff < min)
                    {
                        min = diff;
                        code = i;
                    }
                }
                return code;
            }
        }

        /// <summary>
        /// Получить код для коэффициента усиления
        /// </summary>
        int GetGainCode(decimal v)
        {
            // Divides 2560 by the gain, truncates and caps at 255: gain 10 gives 256, which is
            // capped to 255, and gain 640 gives 4.
            int code = (int)(2560 / v);
            if (code > 255)
                code = 255;
            return code;
        }

        /// <summary>
        /// Clamps the code to 1..255. Then 2560 / code uses integer division, so gain 100 gives
        /// code 25 and then a gain of 102.
        /// </summary>
        decimal GetGain(int code)
        {
            if (code > 255)
                code = 255;
            if (code < 1)
                code = 1;

            return 2560 / code;
        }


        public  void SetData(RegistredData data)
        {
            CkeckCode(data, "k_gain_ak", AK_label, AK_numericUpDown.Tag);
            CkeckCode(data, "k_u_izl", U_Izl_groupBox, U_IZL_numericUpDown.Tag);

            CheckParams(data);
        }

        /// <summary>
        /// The label turns black only when the Tag code equals the channel value in new data. A
        /// missing channel, no new data or a non-int Tag leaves it red.
        /// </summary>
        private void CkeckCode(RegistredData data, string ch, Control label, object tag)
        {
            bool eq = tag is int && data.Chanels.ContainsKey(ch) && data.HasNewData && (int)tag == (int)data.Chanels[ch];
            label.ForeColor = eq ? Color.Black : Color.Red;
        }

        private bool CheckVal(RegistredData data, string ch, int val, ref int err)
        {
            bool eq = data.Chanels.ContainsKey(ch) && data.HasNewData && val == (int)data.Chanels[ch];
            if (!eq)
                err++;
            return eq;

        }

        private void CheckParams(RegistredData data)
        {
            
            // CurrentParnams is set only by SeAlltParams with an Active instance or by an accepted
            // Params dialog.
            if (CurrentParnams!=null)
            {
                int err = 0;
                CheckVal(data, "k_bas", (int)CurrentParnams.BAS, ref err);
                CheckVal(data, "k_dsi", (int)CurrentParnams.DSI, ref err);
                CheckVal(data, "k_ampl_si", CurrentParnams.AmplSICode, ref err);
                CheckVal(data, "k_ampl_man", CurrentParnams.AmplManCode, ref err);
                CheckVal(data, "k_speed_man", CurrentParnams.ManSpeedVal, ref err);
               

              

                if (err == 0)
                {
                    Params_button.ForeColor = Color.Black;
                   
                }
                else
                {
                    Params_button.ForeColor = Color.Red;
                }

            }
        }

        public  void SeAlltParams()
        {
            // Snaps the voltage to the nearest encodable value: for example, 57.6 V becomes code
            // 50, about 57.64 V.
            U_IZL_numericUpDown.SetValue(CalcU(U_Code));
            U_IZL_numericUpDown.Tag = U_Code;

            // Rounds the gain to one a code can express, so 100 becomes 102.
            AK_numericUpDown.SetValue(GetGain(GetGainCode(AK_numericUpDown.Value)));

            // Command 5 carries the voltage code and command 6 the gain code; the stored parameter
            // commands follow them.
            List<Zas_TSH_Cmd> cmds = new List<Zas_TSH_Cmd>();
            cmds.Add(new Zas_TSH_Cmd(5, U_Code));

            int gainCode = GetGainCode(AK_numericUpDown.Value);   
            AK_numericUpDown.Tag = gainCode;
            cmds.Add(new Zas_TSH_Cmd(6, gainCode));
        


            // Nothing is sent during construction or when no instance is active.
            if (Inited && Zas_TSH_OPV.Active != null)
            {


                CurrentParnams = Zas_TSH_OPV.Active.LoadParams("Zas_42");
                cmds.AddRange(CurrentParnams.GetCmds());

                Zas_TSH_OPV.Active.SendCmd(cmds.ToArray());
            }


        }


        private void Set_button_Click(object sender, EventArgs e)
        {
            SeAlltParams();
        }

        private void Mode_comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Stores the gain code of the spin box that raised the event in its Tag.
        /// </summary>
        private void gain_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown u = sender as NumericUpDown;
            if (u != null)
            {
                u.Tag = GetGainCode(u.Value);
            }
           

        }

        /// <summary>
        /// Keeps the Tag in step with the voltage so that SetData compares against the code that
        /// would be sent.
        /// </summary>
        private void U_IZL_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            U_IZL_numericUpDown.Tag = U_Code;
        }

        /// <summary>
        /// Saves the edited parameters on OK but sends nothing; only SeAlltParams sends commands.
        /// </summary>
        private void Params_button_Click(object sender, EventArgs e)
        {
            if (Zas_TSH_OPV.Active != null)
            {
                var d = Zas_TSH_OPV.Active.LoadParams("Zas_42");

                Zas_42_Params ppp = new Zas_42_Params(d);

                var f = new ConfigForm(ppp, false, PropertySort.NoSort) { Text = " Параметры " };
                if (f.ShowDialog() == DialogResult.OK)
                {
                    ppp.ToZas_TSH_OPV_Params(d);
                    CurrentParnams = d;
                    Zas_TSH_OPV.Active.SaveParams(d, "Zas_42");
                }
            }
        }

        private void OPV_WIN_numericUpDown_ValueChanged(object sender, EventArgs e)
        {

        }

        private void AK_label_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Pushes each gain change to the active instance.
        /// </summary>
        private void AK_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (Zas_TSH_OPV.Active != null)
            {
                Zas_TSH_OPV.Active.AkGainVAlue = AK_numericUpDown.Value;
            }
        }
    }
}
