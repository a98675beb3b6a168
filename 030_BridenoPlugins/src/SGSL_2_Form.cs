/*
 * Shows a 1024-point spectrum from the current registrator and lets the user place eight selection
 * windows over it. OnData copies each new sample block into CurrentSpec, redraws the curve and
 * calls CalcSelections, which fills IntSums and IntAvg and updates each window's label.
 * ChannelsCalculated then publishes those sums, plus the whole-spectrum sum, into the data's
 * channel dictionary. When the incoming counter drops below its previous value, AutoGain compares
 * the averages of windows 1 and 2 and may step the device gain. Window bounds and the Nakopl value
 * are read from an XML config in the constructor and written back when the form closes; a user
 * close is cancelled unless RealClose was called.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using Label = System.Windows.Forms.Label;

using Brideno;
using System.IO;

namespace Brideno.Plugins
{
    public class SGSL_2_Form : Form
    {
        /// <summary>
        /// Replaced by a fresh 1024-element array on every OnData call that has new data, so
        /// CalcSelections, UpDateCursor and ChannelsCalculated always read the latest block.
        /// </summary>
        protected float[] CurrentSpec = new float[1024];
        /// <summary>
        /// One entry per selection window, in the order of GraphControl.Selections. CalcSelections
        /// fills it and ChannelsCalculated reads it, so the published values are whatever the last
        /// CalcSelections left.
        /// </summary>
        protected double[] IntSums = new double[8];
        /// <summary>
        /// The per-bin mean of each window. Only entries 0 and 1 are read, by AutoGain.
        /// </summary>
        protected double[] IntAvg = new double[8];

        /// <summary>
        /// Virtual, so a derived form can use its own file; the constructor reads it and
        /// FormClosing writes it.
        /// </summary>
        protected virtual string ConfigFile
        {
            get
            {
                return RegPaths.UserDeviceSettingsPath + ("SLS.config.xml");
            }
        }

        /// <summary>
        /// Left and Right arrows move the graph cursor one X unit and refresh the readout. The key
        /// is consumed only when a cursor exists; otherwise it goes to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            int step = 0;

            if (keyData == Keys.Right)
                step = 1;

            if (keyData == Keys.Left)
                step = -1;

            if (step != 0)
            {
                ZedGraphCursorControl c = GraphControl;

                if (c != null)
                {
                    if (c.CurrentCursor != null)
                    {
                        c.CurrentCursor.Location.X += step;

                        UpDateCursor();
                        return true;
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Used as the title prefix and as the curve name in both AddCurve and DrawCurve, so those
        /// two calls must see the same value.
        /// </summary>
        public virtual string SpecName
        {
            get
            {
                return "SLS";
            }
        }
        /// <summary>
        /// Holds the previous rd.Counter. Because it starts at -1, the first packet triggers
        /// AutoGain only if its counter is below -1.
        /// </summary>
        private int lastCounter = -1;
        /// <summary>
        /// Set only by RealClose; without it FormClosing cancels a user close.
        /// </summary>
        private bool realClose;
        /// <summary>
        /// After AutoGain sends a gain, this makes its next qualifying call return without acting,
        /// so the gain changes at most on every other counter drop.
        /// </summary>
        private bool gainJustSet;
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Holds the curve and the eight selection boxes. Box i corresponds to tab i and to
        /// IntSums[i].
        /// </summary>
        protected ZedGraph.ZedGraphCursorControl GraphControl;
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
        /// InitializeComponent must run first, because everything after it touches the controls. If
        /// the config file is missing or fails to load, the defaults created below stay in use.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SGSL_2_Form()
        {
            InitializeComponent();

            Text = SpecName;

            SGSL2Plugin_Config config = new SGSL2Plugin_Config();

            try
            {
                if (File.Exists(ConfigFile))
                    config = XmlSerrializedObject.FromFile<SGSL2Plugin_Config>(ConfigFile);
            }
            catch
            {
            }

            // NumericUpDown throws if the value lies outside its 1..100 range, so a stored value
            // outside it stops construction here.
            Nakopl_numericUpDown.Value = config.Nakopl;
            // Pushes the loaded value to the registrator and sizes the progress bar before any
            // data arrives.
            SetNakoplTime();

            dGain_label.Text = "";

            GraphControl.GraphPane.IsFontsScaled = false;
            GraphControl.GraphPane.Title.IsVisible = false;
            GraphControl.GraphPane.XAxis.Title.IsVisible = false;
            GraphControl.GraphPane.YAxis.Title.Text = "";
            // The X range matches the 1024 bins of CurrentSpec.
            GraphControl.GraphPane.XAxis.Scale.Max = 1024;

            GraphControl.AddCurve(SpecName, 1024, System.Drawing.Color.Black);

            // Each box gets a hidden label, linked through Tag2, and a tab, linked through
            // page.Tag. Saved window i supplies X1 from Point.X and X2 from Point.Y; boxes beyond
            // the saved count keep the 0..200 default.
            for (int i = 0; i < 8; i++)
            {
                ZedGraph.SelectionBox box = new ZedGraph.SelectionBox(0, 200, ColorCollection.GetColor(i + 1));

                if (i < config.Windows.Count)
                {
                    box.X1 = config.Windows[i].X;
                    box.X2 = config.Windows[i].Y;
                }

                box.Location.Y1 = 15000;
                box.Location.Height = 30000;

                GraphControl.AddSelection(box);

                Label label = new Label();
                box.Tag2 = label;
                label.Visible = false;
                label.AutoSize = true;
                Windows_groupBox.Controls.Add(label);

                // Tabs are added in the same order as the boxes, so a tab index can be used
                // directly as a selection index in tabControl_Selected.
                TabPage page = new TabPage((i + 1).ToString());
                page.Tag = box;
                page.ForeColor = box.Color;

                SelectionSettingControl settings = new SelectionSettingControl(box, "Окно " + (i + 1).ToString());
                page.Controls.Add(settings);

                tabControl.TabPages.Add(page);
            }

            if (GraphControl.Selections.Length != 0)
                GraphControl.SelectionIndex = 0;

            UpdateSelectionControls();
            UpDateTrackbars();
        }


        /// <summary>
        /// For each of the eight boxes, the bounds are ordered so a right-to-left drag works, then
        /// the bins in the half-open range start..end-1 that fall inside the array are summed. For
        /// example, X1=120.7 and X2=100.2 give start 100 and end 120, which sums bins 100 to 119.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CalcSelections()
        {
            ZedGraph.SelectionBox b;

            if (GraphControl.Selections.Length == 0)
            {
                return;
            }

            for (int i2 = 0; i2 < 8; i2++)
            {
                b = (ZedGraph.SelectionBox)GraphControl.Selections[i2];

                int start = (int)Math.Min(b.X1, b.X2);
                int end = (int)Math.Max(b.X1, b.X2);

                IntSums[i2] = 0;

                for (int i3 = start; i3 < end; i3++)
                {
                    if (i3 < 0) continue;
                    if (i3 >= CurrentSpec.Length) continue;
                    IntSums[i2] += CurrentSpec[i3];
                }

                // Dividing by the Nakopl value (1 at minimum) puts every window on the same
                // per-unit scale as the whole-spectrum sum in ChannelsCalculated.
                IntSums[i2] /= (float)Nakopl_numericUpDown.Value;

                // A zero-width window gives 0/0, which is NaN; AutoGain treats NaN as balanced.
                IntAvg[i2] = IntSums[i2] / (end - start);

                if (!(b.Tag2 is Label))
                {
                    continue;
                }

                Label t;

                t = (System.Windows.Forms.Label)b.Tag2;

                // Equals end - start, because start is never greater than end.
                int d = Math.Abs(start - end);

                string s = "Опт.Зн(I:" + (i2 + 1).ToString() +
                "):" + start + " :: " + end + " Раз[" + d + "]:" + IntSums[i2].ToString("f3");

                // The bracketed per-bin mean is appended only for non-empty windows.
                if (d > 0)
                    s+="[" + (IntSums[i2] / d).ToString("f3") + "]";

                t.Text = s;

                t.Font = new Font("Verdana", 8, FontStyle.Bold);
                t.ForeColor = b.Color;
                // The labels form two columns of four rows. For example, i2=5 gives Top 36 and
                // Left 300.
                t.Top = 16 + (i2 % 4) * 20;
                t.Left = 10 + (i2 / 4) * 290;
                t.Visible = true;
            }
        }


        /// <summary>
        /// Writes the eight window sums under keys that end in the window number, plus the
        /// whole-spectrum sum. Each key is added or overwritten, so repeated calls on the same data
        /// object do not throw on a duplicate key.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ChannelsCalculated(Brideno.RegistredData data)
        {
            double ch1 = 0.0;

            for (int i=0; i < 8; i++)
            {
                string s1="Сумма (Т" + (i + 1);

                if (!data.Chanels.ContainsKey(s1))
                    data.Chanels.Add(s1, IntSums[i]);
                else data.Chanels[s1] = IntSums[i];
            }

            ch1 = 0;

            for (int i = 0; i < CurrentSpec.Length; i++)
            {
                ch1 += CurrentSpec[i];
            }

            // Scaled the same way as the window sums so the two can be compared.
            ch1 /= (float)Nakopl_numericUpDown.Value;

            string s = "Сумма (Ш)";

            if(!data.Chanels.ContainsKey(s))
             data.Chanels.Add(s, ch1);
            else data.Chanels[s] = ch1;

        }

        /// <summary>
        /// Copies channel 0 of the device's gain and threshold onto the trackbars, scaled by 10 and
        /// by 100: a gain of 2.5 becomes 25. This only sets Value, which does not raise Scroll, so
        /// no command is sent back to the device.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void UpDateTrackbars()
        {
            if (Registrator.CurrentConnected)
            if(Registrator.Current is VulcanRegistrator)
            {
                VulcanRegistrator r = Registrator.Current as VulcanRegistrator;

                Gain1_trackBar.Value = (int)((((VulcanRegistratorBase)r).CurrentGain[0]) * 10f);
                Porog1_trackBar.Value = (int)((((VulcanRegistratorBase)r).CurrentPorog[0]) * 100f);
            }
        }

        /// <summary>
        /// The offset into rd.DataB where bin 0 starts. With a shift of 16, CurrentSpec[0] would be
        /// DataB[16]; bins past the end of DataB stay 0.
        /// </summary>
        protected virtual int SpecShift
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Shows the cursor's X and its Y truncated to an int. An X outside the array leaves the
        /// previous text as it is; the placeholder appears only when there is no cursor or no
        /// spectrum.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpDateCursor()
        {
            if (GraphControl.CurrentCursor != null)
            {
                if (CurrentSpec != null)
                {
                    int x = (int)GraphControl.CurrentCursor.Location.X;

                    if (x >= 0 && x < CurrentSpec.Length)
                    {
                        string s = "X:" + x.ToString() +
                            " Y:" + ((int)CurrentSpec[x]).ToString();


                        Cursor_label.Text = s;
                    }
                    return;
                }
            }

            Cursor_label.Text = "X:__; Y:__";
        }

        /// <summary>
        /// The progress bar follows rd.Counter only while the counter is within 0..Maximum.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void OnData(Brideno.RegData rd)
        {
            if (rd.Counter >= 0 && rd.Counter <= progressBar.Maximum)
                progressBar.Value = rd.Counter;

            if (rd.HasNewData)
            {
                CurrentSpec = new float[1024];

                for (int i = 0; i < 1024; i++)
                    if (i + SpecShift < rd.DataB.Length)
                        CurrentSpec[i] = (float)rd.DataB[i + SpecShift];

                GraphControl.DrawCurve(SpecName, CurrentSpec);

                GraphControl.UpdateCurves();
                // Must run before AutoGain, which reads the IntAvg values computed here.
                CalcSelections();

                // Gain is reconsidered only when the counter falls below its last value, not on
                // every packet.
                if (rd.Counter < lastCounter)
                {
                    AutoGain();
                    UpDateTrackbars();
                }
            }

            // Updated on every packet, with or without new data.
            lastCounter = rd.Counter;
            UpDateCursor();
        }

        /// <summary>
        /// AutoGain sends a new gain only if it is above MinGain and at most MaxGain; both are
        /// virtual so derived forms can change the bounds.
        /// </summary>
        protected virtual float MinGain
        {
            get
            {
                return 0;
            }
        }

        protected virtual float MaxGain
        {
            get
            {
                return 10;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void AutoGain()
        {
            // Koef is taken as a percentage: the default of 10 gives a dead band of 0.1.
            double k = ((double)Koef_numericUpDown.Value);

            double int1 = IntAvg[0];
            double int2 = IntAvg[1];

            // Relative imbalance of windows 1 and 2, in -1..1 for positive averages. Averages 60
            // and 40 give 0.2; with Koef 10 the dead band is 0.1, so gain moves up. When both
            // averages are 0 the result is NaN, which is treated as inside the dead band.
            double d = (int1 - int2) / (int1 + int2);

            if (double.IsNaN(d) || Math.Abs(d) <= k / 100)
            {
                dGain_label.Text = "";
                return;
            }

            // A positive d means window 1 exceeds window 2, so the gain moves up.
            int i = d > 0 ? 1 : -1;

            dGain_label.Text = d > 0 ? "Добавить Ig" : "Убавить Ig";

            if (!AutoGain_checkBox.Checked)
                return;

            if (gainJustSet)
            {
                gainJustSet = false;
                return;
            }

            if (!Registrator.CurrentConnected)
                return;

            // Example: gain 1.0, step 0.025 and d > 0 give g2 = 1.025, which is sent. A g2 of 0 or
            // less, or above 10, sends nothing and leaves gainJustSet unchanged.
            if (Registrator.Current is VulcanRegistrator)
            {
                float dg = (float)GainStep_numericUpDown.Value;

                float g = GetCurrentGain();

                float g2 = g + ((float)(dg * (i)));

                if (g2 <= MinGain)
                {
                    return;
                }

                if (g2 <= MaxGain)
                {
                    SetGain(g2);

                    dGain_label.Text = d > 0 ? "Ig+" : "Ig-";
                    dGain_label.Text = dGain_label.Text + " [" + dg.ToString() + " => " + g2.ToString("f2") + "]";

                    gainJustSet = true;
                }
                else return;
            }
        }

        /// <summary>
        /// Sends the same command, with leading element 1, as the gain trackbar's Scroll handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SetGain(float g)
        {
            ((Registrator)Brideno.Registrator.Current).PerformComand(new Brideno.RegCommand(Brideno.RegCommandType.RCM_SET_GAIN, new decimal[] { 1, (decimal)g }), null);
        }

        /// <summary>
        /// Called from AutoGain only after it has checked that the current registrator is a
        /// VulcanRegistrator.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual float GetCurrentGain()
        {
            VulcanRegistrator r = Brideno.Registrator.Current as VulcanRegistrator;
            return r.CurrentGain[0];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SGSL_2_Form_Load(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// The progress-bar maximum is the value times 40, truncated to an int: 2.5 gives 100 and
        /// 1.01 gives 40. The same product is sent as the first SendParam argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SetNakoplTime()
        {
            decimal t = Nakopl_numericUpDown.Value * 40;
            progressBar.Maximum = ((int)t);
            Brideno.Registrator.SendParam(t, 0, 0);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetNakopl_button_Click(object sender, System.EventArgs e)
        {
            SetNakoplTime();
        }
        /// <summary>
        /// Collapses every window to 0..0, so the next CalcSelections gives zero sums and NaN
        /// averages.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ClearSelections_button_Click(object sender, System.EventArgs e)
        {
            for (int i = 0; i < 8; i++)
            {
                ((ZedGraph.SelectionBox)GraphControl.Selections[i]).X1 = 0;
                ((ZedGraph.SelectionBox)GraphControl.Selections[i]).X2 = 0;
            }

            UpdateSelectionControls();

            tabControl.TabIndex = 0;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void groupBox1_Enter(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Sends the trackbar value divided by 100 (for example, 250 becomes 2.50). It runs only on
        /// user Scroll, so programmatic updates from UpDateTrackbars send nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Porog1_trackBar_Scroll(object sender, EventArgs e)
        {
            if (Registrator.CurrentConnected)
                if (Registrator.Current is VulcanRegistrator)
                {
                    decimal v = ((decimal)Porog1_trackBar.Value) / 100M;

                    ((Registrator)Registrator.Current).PerformComand(new Brideno.RegCommand(Brideno.RegCommandType.RCM_SET_PAROG, new decimal[] { 1, v }), null);
                }
        }

        /// <summary>
        /// The trackbar value divided by 10 goes out as the gain: 25 becomes 2.5.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Gain1_trackBar_Scroll(object sender, EventArgs e)
        {
            if (Registrator.CurrentConnected)
                if (Registrator.Current is VulcanRegistrator)
                {
                    decimal v = ((decimal)Gain1_trackBar.Value) / 10M;

                    ((Registrator)Registrator.Current).PerformComand(new Brideno.RegCommand(Brideno.RegCommandType.RCM_SET_GAIN, new decimal[] { 1, v }), null);
                }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GraphControl_Click(object sender, System.EventArgs e)
        {

        }
        /// <summary>
        /// Refreshes every tab's window editor from its box, then redraws the graph.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateSelectionControls()
        {
            foreach (System.Windows.Forms.TabPage i in tabControl.TabPages)
            {
                foreach (Control c in i.Controls)
                {
                    if (c is Brideno.Plugins.SelectionSettingControl)
                    {
                        ((Brideno.Plugins.SelectionSettingControl)c).UpdateValues();
                    }

                }
            }

            GraphControl.UpdateCurves();
        }
        /// <summary>
        /// Relies on tab i holding box i, as the constructor builds them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void tabControl_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
        {
            if (GraphControl.Selections.Length == 0) return;

            GraphControl.SelectionIndex = e.TabPageIndex;
        }
        /// <summary>
        /// Keeps the tab editors in step when a box is dragged on the graph.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GraphControl_SelectionBoxChanged(object sender, System.EventArgs e)
        {
            UpdateSelectionControls();
        }
        /// <summary>
        /// The flag must be set before Close, so that FormClosing lets this close through and saves
        /// the config.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void RealClose()
        {
            realClose = true;
            Close();
        }

        /// <summary>Shows the tool's six 32-bit readings in the window title.</summary>
        public void SetValues(int ри, int псд, int осд, int зсд, int с, int ф)
        {
            Text = SpecName + "  РИ:" + ри + " ПСД:" + псд + " ОСД:" + осд + " ЗСД:" + зсд + " С:" + с + " Ф:" + ф;
        }

        /// <summary>
        /// Only a user-initiated close is cancelled; other close reasons, or RealClose, fall
        /// through and save. Bounds are truncated to ints in the same X1/X2-to-Point layout that
        /// the constructor reads.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SGSL_2_Form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (!realClose)
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    return;
                }
            }

            SGSL2Plugin_Config c = new SGSL2Plugin_Config();

            c.Nakopl = Nakopl_numericUpDown.Value;

            for (int i = 0; i < 8; i++)
            {
                System.Drawing.Point p = new System.Drawing.Point();

                p.X = (int)((ZedGraph.SelectionBox)GraphControl.Selections[i]).X1;
                p.Y = (int)((ZedGraph.SelectionBox)GraphControl.Selections[i]).X2;

                c.Windows.Add(p);
            }

            c.Save(ConfigFile);
        }

        /// <summary>
        /// Wired to ValueChanged on both trackbars, so a change to either one refreshes both
        /// labels: 25 shows "2.5" and 100 shows "1.00".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void Gain1_trackBar_ValueChanged(object sender, EventArgs e)
        {
            Gain_label.Text = ((float)Gain1_trackBar.Value / 10f).ToString("f1");
            Porog_label.Text = ((float)Porog1_trackBar.Value / 100f).ToString("f2");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GraphControl_CursorWasSet(object sender, ZedGraph.ZedGraphCursorSetEventArgs e)
        {
            UpDateCursor();
        }
        /// <summary>
        /// Restores the same placeholder that UpDateCursor uses when there is no cursor.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GraphControl_CursorRemoved(object sender, System.EventArgs e)
        {
            {
                Cursor_label.Text = "X:__; Y:__";
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AutoGain_checkBox_CheckedChanged(object sender, System.EventArgs e)
        {

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout and event wiring. The trackbar group is hidden. The gain step spans
        /// 0.001 to 1 with a default of 0.025, Koef spans 1 to 100 with a default of 10, and Nakopl
        /// has a minimum of 1 and two decimals.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SGSL_2_Form));
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Gain_label = new System.Windows.Forms.Label();
            this.GraphControl = new ZedGraph.ZedGraphCursorControl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.GainStep_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.Koef_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.dGain_label = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.Nakopl_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.SetNakopl_button = new System.Windows.Forms.Button();
            this.Windows_groupBox = new System.Windows.Forms.GroupBox();
            this.ClearSelections_button = new System.Windows.Forms.Button();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.Porog1_trackBar = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.Porog_label = new System.Windows.Forms.Label();
            this.Gain1_trackBar = new System.Windows.Forms.TrackBar();
            this.AutoGain_checkBox = new System.Windows.Forms.CheckBox();
            this.Cursor_label = new System.Windows.Forms.Label();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Nakopl_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog1_trackBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gain1_trackBar)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Koef_numericUpDown)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GainStep_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label7
            // 
            this.label7.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label7.Location = new System.Drawing.Point(4, 189);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(77, 17);
            this.label7.TabIndex = 23;
            this.label7.Text = "Gain (Log.)";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.Gain_label);
            this.groupBox1.Controls.Add(this.Porog_label);
            this.groupBox1.Controls.Add(this.Porog1_trackBar);
            this.groupBox1.Controls.Add(this.Gain1_trackBar);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Location = new System.Drawing.Point(701, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(87, 353);
            this.groupBox1.TabIndex = 24;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // Gain_label
            // 
            this.Gain_label.AutoSize = true;
            this.Gain_label.Location = new System.Drawing.Point(27, 337);
            this.Gain_label.Name = "Gain_label";
            this.Gain_label.Size = new System.Drawing.Size(13, 13);
            this.Gain_label.TabIndex = 24;
            this.Gain_label.Text = "0";
            this.Gain_label.Visible = false;
            // 
            // GraphControl
            // 
            this.GraphControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GraphControl.CurrentCursor = null;
            this.GraphControl.CursorEnabled = true;
            this.GraphControl.CursorModiferKeys = System.Windows.Forms.Keys.None;
            this.GraphControl.CursorRemoveOnDBClick = true;
            this.GraphControl.EditModifierKeys = System.Windows.Forms.Keys.None;
            this.GraphControl.IsEnableHWhellZoom = false;
            this.GraphControl.IsEnableVWhellZoom = true;
            this.GraphControl.Location = new System.Drawing.Point(12, 12);
            this.GraphControl.Name = "GraphControl";
            this.GraphControl.NextSelectionEveryTime = false;
            this.GraphControl.PanButtons = System.Windows.Forms.MouseButtons.Middle;
            this.GraphControl.PanButtons2 = System.Windows.Forms.MouseButtons.None;
            this.GraphControl.PanModifierKeys = System.Windows.Forms.Keys.None;
            this.GraphControl.ScrollMaxX = 0D;
            this.GraphControl.ScrollMaxY = 0D;
            this.GraphControl.ScrollMaxY2 = 0D;
            this.GraphControl.ScrollMinX = 0D;
            this.GraphControl.ScrollMinY = 0D;
            this.GraphControl.ScrollMinY2 = 0D;
            this.GraphControl.SelectionIndex = -1;
            this.GraphControl.Size = new System.Drawing.Size(683, 355);
            this.GraphControl.TabIndex = 1;
            this.GraphControl.SelectionBoxChanged += new System.EventHandler<System.EventArgs>(this.GraphControl_SelectionBoxChanged);
            this.GraphControl.CursorWasSet += new System.EventHandler<ZedGraph.ZedGraphCursorSetEventArgs>(this.GraphControl_CursorWasSet);
            this.GraphControl.CursorRemoved += new System.EventHandler<System.EventArgs>(this.GraphControl_CursorRemoved);
            this.GraphControl.Click += new System.EventHandler(this.GraphControl_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.GainStep_numericUpDown);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.AutoGain_checkBox);
            this.groupBox2.Controls.Add(this.dGain_label);
            this.groupBox2.Controls.Add(this.Koef_numericUpDown);
            this.groupBox2.Location = new System.Drawing.Point(226, 373);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(378, 67);
            this.groupBox2.TabIndex = 28;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Авторегулировка";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(281, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(27, 13);
            this.label3.TabIndex = 30;
            this.label3.Text = "Шаг";
            // 
            // GainStep_numericUpDown
            // 
            this.GainStep_numericUpDown.DecimalPlaces = 3;
            this.GainStep_numericUpDown.Location = new System.Drawing.Point(314, 42);
            this.GainStep_numericUpDown.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.GainStep_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.GainStep_numericUpDown.Name = "GainStep_numericUpDown";
            this.GainStep_numericUpDown.Size = new System.Drawing.Size(52, 20);
            this.GainStep_numericUpDown.TabIndex = 29;
            this.GainStep_numericUpDown.Value = new decimal(new int[] {
            25,
            0,
            0,
            196608});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(159, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(149, 13);
            this.label2.TabIndex = 28;
            this.label2.Text = "Коэффцт точности слежения";
            // 
            // Koef_numericUpDown
            // 
            this.Koef_numericUpDown.Location = new System.Drawing.Point(314, 19);
            this.Koef_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Koef_numericUpDown.Name = "Koef_numericUpDown";
            this.Koef_numericUpDown.Size = new System.Drawing.Size(45, 20);
            this.Koef_numericUpDown.TabIndex = 27;
            this.Koef_numericUpDown.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // dGain_label
            // 
            this.dGain_label.AutoSize = true;
            this.dGain_label.Location = new System.Drawing.Point(6, 44);
            this.dGain_label.Name = "dGain_label";
            this.dGain_label.Size = new System.Drawing.Size(54, 13);
            this.dGain_label.TabIndex = 26;
            this.dGain_label.Text = "Убавить G";
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBox3.Controls.Add(this.progressBar);
            this.groupBox3.Controls.Add(this.SetNakopl_button);
            this.groupBox3.Controls.Add(this.Nakopl_numericUpDown);
            this.groupBox3.Location = new System.Drawing.Point(12, 373);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(208, 67);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Накопление";
            // 
            // Nakopl_numericUpDown
            // 
            this.Nakopl_numericUpDown.DecimalPlaces = 2;
            this.Nakopl_numericUpDown.Location = new System.Drawing.Point(6, 21);
            this.Nakopl_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Nakopl_numericUpDown.Name = "Nakopl_numericUpDown";
            this.Nakopl_numericUpDown.Size = new System.Drawing.Size(63, 20);
            this.Nakopl_numericUpDown.TabIndex = 2;
            this.Nakopl_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.progressBar.Location = new System.Drawing.Point(6, 47);
            this.progressBar.Maximum = 40;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(196, 14);
            this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 9;
            // 
            // SetNakopl_button
            // 
            this.SetNakopl_button.Location = new System.Drawing.Point(122, 16);
            this.SetNakopl_button.Name = "SetNakopl_button";
            this.SetNakopl_button.Size = new System.Drawing.Size(80, 23);
            this.SetNakopl_button.TabIndex = 5;
            this.SetNakopl_button.Text = "Установить";
            this.SetNakopl_button.UseVisualStyleBackColor = true;
            this.SetNakopl_button.Click += new System.EventHandler(this.SetNakopl_button_Click);
            // 
            // Windows_groupBox
            // 
            this.Windows_groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.Windows_groupBox.Location = new System.Drawing.Point(12, 446);
            this.Windows_groupBox.Name = "Windows_groupBox";
            this.Windows_groupBox.Size = new System.Drawing.Size(592, 101);
            this.Windows_groupBox.TabIndex = 10;
            this.Windows_groupBox.TabStop = false;
            this.Windows_groupBox.Text = "Режим Окно";
            // 
            // ClearSelections_button
            // 
            this.ClearSelections_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ClearSelections_button.Location = new System.Drawing.Point(713, 417);
            this.ClearSelections_button.Name = "ClearSelections_button";
            this.ClearSelections_button.Size = new System.Drawing.Size(75, 23);
            this.ClearSelections_button.TabIndex = 0;
            this.ClearSelections_button.Text = "Очистить";
            this.ClearSelections_button.UseVisualStyleBackColor = true;
            this.ClearSelections_button.Click += new System.EventHandler(this.ClearSelections_button_Click);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl.Location = new System.Drawing.Point(610, 446);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(178, 101);
            this.tabControl.TabIndex = 25;
            this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
            // 
            // Porog1_trackBar
            // 
            this.Porog1_trackBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Porog1_trackBar.Location = new System.Drawing.Point(24, 38);
            this.Porog1_trackBar.Maximum = 500;
            this.Porog1_trackBar.Name = "Porog1_trackBar";
            this.Porog1_trackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.Porog1_trackBar.Size = new System.Drawing.Size(45, 136);
            this.Porog1_trackBar.TabIndex = 11;
            this.Porog1_trackBar.TickFrequency = 50;
            this.Porog1_trackBar.Value = 100;
            this.Porog1_trackBar.Scroll += new System.EventHandler(this.Porog1_trackBar_Scroll);
            this.Porog1_trackBar.ValueChanged += new System.EventHandler(this.Gain1_trackBar_ValueChanged);
            // 
            // label1
            // 
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(6, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 17);
            this.label1.TabIndex = 12;
            this.label1.Text = "Порог U";
            // 
            // Porog_label
            // 
            this.Porog_label.AutoSize = true;
            this.Porog_label.Location = new System.Drawing.Point(27, 170);
            this.Porog_label.Name = "Porog_label";
            this.Porog_label.Size = new System.Drawing.Size(13, 13);
            this.Porog_label.TabIndex = 24;
            this.Porog_label.Text = "0";
            // 
            // Gain1_trackBar
            // 
            this.Gain1_trackBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Gain1_trackBar.Location = new System.Drawing.Point(22, 209);
            this.Gain1_trackBar.Maximum = 100;
            this.Gain1_trackBar.Name = "Gain1_trackBar";
            this.Gain1_trackBar.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.Gain1_trackBar.Size = new System.Drawing.Size(45, 136);
            this.Gain1_trackBar.TabIndex = 22;
            this.Gain1_trackBar.TickFrequency = 10;
            this.Gain1_trackBar.Value = 10;
            this.Gain1_trackBar.ValueChanged += new System.EventHandler(this.Gain1_trackBar_ValueChanged);
            this.Gain1_trackBar.Scroll += new System.EventHandler(this.Gain1_trackBar_Scroll);
            // 
            // AutoGain_checkBox
            // 
            this.AutoGain_checkBox.AutoSize = true;
            this.AutoGain_checkBox.Location = new System.Drawing.Point(6, 23);
            this.AutoGain_checkBox.Name = "AutoGain_checkBox";
            this.AutoGain_checkBox.Size = new System.Drawing.Size(76, 17);
            this.AutoGain_checkBox.TabIndex = 25;
            this.AutoGain_checkBox.Text = "Автомат.";
            this.AutoGain_checkBox.UseVisualStyleBackColor = true;
            this.AutoGain_checkBox.CheckedChanged += new System.EventHandler(this.AutoGain_checkBox_CheckedChanged);
            // 
            // Cursor_label
            // 
            this.Cursor_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cursor_label.AutoSize = true;
            this.Cursor_label.BackColor = System.Drawing.SystemColors.Control;
            this.Cursor_label.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Cursor_label.Location = new System.Drawing.Point(610, 375);
            this.Cursor_label.Name = "Cursor_label";
            this.Cursor_label.Size = new System.Drawing.Size(16, 16);
            this.Cursor_label.TabIndex = 29;
            this.Cursor_label.Text = "X:__; Y:__";
            // 
            // SGSL_2_Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 559);
            this.Controls.Add(this.Cursor_label);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.ClearSelections_button);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.Windows_groupBox);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.GraphControl);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SGSL_2_Form";
            this.Text = "Спектрограмма/Осциллограмма";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SGSL_2_Form_FormClosing);
            this.Load += new System.EventHandler(this.SGSL_2_Form_Load);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Nakopl_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Porog1_trackBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Gain1_trackBar)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Koef_numericUpDown)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.GainStep_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
