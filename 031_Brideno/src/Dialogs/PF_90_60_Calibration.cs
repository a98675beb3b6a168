/*
 * Calibration dialog with three steps. OnData takes incoming depth records, shows the 60 R-curve
 * readings and, while recording, collects them along with the k_t channel. Start and Stop toggle
 * recording. Stop averages the collected frames into one of four radius/temperature result slots
 * chosen by the combo boxes, and averages temperature into T1 or T2. UpdateResults redraws the
 * status table and enables saving once all four slots and both temperatures are filled. Saving
 * writes per-curve constants for a user-entered serial number into a constants file, and the
 * closing handler asks before abandoning a running or unsaved calibration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Controls;
using Brideno.Registration;

namespace Brideno.Dialogs
{
    public partial class PF_90_60_Calibration : Form
    {

        /// <summary>
        /// Four result slots, one per radius/temperature mode. A null array means that mode has not
        /// been measured yet, and Save reads index i of each array for curve i.
        /// </summary>
        Dictionary<string, double[]> Res = new Dictionary<string, double[]>();
        /// <summary>
        /// Set when Stop stores new averages and cleared after a successful save. The closing
        /// handler asks before discarding while it is set.
        /// </summary>
        bool NotSaved;

        /// <summary>
        /// Number of curve positions, R1 through R60. It sets the frame length, the averaging loop
        /// and the number of curves saved.
        /// </summary>
        int LevCount = 60;

        /// <summary>
        /// Raw frames captured while recording, each LevCount long. Start clears them and Stop
        /// averages them per position.
        /// </summary>
        List<double[]> Frames = new List<double[]>();

        const string R1T1 = "R1, T= 20 C";
        const string R2T1 = "R2, T= 20 C";
        const string R1T2 = "R1, T=120 C";
        const string R2T2 = "R2, T=120 C";
        /// <summary>
        /// Averaged temperatures for the 20 C and 120 C modes. Zero means not yet measured, which
        /// UpdateResults and AllDone both rely on.
        /// </summary>
        double T1, T2;

        public PF_90_60_Calibration()
        {
            InitializeComponent();

            // All four keys are added up front as null, so the status table always lists every
            // mode as done or not done.
            Res.Add(R1T1, null);
            Res.Add(R2T1, null);
            Res.Add(R1T2, null);
            Res.Add(R2T2, null);
            Curves_1_30_label.Text = Curves_31_60_label.Text = "";

            // Index 0 gives Stop a defined radius and temperature mode even if the user never
            // touches the combo boxes.
            Rad_comboBox.SelectedIndex = 0;
            Temp_comboBox.SelectedIndex = 0;

            UpdateResults();

        }

        

        public void OnData(object sender, NewDataAtDepthEventArgs e)
        {
            // Records may still arrive after the form is closed, and writing to disposed labels
            // would throw.
            if (this.IsDisposed) return;

            double[] d = new double[LevCount];
            string s1 = "";
            string s2 = "";

            for (int i = 0; i < LevCount; i++)
            {
                string n = "R" + (i + 1).ToString();
                // A missing curve leaves its slot at 0, and that 0 still takes part in Stop's
                // averaging.
                if (e.Record.CurvesData.ContainsKey(n))
                {
                    d[i] = e.Record.CurvesData[n];
                    string s = "R" + (i + 1).ToString() + " = " + d[i].ToString("0.00") + "\r\n";
                    if (i < 30) s1 += s;
                    else s2 += s;
                }
            }

            // The labels are replaced only when both halves have at least one reading, so a record
            // carrying only some curves keeps the previous display.
            if (s1.Length > 0 && s2.Length > 0)
            {
                Curves_1_30_label.Text = s1;
                Curves_31_60_label.Text = s2;
            }

            if (Recording)
            {
                Frames.Add(d);
                // Temperature samples are added only when the record has k_t, so Frames and Temp
                // may differ in count.
                if (e.Record.Chanels.ContainsKey("k_t")) Temp.Add(e.Record.Chanels["k_t"]);
            }


        }

        void UpdateResults()
        {

            // The table is rebuilt from scratch on each call, so repeated updates never duplicate
            // rows.
            Results_tableLayoutPanel.Controls.Clear();
            Results_tableLayoutPanel.RowStyles.Clear();

            foreach (string n in Res.Keys)
            {
                string s = Res[n] == null ? "не выполнено" : "выполнено";
                System.Drawing.Color c = Res[n] == null ? Color.Red : Color.Green;
                SetResult(n, s, c);
            }

            if (T1 != 0) SetResult("T1", T1.ToString("0.00"), Color.Black);
            if (T2 != 0) SetResult("T2", T2.ToString("0.00"), Color.Black);

            Save_button.Enabled = AllDone;
        }

        /// <summary>
        /// Appends one auto-sized row showing the name and status text in the given colour.
        /// </summary>
        void SetResult(string name, string val, Color c)
        {
            ValueItemControl vic = new ValueItemControl() { Caption = name, Name = name, Value = val };
            vic.ForeColor = c;
            vic.BorderStyle = BorderStyle.None;

            vic.Dock = DockStyle.Top;
            Results_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            Results_tableLayoutPanel.Controls.Add(vic);
        }

        
        
        bool _Recording;
        bool Recording
        {
            get
            {
                return _Recording;
            }
            set
            {
                _Recording = value;
                Start_button.Text = Recording ? "Стоп" : "Старт";
                // Disabling the panel locks the radius and temperature choice, and Save, while
                // recording. Stop therefore files the averages under the mode that was active when
                // recording began.
                Main_panel.Enabled = !Recording;
                NowCalibrating_label.Visible = Recording;
            }
        }

        void Start()
        {
            Frames.Clear();
            Temp.Clear();
            Recording = true;
        }

        void Stop()
        {

            Recording = false;

            // If no frames were captured, nothing is stored and earlier results stay; only the
            // table is refreshed.
            if (Frames.Count > 0)
            {
                double[] val = new double[LevCount];

                // Each curve position is averaged over all frames. For example, readings of 1.0,
                // 1.2 and 1.4 at R5 give val[4] = 1.2.
                for (int i = 0; i < LevCount; i++)
                {
                    List<double> lst = new List<double>();
                    for (int j = 0; j < Frames.Count; j++)
                    {
                        lst.Add(Frames[j][i]);
                    }

                    val[i] = lst.Average();
                }

                // Combo index 0 means R1 and 20 C. Each of the four combinations maps to exactly
                // one slot, overwriting any earlier measurement in it.
                bool 
                    R1 = Rad_comboBox.SelectedIndex == 0,                    
                    Temp20grad = Temp_comboBox.SelectedIndex == 0;

                 
                if(R1 & Temp20grad)
                {
                    SetRes(R1T1, val);
                }
                else if(!R1 & Temp20grad)
                {
                    SetRes(R2T1, val);
                }
                else if(R1 && !Temp20grad)
                {
                    SetRes(R1T2, val);
                }
                else if(!R1 && !Temp20grad)
                {
                    SetRes(R2T2, val);
                }

                // Temperature index 0 stores the average in T1, otherwise in T2, matching the slot
                // chosen above.
                if(Temp.Count > 0)
                {
                    if(Temp20grad) T1 = Temp.Average();
                    else T2 = Temp.Average();
                }

                NotSaved = true;
            }

            UpdateResults();
        }

        void SetRes(string resName, double[] vals)
        {
            if (Res.ContainsKey(resName)) Res[resName] = vals;
            else Res.Add(resName, vals);
        }

        
        List<double> Temp = new List<double>();

        private void Start_button_Click(object sender, EventArgs e)
        {
            if (Recording) Stop(); else Start();
        }

        bool AllDone
        {
            get
            {
                bool b = true;
                // Every slot must be filled and both temperatures must be nonzero before saving is
                // allowed.
                foreach(double[] d in Res.Values)
                {
                    if(d == null) b = false;
                }
                return (b && T1 != 0 && T2 != 0);
            }
        }

        private void Save_button_Click(object sender, EventArgs e)
        {

            // Checked again at click time, alongside the button's enabled state.
            if(!AllDone) 
            {
                MessageBox.Show ("Не пройдены все шаги калибровки", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            GetStringDlg d = new GetStringDlg() { Text = "Укажите номер прибора" };

            if(d.ShowDialog() == DialogResult.OK)
            {


                string SerNum = d.Selected;
                string DevName =  "ПФТ-90-60";                
                // All serial numbers of this device share one file. An existing file is loaded
                // first so that entries for other serial numbers are kept.
                string fn = RegPaths.ConstPath + DevName + ".constants";

                ConstantsCollection cc;
                if (System.IO.File.Exists(fn)) cc = ConstantsCollection.FromFile(fn);
                else cc = new ConstantsCollection();



                // Each curve gets the key RT1..RT60, both reference radii and the four measured
                // values at its index; for example, RT5 takes element 4 of each result array.
                for (int i = 0; i < LevCount; i++)
                {
                    string curveKey = "RT" + (i + 1).ToString();
                    
                    double
                        R1 = (double)R1_numericUpDown.Value,
                        R2 = (double)R2_numericUpDown.Value;

          
                    CurveConstants ccur = null;
                    
                    if (ccur == null)
                    {
                        ccur = new CurveConstants(curveKey);
                    }
                    ccur.Collection.Add(new Constant("C_R1", R1));
                    ccur.Collection.Add(new Constant("C_R2", R2)); 


                    ccur.Collection.Add(new Constant("C_R120", Res[R1T1][i]));
                    ccur.Collection.Add(new Constant("C_R1120", Res[R1T2][i]));
                    ccur.Collection.Add(new Constant("C_R220", Res[R2T1][i]));
                    ccur.Collection.Add(new Constant("C_R2120", Res[R2T2][i]));

                    // Stored under the entered serial number, so each curve key is kept per device
                    // instance.
                    cc.SetCurveConstants(SerNum, ccur);
                }

                // A separate dT entry carries the two averaged temperatures.
                CurveConstants cct = new CurveConstants("dT");
                cct.Collection.Add(new Constant("C_T1", T1));
                cct.Collection.Add(new Constant("C_T2", T2));
                cc.SetCurveConstants(SerNum, cct);

                cc.Save(fn);

                NotSaved = false;
            }

        }

        private void NowCalibrating_label_Click(object sender, EventArgs e)
        {

        }

        private void PF_90_60_Calibration_FormClosing(object sender, FormClosingEventArgs e)
        {

            // The two checks run independently, so the user may see two prompts. Answering
            // anything but Yes to either one cancels the close.
            if (Recording && MessageBox.Show("Прекратить калибровку?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
                
            }

            if (NotSaved && MessageBox.Show("Выйти без сохранения результатов?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                e.Cancel = true;
            }
        }
    }
}
