/*
 * Shows one line curve's settings in a single row (name, colour swatch, scale start, scale factor,
 * track, width and source type) and writes edits straight back into the curve. Every numeric box
 * and the combo box share one handler that copies all control values into Curve. Clicking the
 * swatch picks a new line colour. GetHeader builds a matching row of captions, each placed over
 * the child control it describes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Brideno;
using Brideno.Registration;
using System.Linq;
using System.Collections.Generic;

namespace Brideno.Controls
{
    /// <summary>
    /// Compact one-row editor of a line curve's display settings.
    /// </summary>
    public class FastCurveEditorControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        LineCurve _Curve;
        public LineCurve Curve
        {
            get { return _Curve; }
            set { _Curve = value; }
        }

        /// <summary>
        /// Name of the reference entry that holds the source type. It is matched ignoring case,
        /// both in the curve's ReferInfo and in the reference dictionary.
        /// </summary>
        string IstTypeName = "тип источника";

        string[] Names = new string[] { "Имя кривой", "Цвет", "Начало отсчёта", "Цена деления", "Дорожка", "Толщина", "Тип источника" };
        public FastCurveEditorControl(LineCurve c)
        {
            // Column captions for GetHeader, in the same order in which InitializeComponent adds
            // the child controls.
            Names = new string[]{
                "Name".Loc("Имя кривой","Əyrinin adı"),
                "Color".Loc("Цвет"),
                "Scale start".Loc("Начало отсчёта","Hesablama"),
                "Scale factor".Loc("Цена деления","Şkala"),
                "Track".Loc("Дорожка","Yol"),
                "Width".Loc("Толщина","En"),
                "Source type".Loc("Тип источника","Mənbənin tipi")
            };
            InitializeComponent();
            Color_pictureBox.Image = new Bitmap(Color_pictureBox.Width, Color_pictureBox.Height);
            SetColor(c.LineColor);
            CurveName_label.Text = c.Name;
            UIUtils.SetValue(CountStart_numericUpDown, c.CountStart);
            UIUtils.SetValue(CountCost_numericUpDown, c.ValueCost);
            UIUtils.SetValue(Road_numericUpDown, c.Road);
            UIUtils.SetValue(Width_numericUpDown, c.LineWidth);
            ReferInfoData rid = c.ReferInfo.GetData(IstTypeName);
            if (rid != null)
                IstType_comboBox.Text = rid.Data;
            // The combo's choices come from the reference entry whose key matches IstTypeName
            // ignoring case. Without such an entry the list stays empty, though any stored text is
            // still shown.
            Dictionary<string, ReferEntry> dict = ReferEntry.GetEntries(RegPaths.CurveReferPath);
            foreach (string key in dict.Keys)
            {
                if (IstTypeName.Equals(key, StringComparison.OrdinalIgnoreCase))
                {
                    ReferEntry re = dict[key];
                    IstType_comboBox.Items.AddRange(re.Variants.ToArray());
                }
            }


            // Assigned only after the controls are loaded. Setting them fires their change
            // handlers, and while Curve is still null ControlToCurve returns early, so no
            // half-loaded values are written into the curve.
            _Curve = c;
        }

        private void ControlToCurve()
        {
            LineCurve c = Curve;
            if (c == null)
                return;
            
            c.CountStart = CountStart_numericUpDown.Value;
            c.ValueCost = CountCost_numericUpDown.Value;
            // Road and width are cast to int. Both boxes show no decimals, so their values are
            // whole.
            c.Road = (int)Road_numericUpDown.Value;
            c.LineWidth = (int)Width_numericUpDown.Value;
            // Updates every ReferInfo item whose name equals IstTypeName ignoring case. If none
            // exists, the combo text is not stored anywhere.
            foreach (ReferInfoData rid in c.ReferInfo.Data)
            {
                if (rid.Name.ToLower() == IstTypeName.ToLower())
                {
                    rid.Data = IstType_comboBox.Text;
                }
            }
        }


        void SetColor(Color c)
        {

            System.Drawing.Graphics.FromImage(Color_pictureBox.Image).Clear(c);
            Color_pictureBox.Invalidate();
        }

        private void numericUpDowns_ValueChanged(object sender, EventArgs e)
        {
            ControlToCurve();
        }

        private void Color_pictureBox_Click(object sender, EventArgs e)
        {
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == DialogResult.OK)
            {
                // The colour reaches the curve only here, since ControlToCurve does not touch
                // LineColor.
                Curve.LineColor = cd.Color;
                SetColor(cd.Color);
            }
        }


        public Control GetHeader()
        {
            Control c = new Control();
            c.Size = this.Size;
            // Adds one label per child control at that control's location, captioned by index into
            // Names. Controls past the end of Names get an empty label.
            for (int j = 0; j < this.Controls.Count; j++ )
            {
                Control ctrl = Controls[j];
                string s="";
                if(j < Names.Length)
                    s = Names[j];
                Label lab = new Label();
                lab.AutoSize = true;
                lab.Text = s;
                lab.Location = ctrl.Location;

                c.Controls.Add(lab);
                
            }
            
            return c;
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.CurveName_label = new System.Windows.Forms.Label();
            this.Color_pictureBox = new System.Windows.Forms.PictureBox();
            this.CountStart_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.CountCost_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Road_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.Width_numericUpDown = new System.Windows.Forms.NumericUpDown();
            this.IstType_comboBox = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.Color_pictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CountStart_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CountCost_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Road_numericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Width_numericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // CurveName_label
            // 
            this.CurveName_label.AutoSize = true;
            this.CurveName_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.CurveName_label.Location = new System.Drawing.Point(7, 5);
            this.CurveName_label.Name = "CurveName_label";
            this.CurveName_label.Size = new System.Drawing.Size(39, 13);
            this.CurveName_label.TabIndex = 0;
            this.CurveName_label.Text = "Name";
            // 
            // Color_pictureBox
            // 
            this.Color_pictureBox.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Color_pictureBox.Location = new System.Drawing.Point(159, 3);
            this.Color_pictureBox.Name = "Color_pictureBox";
            this.Color_pictureBox.Size = new System.Drawing.Size(31, 20);
            this.Color_pictureBox.TabIndex = 1;
            this.Color_pictureBox.TabStop = false;
            this.Color_pictureBox.Click += new System.EventHandler(this.Color_pictureBox_Click);
            // 
            // CountStart_numericUpDown
            // 
            this.CountStart_numericUpDown.DecimalPlaces = 2;
            this.CountStart_numericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.CountStart_numericUpDown.Location = new System.Drawing.Point(199, 3);
            this.CountStart_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.CountStart_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.CountStart_numericUpDown.Name = "CountStart_numericUpDown";
            this.CountStart_numericUpDown.Size = new System.Drawing.Size(81, 20);
            this.CountStart_numericUpDown.TabIndex = 2;
            this.CountStart_numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDowns_ValueChanged);
            // 
            // CountCost_numericUpDown
            // 
            this.CountCost_numericUpDown.DecimalPlaces = 2;
            this.CountCost_numericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.CountCost_numericUpDown.Location = new System.Drawing.Point(307, 4);
            this.CountCost_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.CountCost_numericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.CountCost_numericUpDown.Name = "CountCost_numericUpDown";
            this.CountCost_numericUpDown.Size = new System.Drawing.Size(82, 20);
            this.CountCost_numericUpDown.TabIndex = 2;
            this.CountCost_numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDowns_ValueChanged);
            // 
            // Road_numericUpDown
            // 
            this.Road_numericUpDown.Location = new System.Drawing.Point(412, 3);
            this.Road_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.Road_numericUpDown.Name = "Road_numericUpDown";
            this.Road_numericUpDown.Size = new System.Drawing.Size(49, 20);
            this.Road_numericUpDown.TabIndex = 2;
            this.Road_numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDowns_ValueChanged);
            // 
            // Width_numericUpDown
            // 
            this.Width_numericUpDown.Location = new System.Drawing.Point(478, 3);
            this.Width_numericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.Width_numericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Width_numericUpDown.Name = "Width_numericUpDown";
            this.Width_numericUpDown.Size = new System.Drawing.Size(47, 20);
            this.Width_numericUpDown.TabIndex = 2;
            this.Width_numericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.Width_numericUpDown.ValueChanged += new System.EventHandler(this.numericUpDowns_ValueChanged);
            // 
            // IstType_comboBox
            // 
            this.IstType_comboBox.FormattingEnabled = true;
            this.IstType_comboBox.Location = new System.Drawing.Point(544, 3);
            this.IstType_comboBox.Name = "IstType_comboBox";
            this.IstType_comboBox.Size = new System.Drawing.Size(151, 21);
            this.IstType_comboBox.TabIndex = 3;
            this.IstType_comboBox.TextChanged += new System.EventHandler(this.numericUpDowns_ValueChanged);
            // 
            // FastCurveEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.CurveName_label);
            this.Controls.Add(this.Color_pictureBox);
            this.Controls.Add(this.CountStart_numericUpDown);
            this.Controls.Add(this.CountCost_numericUpDown);
            this.Controls.Add(this.Road_numericUpDown);
            this.Controls.Add(this.Width_numericUpDown);
            this.Controls.Add(this.IstType_comboBox);
            this.Name = "FastCurveEditorControl";
            this.Size = new System.Drawing.Size(698, 27);
            ((System.ComponentModel.ISupportInitialize)(this.Color_pictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CountStart_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CountCost_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Road_numericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Width_numericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label CurveName_label;
        private PictureBox Color_pictureBox;
        private NumericUpDown CountStart_numericUpDown;
        private NumericUpDown CountCost_numericUpDown;
        private NumericUpDown Road_numericUpDown;
        private NumericUpDown Width_numericUpDown;
        private ComboBox IstType_comboBox;
    }
}
