/*
 * WinForms control that shows a counter register from a GKS_ISNGKS_Config. A progress bar shows
 * the raw register value wrapped by a maximum the user types in, one label shows the config's
 * display value and another shows the remaining repair time. SetData and OnCounter may be called
 * from a non-UI thread; they then re-post themselves to the UI thread with BeginInvoke. The
 * control keeps the config it was given and writes the inversion flag back into it. On disposal it
 * detaches OnCounter from the config's AfterReply event.
 */
using System;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing;
using System.ComponentModel;
using Brideno.DevicePlugins;
using Brideno.Plugins;
using System.Data;
#pragma warning disable 0168
#pragma warning disable 0219 // переменная объявлена, но не используется
namespace Brideno.Plugins
{
    public partial class GKS_ISNGKS_Control : UserControl
    {
        private GKS_ISNGKS_Config cfgt;
        private System.ComponentModel.IContainer components;
        private GroupBox gbCounter;
        private Label lValue;
        private Label lRepTime;
        private CheckBox cbInv;
        private Label lInterval;
        private NumericUpDown upDInter;
        private ProgressBar pb_UDS1;
        private GroupBox gbPoint;
        private Button btn_SelectPoint;
        private NumericUpDown nud_Point;
        private GroupBox gbManual;
        private CheckBox cb_Manual;
        private CheckBox cbEnabled;
        private Label lPercent;
        private NumericUpDown nud_percent;
        private Label lMax;
        private NumericUpDown ml_UDS1;
        private Label lMinV;
        private NumericUpDown nud_minV;
        private Label lUnits;
        private Label lCaption;
        public GKS_ISNGKS_Control()
            : this(new GKS_ISNGKS_Config())
        {
        }
        /// <summary>
        /// Stores a reference to the caller's config, not a copy, so writes such as the inversion
        /// flag land in that same object.
        /// </summary>
        public GKS_ISNGKS_Control(GKS_ISNGKS_Config cfg)
        {
            InitializeComponent();
            cfgt = cfg;
        }
        /// <summary>
        /// While this is false, cbInv_CheckedChanged ignores checkbox changes, so they are not
        /// written into the config.
        /// </summary>
        bool loaded = false;
        /// <summary>
        /// Maps a validation code to a message for the user: 0 gives an empty string, 1 and 2 give
        /// fixed texts, and any other code gives a generic unknown-error text.
        /// </summary>
        public string GetErrStr(int code)
        {
            switch (code)
            {
                case 0: return "";
                case 1: return "Не задан номер наружного датчика нейтронов";
                case 2: return "Период слишком мал";
                default: return "Неизвестная ошибка";
            }
        }
        /// <summary>
        /// Only code 0 keeps the normal control color; every nonzero code is shown in gray text.
        /// </summary>
        public Color GetErrColor(int code)
        {
            switch (code)
            {
                case 0: return SystemColors.Control;
                default: return SystemColors.GrayText;
            }
        }
        void UpdateRepairTime()
        {
            // When called off the UI thread, it queues itself on the label's thread and returns
            // without waiting for it to run.
            if (lRepTime.InvokeRequired)
                lRepTime.BeginInvoke(new Action(UpdateRepairTime), null);
            else
            {
                long rt = cfgt.GetRepairTime();
                // A negative repair time from the config is shown as "-"; otherwise days are
                // appended, so 12 becomes "12 сут".
                if (rt >= 0)
                    lRepTime.Text = rt.ToString() + " сут";
                else
                    lRepTime.Text = "-";
            }
        }
        public void SetData(RegData rd)
        {
            // Re-posts itself with the same RegData to the UI thread, so the caller does not wait
            // for the controls to update.
            if (pb_UDS1.InvokeRequired)
                pb_UDS1.BeginInvoke(new Action<RegData>(SetData), new object[] { rd });
            else
            {
                // m stays -1 when the maximum box is empty; unparsable text is cleared and also
                // leaves -1, so the bar falls back to Maximum 1 and Value 0.
                long m = -1;
                if (ml_UDS1.Text != "")
                    if (!Int64.TryParse(ml_UDS1.Text, out m))
                    {
                        ml_UDS1.Text = "";
                        m = -1;
                    }
                if (m > 0)
                {
                    pb_UDS1.Maximum = (int)m;
                    // The bar shows the counter wrapped by the maximum: with a maximum of 1000 and
                    // a register value of 2500, it shows 500.
                    pb_UDS1.Value = (int)rd.GetInt64(cfgt.Reg_UDS1) % (int)m;
                }
                else
                {
                    pb_UDS1.Maximum = 1;
                    pb_UDS1.Value = 0;
                }
                lValue.Text = cfgt.GetDisplayValue(rd);
                UpdateRepairTime();
            }
        }
        /// <summary>
        /// Uses the same wrapping as SetData but reads the register straight from the config's
        /// device instead of a RegData snapshot, and it leaves the value and repair-time labels
        /// alone.
        /// </summary>
        public void OnCounter(object sender, EventArgs e)
        {
            if (pb_UDS1.InvokeRequired)
                pb_UDS1.BeginInvoke(new EventHandler(OnCounter), new object[] { sender, e });
            else
            {
                long m = -1;
                if (ml_UDS1.Text != "")
                    if (!Int64.TryParse(ml_UDS1.Text, out m))
                    {
                        ml_UDS1.Text = "";
                        m = -1;
                    }
                if (m > 0)
                {
                    pb_UDS1.Maximum = (int)m;
                    pb_UDS1.Value = (int)(cfgt.GetDevice().GetValue(cfgt.Reg_UDS1) % (int)m);
                }
                else
                {
                    pb_UDS1.Maximum = 1;
                    pb_UDS1.Value = 0;
                }
            }
        }
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Manual mode hides the point-select button and the percent fields, and clearing it
            // shows them again.
            btn_SelectPoint.Visible = !cb_Manual.Checked;
            nud_percent.Visible = !cb_Manual.Checked;
            lPercent.Visible = !cb_Manual.Checked;
            // On every toggle the point number range is reset to 0 through 1023 (0x3ff).
            nud_Point.Minimum = 0;
            nud_Point.Maximum = 0x3ff;
        }

        private void cbInv_CheckedChanged(object sender, EventArgs e)
        {
            if (!loaded)
                return;
            // The new value must be in the config before ApplyInvertion runs, since that call
            // works on the config's state.
            cfgt.InversionOutputs = cbInv.Checked;
            cfgt.ApplyInvertion();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the config's AfterReply so that later replies no longer call
                // OnCounter on a disposed control.
                cfgt.AfterReply -= OnCounter;
            }
            base.Dispose(disposing);
        }
    }
}
