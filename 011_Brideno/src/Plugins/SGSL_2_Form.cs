/*
 * Serves as a base Windows Forms window for spectrum plugins. It declares a ZedGraph graph plus
 * gain, threshold and accumulation controls as protected fields for subclasses to use. The
 * constructor restores the window's position and size from an INI section whose name comes from
 * the virtual SpecName property. The virtual members return null, 0 or do nothing here, so a
 * subclass supplies its own values and behaviour by overriding them. Dispose releases the designer
 * components container before the base form cleanup.
 */
using System;
using System.Windows.Forms;
using ZedGraph;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    public class SGSL_2_Form : Form
    {
        #region " Объявления "
        protected float[] CurrentSpec;
        protected double[] IntSums;
        protected double[] IntAvg;
        private int TickCount;
        private bool settingsLoaded;
        private bool _dragged;
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.GroupBox groupBox2;
        protected ZedGraph.ZedGraphControl GraphControl;
        protected System.Windows.Forms.GroupBox groupBox3;
        protected System.Windows.Forms.Button SetNakopl_button;
        protected System.Windows.Forms.NumericUpDown Nakopl_numericUpDown;
        protected System.Windows.Forms.ProgressBar progressBar;
        protected System.Windows.Forms.GroupBox Windows_groupBox;
        protected System.Windows.Forms.Button ClearSelections_button;
        protected System.Windows.Forms.TrackBar Porog1_trackBar;
        protected System.Windows.Forms.Label label1;
        protected System.Windows.Forms.TrackBar Gain1_trackBar;
        protected System.Windows.Forms.Label label7;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.TabControl tabControl;
        protected System.Windows.Forms.CheckBox AutoGain_checkBox;
        protected System.Windows.Forms.Label dGain_label;
        protected System.Windows.Forms.NumericUpDown Koef_numericUpDown;
        protected System.Windows.Forms.Label Gain_label;
        protected System.Windows.Forms.Label Porog_label;
        protected System.Windows.Forms.Label label2;
        protected System.Windows.Forms.Label label3;
        protected System.Windows.Forms.NumericUpDown GainStep_numericUpDown;
        public System.Windows.Forms.Label Cursor_label;

        /// <summary>
        /// Returns null in this class. Its value names the INI section that the constructor reads,
        /// so each subclass overrides it to keep its own stored window geometry.
        /// </summary>
        public virtual string SpecName { get { return null; } }
        protected virtual string ConfigFile { get { return null; } }
        #endregion

        #region " Запуск/Завершение программы "
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keys are passed on to the default processing, so accelerators, mnemonics and dialog
            // keys reach the form and its controls.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Opens the file at Config.Instance.ConfigFile and reads X, Y, Width and Height from the
        /// SpecName section, passing the form's current Location and Size values along with each
        /// key. SpecName is virtual and is read here, so the override of the runtime type runs
        /// before that subclass's constructor body. The override must therefore not depend on
        /// fields that the subclass constructor sets.
        /// </summary>
        public SGSL_2_Form()
        {
            LB2.INIKit INI = new LB2.INIKit(Config.Instance.ConfigFile);
            Location = new System.Drawing.Point(INI.IntValue(SpecName, "X", Location.X),
                INI.IntValue(SpecName, "Y", Location.Y));
            Size = new System.Drawing.Size(INI.IntValue(SpecName, "Width", Width),
                INI.IntValue(SpecName, "Height", Height));

            // Runs only after the stored location and size have been applied to the form.
            InitializeComponent();
        }
        private void InitForm()
        {
        }
        #endregion
        #region " Управление "
        public void ChannelsCalculated(RegistredData data)
        {
        }

        protected virtual void UpDateTrackbars()
        {
        }
        /// <summary>
        /// Returns 0 here; subclasses override it to give their own value.
        /// </summary>
        protected virtual int SpecShift { get { return 0; } }

        private void LoadSettings()
        {
        }
        #endregion
        #region " Индикация "
        /// <summary>
        /// These gain members return 0 or do nothing in this class. A subclass overrides them to
        /// provide its own bounds, current value and setting logic.
        /// </summary>
        protected virtual float MinGain { get { return 0; } }
        protected virtual float MaxGain { get { return 0; } }
        protected virtual void AutoGain() { }
        protected virtual void SetGain(float g) { }
        protected virtual float GetCurrentGain() { return 0; }
        private void Nakopl_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
        }
        protected virtual void SetNakoplTime()
        {
        }

        private void SetNakopl_button_Click(object sender, EventArgs e)
        {
        }
        private void AutoGain_checkBox_CheckedChanged(object sender, EventArgs e)
        {
        }
        private void GainStep_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// These trackbar handlers are virtual, unlike the private ones, so a subclass can replace
        /// how threshold and gain scrolling is handled.
        /// </summary>
        protected virtual void Porog1_trackBar_Scroll(object sender, EventArgs e)
        {
        }
        protected virtual void Gain1_trackBar_Scroll(object sender, EventArgs e)
        {
        }
        private void ClearSelections_button_Click(object sender, EventArgs e)
        {
        }
        private void DrawGraph()
        {
        }
        private void tabControl_Selected(object sender, TabControlEventArgs e)
        {
        }

        private void Form_Closed(object sender, EventArgs e)
        {
        }

        public void RealClose()
        {
        }

        private void SGSL_2_Form_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        protected virtual void Gain1_trackBar_ValueChanged(object sender, EventArgs e)
        {
        }

        private void GraphControl_CursorValueEvent(object sender, ZedGraphCursorSetEventArgs e)
        {
        }

        private void Koef_numericUpDown_ValueChanged(object sender, EventArgs e)
        {
        }

        private void SGSL_2_Form_Move(object sender, EventArgs e)
        {
        }
        #endregion
        #region " Graph "
        /// <summary>
        /// Does nothing in this class; a subclass overrides it to handle each incoming RegData
        /// item.
        /// </summary>
        public virtual void OnData(RegData rd)
        {
        }
        #endregion
        #region " Форма "
        /// <summary>
        /// The components container is disposed only when disposing is true and the container
        /// exists. Disposing is true on an explicit Dispose call and false when called from a
        /// finalizer. base.Dispose runs in both cases and releases the form's handle and its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
        #endregion
    }
}
