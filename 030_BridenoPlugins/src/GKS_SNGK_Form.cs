/*
 * Turns gain and threshold slider moves into text commands for the connected recorder, and shows a
 * device mode taken from incoming data. The constructor restores saved gain and threshold from
 * user settings, sends both to the device, then subscribes to recorder commands so the gain slider
 * follows gain values the recorder pushes. Scroll handlers send the new value and then save it
 * under the same key. Every command goes through PSerialSendCommand, which does nothing unless a
 * VulcanRegistrator is connected.
 */
using System;
using System.Windows.Forms;
using Brideno;
using Brideno.Plugins;

namespace Brideno.Plugins
{


    public partial class GKS_SNGK_Form : SGSL_2_Form
    {

        public GKS_SNGK_Form()
        {

            InitializeComponent();

            // Text must be set first: the settings keys are Text plus "Gain1" or "Porog1", and the
            // scroll handlers save under the same keys.
            Text = SpecName;
            object s;
            object p;
            s = Brideno.UserSettings.Get(Text + "Gain1");
            p = Brideno.UserSettings.Get(Text + "Porog1");
            if (s is int && (int)s <= Gain1_trackBar.Maximum)
            {
                Gain1_trackBar.Value = (int)s;
            }
            if (p is int)
            {
                Porog1_trackBar.Value = (int)p;
            }
            // Both values are sent even when nothing was saved, so the device gets the designer
            // defaults of 1 and 30.
            SetGain(Gain1_trackBar.Value);
            SetPorog1(Porog1_trackBar.Value);
            Registrator.GlobalRegComand += Registrator_GlobalRegComand;

        }
        void Registrator_GlobalRegComand(object o, RegCmdEventArgs e)
        {

            if (e.Command.Param is PriborCommand)
            {
                PriborCommand pc = e.Command.Param as PriborCommand;
                // Follows gain values pushed by the recorder; values outside Minimum..Maximum are
                // dropped. Setting Value does not raise Scroll, so nothing is sent back or saved.
                if (pc.CommandName == "GattV")
                {
                    int gg = (int)pc.Value;
                    if (gg < Gain1_trackBar.Minimum || gg > Gain1_trackBar.Maximum)
                    { return; }
                    Gain1_trackBar.Value = gg;
                }
            }

        }




        public override string SpecName { get { return "ГКС-СНГК"; } }

        protected override string ConfigFile
        {
            get
            {
                return Brideno.RegPaths.UserDeviceSettingsPath + @"config.xml";
            }
        }

        protected override int SpecShift { get { return 49; } }




        protected override float GetCurrentGain() { return (float)Gain1_trackBar.Value; }


        protected override float MaxGain { get { return 4095; } }
        protected override float MinGain { get { return 1; } }




        void PSerialSendCommand(string command)
        {
            // Sends only while connected and only to a VulcanRegistrator; otherwise the command is
            // dropped without error.
            if (Brideno.Registrator.CurrentConnected == true && Brideno.Registrator.Current is Brideno.VulcanRegistrator)
            {
                (Brideno.Registrator.Current as Brideno.VulcanRegistrator).PerformComand(new Brideno.RegCommand(command), null);
            }
        }





        protected override void SetGain(float g)
        {


            // The gain is truncated, not rounded: 12.7 becomes 12 and sends "set_gatt_12".
            int gi = (int)g;
            Gain1_trackBar.Value = gi;
            PSerialSendCommand("set_gatt_" + gi.ToString());

        }

        /// <summary>
        /// Left empty, so calls to it change nothing on this form.
        /// </summary>
        protected override void UpDateTrackbars()
        {

        }



        /// <summary>
        /// Refreshes both the gain and the threshold labels from their sliders.
        /// </summary>
        protected override void Gain1_trackBar_ValueChanged(object sender, EventArgs e)
        {
            Gain_label.Text = Gain1_trackBar.Value.ToString();
            Porog_label.Text = Porog1_trackBar.Value.ToString();
        }

        protected override void Porog1_trackBar_Scroll(object sender, EventArgs e)
        {
            SetPorog1(Porog1_trackBar.Value);
            Brideno.UserSettings.Set(this.Text + "Porog1", Porog1_trackBar.Value);
        }

        /// <summary>
        /// Sends the value before saving it, so it is saved even when no recorder is connected.
        /// </summary>
        protected override void Gain1_trackBar_Scroll(object sender, EventArgs e)
        {
            SetGain(Gain1_trackBar.Value);
            Brideno.UserSettings.Set(this.Text + "Gain1", Gain1_trackBar.Value);
        }



        void SetPorog1(int gig)
        {
            PSerialSendCommand("set_porog_" + gig.ToString());
        }




        protected override void SetNakoplTime()
        {


            // The spin-box value is scaled by 40: a value of 2 gives 80, which becomes the
            // progress bar maximum and is sent as "set_filter_time_80".
            int gig = (int)(Nakopl_numericUpDown.Value * 40);
            progressBar.Maximum = gig;
            PSerialSendCommand("set_filter_time_" + gig.ToString());
        }





        public override void OnData(Brideno.RegData rd)
        {

            base.OnData(rd);

            char[] AT = (char[])(object)rd.DataB;
            // The mode is read from element 30 of the data buffer after the base class has handled
            // the data.
            char Smode = AT[30];

            // Only mode 0 is green, so values above 2 show the same text as 0 but in red.
            ModeValue_label.ForeColor = Smode == 0 ? System.Drawing.Color.Green : System.Drawing.Color.Red;

            switch (Smode)
            {
                case (char)0:

                    ModeValue_label.Text = "СВОБОДЕН";
                    break;
                case (char)1:

                    ModeValue_label.Text = "ЗАНЯТ ДРУГОЙ ЛИНИЕЙ";
                    break;
                case (char)2:

                    ModeValue_label.Text = "СОСТОЯНИЕ ОБОРОНЫ\r\nСВЯЗАНО С ЛИНИЕЙ";
                    break;
                default:
                    ModeValue_label.Text = "СВОБОДЕН";
                    break;
            }

        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer components, then lets the base form release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
