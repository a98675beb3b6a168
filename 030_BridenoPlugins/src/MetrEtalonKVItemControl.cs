/*
 * A WinForms control for one measurement item that shows reference values, readings, their mean
 * relative deviation and a timestamp. The edit button opens a modal EtalonMeasurngKVForm, and on
 * OK its Etalons, Results and Time go through this control's property setters, which refresh the
 * labels, and are then written to user settings. LoadValues reads the same keys back, and Clear
 * nulls both arrays and saves. While the dialog is open, SetValue passes readings into it. Setters
 * depend on each other, so Etalons must be set before Values, and Values before Time.
 */
using Brideno;
using Brideno.Plugins.MetrEtalonGK;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class MetrEtalonKVItemControl : UserControl
    {
        int _ringsCount = 4;
        string _curveName;
        string _pltName;
        bool _complite = false;
        double[] _values=null;
        double[] _etalons = null;
        DateTime _time=new DateTime();
        /// <summary>
        /// The most recent dialog, kept so SetValue can reach it while it is still open.
        /// </summary>
        EtalonMeasurngKVForm _form=null;

        IContainer components = null;

        GroupBox gbHeader;
        Label label2;
        Label label1;
        Label lblEtalons;
        Label lblValues;
        Label lblDiff;
        Button btnEditVals;

        public MetrEtalonKVItemControl()
        {
            InitializeComponent();
        
        }
        public int RingsCount
        {
            get { return _ringsCount; }
            set { _ringsCount = value; }
        }
        public string CurveName
        {
            get { return _curveName; }
            set { _curveName = value; }
        }
        public string PltName
        {
            get { return _pltName; }
            set { _pltName = value; }
        }

        public string Caption
        {
            get { return gbHeader.Text; }
            set { gbHeader.Text = value; }
        }

        public bool Complited
        {
            get { return _complite; }
            set { _complite = value; }
        }

        public double[] Values
        {

            get { return _values; }
            set
            {
                _values = value;

                if (value != null)
                    lblValues.Text = DuplicateDotToValueString(value) + String.Format("k={0}", Diff);
                else     lblValues.Text = "-";
            }
        }
        public double[] Etalons
        {
            get { return _etalons; }
            set {
                _etalons = value;

                if (this.Etalons != null) lblEtalons.Text = this.EtalonsStr;
                else lblEtalons.Text="-";
            }
        }
        public string EtalonsStr
        {
            get
            {
                if (Etalons != null) return DuplicateDotToValueString(Etalons);
                else return "-";
            }
        }
        public string ValuesStr
        {
            get
            {
                if (Values != null) return DuplicateDotToValueString(Values);
                else return "-";
            }
        }
        string DuplicateDotToValueString(double[] data)
        {
            // Prints at most three decimals with the current culture's separator, so 1.23456
            // becomes "1.235" and 2.0 becomes "2".
            string mask = "0.###";
            return String.Join(";", data.Select(v => v.ToString(mask)).ToArray());
        }
        public DateTime Time
        {
            get { return _time; }
            set
            {
                 // The time is stored only when readings exist. Otherwise the label shows "-" and
                 // _time keeps its previous value.
                 if ((_values!=null))
                 {
                     _time = value;
                     lblDate.Text = TimeStr;
                 }
                 else lblDate.Text = "-";
            }
        }
        /// <summary>
        /// Mean of the per-ring percentage deviations |value-etalon|/etalon*100. For example,
        /// values {10.2, 9.9} against etalons {10, 10} give 2 and 1, so the result is 1.5. Returns
        /// NaN when either array is missing or their lengths differ.
        /// </summary>
        public double Diff
        {
            get
            {
                List<double> lst=null;
                int i=0;
                if (Values == null) return double.NaN;
                if ((Etalons==null) || (Values.Length!=Etalons.Length)) return double.NaN;
                if(Values!=null)
                {
                    lst=new List<double>();
                    for(i=0;i<Values.Length;i++)
                    {
                        lst.Add(Math.Abs(Values[i]-Etalons[i])/Etalons[i]*100);
                    }
                    if (lst.Count > 0)
                        return lst.Average();
                }

                return double.NaN;
            }
        }
        public string TimeStr
        {
            get 
            {
                DateTime tmp=_time;
                return tmp.ToShortDateString() + " " + tmp.ToLongTimeString();
            }
        }
        /// <summary>
        /// Ignored unless a dialog has been created and not yet disposed.
        /// </summary>
        public void SetValue(double val)
        {
            if((_form!=null)&&(!_form.IsDisposed))
            _form.SetValue(val);

        }
        private void btnEditVals_Click(object sender, EventArgs e)
        {
            _form = new EtalonMeasurngKVForm(CurveName, RingsCount);
            _form.Text = _form.Text + " " + Caption;
            if ( _form.ShowDialog()== System.Windows.Forms.DialogResult.OK)
            {
                // Etalons is set before Values so the k shown by the Values setter is computed
                // against the new etalons, and Values before Time so the time is accepted.
                Etalons = _form.Etalons;
                Values = _form.Results ;
                Time = _form.Time;
                SaveValuesChanged();
            }
        }
        string VarName
        {
            // Key prefix for user settings. For example, Name "item1", PltName "P", CurveName "C"
            // gives "item1;P;C;". Changing any of these makes earlier saved entries unreachable.
            get { return this.Name+";"+PltName+";" + CurveName+";"; }
        }
        /// <summary>
        /// Entries that are missing or of another type are skipped, so the current values stay.
        /// </summary>
        public void LoadValues()
        {
            Object o=null;
            o = Brideno.UserSettings.Get(VarName + "Etalons");
            if (o is double[]) Etalons = (double[])o;
            o = Brideno.UserSettings.Get(VarName + "Values");
            if (o is double[]) Values = (double[])o;
            o = Brideno.UserSettings.Get(VarName + "Time");
            if (o is DateTime) Time = (DateTime)o;
        
        }
        void SaveValuesChanged()
        {

  
            {
                // Time is saved as _time even when the Time setter did not store the new value.
                Brideno.UserSettings.Set(VarName + "Time",Time);
                Brideno.UserSettings.Set(VarName + "Values", Values);
                Brideno.UserSettings.Set(VarName + "Etalons", Etalons);
            }
         }
        public void Clear()
        {
            Etalons = null;
            Values = null;
            // Neither setter resets _time, so the following save still writes the earlier time.
            lblDate.Text = "-";
            SaveValuesChanged();
        }
        protected override  void  Dispose(bool  disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }
        
        private void  InitializeComponent()
        {
            this.gbHeader = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblEtalons = new System.Windows.Forms.Label();
            this.lblValues = new System.Windows.Forms.Label();
            this.lblDate = new System.Windows.Forms.Label();
            this.lblDiff = new System.Windows.Forms.Label();
            this.btnEditVals = new System.Windows.Forms.Button();
            this.gbHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbHeader
            // 
            this.gbHeader.Controls.Add(this.btnEditVals);
            this.gbHeader.Controls.Add(this.label1);
            this.gbHeader.Controls.Add(this.lblDiff);
            this.gbHeader.Controls.Add(this.label2);
            this.gbHeader.Controls.Add(this.lblEtalons);
            this.gbHeader.Controls.Add(this.lblValues);
            this.gbHeader.Controls.Add(this.lblDate);
            this.gbHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbHeader.Location = new System.Drawing.Point(0, 0);
            this.gbHeader.Name = "gbHeader";
            this.gbHeader.Size = new System.Drawing.Size(224, 201);
            this.gbHeader.TabIndex = 1;
            this.gbHeader.TabStop = false;
            this.gbHeader.Text = "-";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Эталоны";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 117);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(118, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "Показания";
            // 
            // lblEtalons
            // 
            this.lblEtalons.AutoSize = true;
            this.lblEtalons.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblEtalons.Location = new System.Drawing.Point(11, 88);
            this.lblEtalons.Name = "lblEtalons";
            this.lblEtalons.Size = new System.Drawing.Size(18, 16);
            this.lblEtalons.TabIndex = 1;
            this.lblEtalons.Text = "-";
            // 
            // lblValues
            // 
            this.lblValues.AutoSize = true;
            this.lblValues.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblValues.Location = new System.Drawing.Point(11, 130);
            this.lblValues.Name = "lblValues";
            this.lblValues.Size = new System.Drawing.Size(18, 16);
            this.lblValues.TabIndex = 1;
            this.lblValues.Text = "-";
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.lblDate.Location = new System.Drawing.Point(11, 46);
            this.lblDate.Name = "lblDate";
            this.lblDate.Size = new System.Drawing.Size(15, 13);
            this.lblDate.TabIndex = 0;
            this.lblDate.Text = "-";
            // 
            // lblDiff
            // 
            this.lblDiff.AutoSize = true;
            this.lblDiff.Location = new System.Drawing.Point(11, 33);
            this.lblDiff.Name = "lblDiff";
            this.lblDiff.Size = new System.Drawing.Size(99, 13);
            this.lblDiff.TabIndex = 4;
            this.lblDiff.Text = "Отклонение показаний";
            // 
            // btnEditVals
            // 
            this.btnEditVals.Location = new System.Drawing.Point(6, 172);
            this.btnEditVals.Name = "btnEditVals";
            this.btnEditVals.Size = new System.Drawing.Size(75, 23);
            this.btnEditVals.TabIndex = 6;
            this.btnEditVals.Text = "Ввод данных";
            this.btnEditVals.UseVisualStyleBackColor = true;
            this.btnEditVals.Click += new System.EventHandler(this.btnEditVals_Click);
            // 
            // MetrEtalonKVItemControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbHeader);
            this.Name = "MetrEtalonKVItemControl";
            this.Size = new System.Drawing.Size(224, 201);
            this.gbHeader.ResumeLayout(false);
            this.gbHeader.PerformLayout();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// The date label, filled by the Time setter and reset by Clear.
        /// </summary>
        Label lblDate;
    }
}
