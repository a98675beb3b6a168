/*
 * Turns the numeric inputs into device command codes and sends them as one batch of Zas_TSH_Cmd
 * through Zas_TSH_OPV.Active. Each input's Tag holds the code last computed for it. SetData
 * compares those tags, and the loaded Zas_TSH_OPV_Params, with the channel values in RegistredData
 * and paints mismatches red. The constructor runs DoUpdateDevice before IsActive is set, so that
 * first pass stores the tags and the mode but sends nothing. Choosing an item in the combo box
 * enables or disables the inputs that belong to that channel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Brideno.Plugins
{
    public partial class Zas_TSH_OPV_Control : UserControl
    {
        /// <summary>
        /// Stays false during the constructor's DoUpdateDevice, which makes that call return before
        /// it loads parameters or sends commands.
        /// </summary>
        private bool IsActive;
        /// <summary>
        /// Set by DoUpdateDevice or after OK in the configuration dialog. While it is null,
        /// SetDataXXX_2 leaves the configuration button's colour unchanged.
        /// </summary>
        private Zas_TSH_OPV_Params tsh_params;
        private System.ComponentModel.IContainer components;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Zas_TSH_OPV_Control()
        {
            InitializeComponent();
            // Setting the index raises SelectedIndexChanged. "Зефир (ЗВ)" contains "Зефир" but not
            // "Броня Тандем", so the Zefir inputs start enabled and nudDelay2 starts disabled.
            tabConfig.SelectedIndex = 2;
            DoUpdateDevice();
            IsActive = true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RecMode(bool rec)
        {
            panel1.Enabled = !rec;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetPIK(double pik)
        {
            // The cast truncates toward zero. A value below 0 or above the bar maximum of 32768
            // leaves the bar as it was instead of throwing.
            int val = (int)pik;
            if (val >= 0 && val <= progressBar1.Maximum)
                progressBar1.Value = val;

            label12.ForeColor = pik > 32766 ? Color.Red : Color.Black;
            laTorIK.Visible = Registrator.CurrentConnected && ((Registrator)Registrator.Current).SkDepthSkiping;
        }

        /// <summary>
        /// Channel ids are 1-based: indexes 0..2 give 1..3.
        /// </summary>
        private int RadioID => tabConfig.SelectedIndex + 1;

        private string ChanelName => (string)tabConfig.Text;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private decimal CompleteDistance(decimal a)
        {
            // Maps a code to a start-range value. For example, code 0 gives -49882670 / -995657 ≈
            // 50.1, and code 254 gives -48783612 / -315191 ≈ 154.8. The denominator is zero only
            // near 371.7, which the 0..254 scan never reaches.
            return ((4327 * a) - (decimal)49882670) / ((2679 * a) - (decimal)995657);

        }

        private int CalculateDAC
        {
            get
            {
                decimal dist = nudStartRng.Value;
                int j = 0;
                decimal minDif = decimal.MaxValue;
                // Tries codes 0..254 and keeps the first one with the smallest error, so a tie
                // keeps the lower code.
                for (int i = 0; i < 255; i++)
                {
                    decimal val = Math.Abs(CompleteDistance((decimal)i) - dist);
                    if (val < minDif)
                    {
                        minDif = val;
                        j = i;
                    }
                }
                return j;
            }
        }

        private int ThresholdValue => (int)Math.Round(nudThreshold.Value);

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int GetGain(decimal val)
        {
            // Integer division truncates, and the result is capped at 255. A value of 10 gives
            // 256, which is capped to 255; 100 gives 25; 2560 gives 1.
            int gn = (int)(2560 / val);
            if (gn > 255) gn = 255;
            return gn;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private decimal GetVal(int gn)
        {
            // Inverse of GetGain, with the code clamped to 1..255. Code 25 maps back to 102.4.
            if (gn > 255) gn = 255;
            if (gn < 1) gn = 1;
            return (decimal)2560 / gn;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetData(Brideno.RegistredData data)
        {
            // Each row compares the code stored in an input's Tag with the value the device
            // reports under that channel name.
            SetDataXXX_0(data, "Амплитуда ВАК 2", label14, nudDelay2.Tag);
            SetDataXXX_0(data, "Усиление", label15, nudGain.Tag);
            SetDataXXX_0(data, "Задержка 1", label11, nudDelay.Tag);
            SetDataXXX_0(data, "Начало зоны контроля", gbStartRng, nudStartRng.Tag);
            SetDataXXX_0(data, "Порог", gbThreshold, nudThreshold.Tag);
            SetDataXXX_0(data, "Выбор радиоканала", gbDevice, tabConfig.Tag);
            SetDataXXX_2(data);

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetDataXXX_0(Brideno.RegistredData data, string name, Control c, object tag)
        {
            // The control stays black only if the tag is an int, the channel exists, HasNewData is
            // set and the values match. Otherwise it turns red, so every row is red whenever no
            // new data is flagged.
            bool same = tag is int && data.Chanels.ContainsKey(name) && data.HasNewData && (int)tag == (int)data.Chanels[name];
            c.ForeColor = same ? Color.Black : Color.Red;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool SetDataXXX(Brideno.RegistredData data, string name, int v, ref int i)
        {
            // Counts each mismatch through the ref counter so the caller can colour a single
            // button for the whole group.
            bool result = data.Chanels.ContainsKey(name) && data.HasNewData && (v == (int)data.Chanels[name]);
            if (!result) i++;
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetDataXXX_2(Brideno.RegistredData data)
        {
            int i = 0;
            if (tsh_params != null)
            {
                SetDataXXX(data, "Задержка 2", tsh_params.StartInt, ref i);
                SetDataXXX(data, "Проверка ВАК2", tsh_params.EndInt, ref i);
                SetDataXXX(data, "Задержка", (int)tsh_params.BAS, ref i);
                SetDataXXX(data, "Проверка ВАК1", (int)tsh_params.DSI, ref i);
                SetDataXXX(data, "Амплитуда ВАК 2", tsh_params.AmplSICode, ref i);
                SetDataXXX(data, "Амплитуда ВАК 1", tsh_params.AmplManCode, ref i);
                SetDataXXX(data, "Порог ВАК1", tsh_params.ManSpeedVal, ref i);
                // Any mismatch among the seven parameter checks turns the configuration button
                // red.
                btnConfiguration.ForeColor = i > 0 ? Color.Red : Color.Black;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DoUpdateDevice()
        {
            // Snaps the start range to the exact value of its nearest code. Setting Value also
            // raises UpdateDAC, which stores the same code.
            nudStartRng.Value = CompleteDistance(CalculateDAC);
            nudStartRng.Tag = CalculateDAC;
            // GetGain followed by GetVal snaps each input to a value its code represents, for
            // example 100 becomes 102.4.
            UIUtils.SetValue(nudDelay2, GetVal(GetGain(nudDelay2.Value)));
            UIUtils.SetValue(nudGain, GetVal(GetGain(nudGain.Value)));
            UIUtils.SetValue(nudDelay, GetVal(GetGain(nudDelay.Value)));

            System.Collections.Generic.List<Zas_TSH_Cmd> Cmds = new System.Collections.Generic.List<Zas_TSH_Cmd>();

            // The list order (ids 0, 5, 8, 6, 7, 2) is the order in which the commands are sent.
            // Each code is also stored in its control's Tag for SetData.
            Cmds.Add(new Zas_TSH_Cmd(0, RadioID));
            tabConfig.Tag = RadioID;
            Cmds.Add(new Zas_TSH_Cmd(5, CalculateDAC));
            int delay2 = GetGain(nudDelay2.Value);
            nudDelay2.Tag = delay2;
            Cmds.Add(new Zas_TSH_Cmd(8, delay2));
            int gain = GetGain(nudGain.Value);
            nudGain.Tag = gain;
            Cmds.Add(new Zas_TSH_Cmd(6, gain));
            int delay = GetGain(nudDelay.Value);
            Cmds.Add(new Zas_TSH_Cmd(7, delay));
            nudDelay.Tag = delay;
            Cmds.Add(new Zas_TSH_Cmd(2, ThresholdValue));
            nudThreshold.Tag = ThresholdValue;

            // The mode is set even during construction, before the IsActive check below.
            if (Zas_TSH_OPV.Active != null)
                Zas_TSH_OPV.Active.SetMode(ChanelName);

            if (!IsActive || Zas_TSH_OPV.Active == null) return;

            // The loaded parameters are kept for SetDataXXX_2, and their commands are appended
            // after this control's own commands.
            tsh_params = (Zas_TSH_OPV_Params)Zas_TSH_OPV.Active.LoadParams(ChanelName);
            Cmds.AddRange(tsh_params.GetCmds());

            Zas_TSH_OPV.Active.SendCmd(Cmds.ToArray());
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnAmplitude_Click(object sender, EventArgs e)
        {
            DoUpdateDevice();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Control_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown nd = sender as NumericUpDown;
            if (nd == null) return;
            // Keeps the tag in step with edits, so SetData reports a mismatch for a value that has
            // been changed but not yet loaded.
            nd.Tag = GetGain(nd.Value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateDAC(object sender, EventArgs e)
        {
            nudStartRng.Tag = CalculateDAC;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateThreshold(object sender, EventArgs e)
        {
            nudThreshold.Tag = ThresholdValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnConfiguration_Click(object sender, EventArgs e)
        {
            if (Zas_TSH_OPV.Active == null) return;
            Zas_TSH_OPV_Params prms = (Zas_TSH_OPV_Params)Zas_TSH_OPV.Active.LoadParams(((string)tabConfig.Text));
            ConfigForm f = new ConfigForm(prms, false, PropertySort.NoSort);
            f.Text = $"Параметры: {(string)tabConfig.Text}";
            // Cancelling discards the edits. On OK the parameters are saved and adopted, but they
            // reach the device only on the next DoUpdateDevice.
            if (f.ShowDialog() != DialogResult.OK) return;
            tsh_params = prms;
            Zas_TSH_OPV.Active.SaveParams(prms, (string)tabConfig.Text);
        }

        private bool IsBronyaMode => ChanelName.Contains("Броня Тандем");

        private bool IsZefirMode => ChanelName.Contains("Зефир");

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void tabConfig_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The Bronya inputs are enabled only for "Броня Тандем", and the Zefir inputs for both
            // items containing "Зефир".
            tabConfig.Tag = RadioID;
            bool bronya = IsBronyaMode;
            progressBar1.Enabled = bronya;
            nudDelay2.Enabled = bronya;

            bool zefir = IsZefirMode;
            nudDelay.Enabled = zefir;
            nudGain.Enabled = zefir;
            nudStartRng.Enabled = zefir;
            nudThreshold.Enabled = zefir;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void NormalMode_CheckedChanged(object sender, EventArgs e)
        {
            if (Zas_TSH_OPV.Active == null)
                return;
            // Both radio buttons share this handler, so one switch raises it twice. Each call
            // reads rbDepthMode.Checked, so both calls set the same mode.
            if (!rbDepthMode.Checked)
            {
                Zas_TSH_OPV.Active.RecMode = ZasRecMode.Time;
                return;
            }
            Zas_TSH_OPV.Active.RecMode = ZasRecMode.Depth;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
