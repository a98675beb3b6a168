/*
 * Shows one line curve as a table header cell. The top row holds the curve name and unit plus its
 * current value, and a bottom row holds ruler labels every 2 cm across the cell width. Render
 * rebuilds the content from Curve and UnitConvert, and it runs again on every resize. The Value
 * setter switches between the wide value label and the compact one. In light style (the config
 * flag or SmallMode) the cell drops bold and its border and draws a separator under the header in
 * OnPaint. A tooltip is rebuilt on each hover and disposed on leave.
 */
using Brideno.Registration;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Controls.Registration
{
    public class LineCurveHeaderCellControl : CurveTableCellBase
    {
        /// <summary>
        /// Writing this field directly skips the font update in the Selected setter; SetLightStyle
        /// reads it on the next Render.
        /// </summary>
        public bool _Selected;

        private ToolTip CurveTip;

        private System.ComponentModel.IContainer components;
        private MyLabel Value_label;
        private TableLayoutPanel Marks_tableLayoutPanel;
        private Panel MarksLeft_panel;
        private Panel Header_panel;
        private MyLabel Name_label;
        private MyLabel RigthMark_label;
        private MyLabel SmallModeValue_label;

        public LineCurveHeaderCellControl()
        {
            InitializeComponent();
            // InitializeComponent sets Size, which raises SizeChanged and so calls Render before
            // this assignment; Render's null check on UnitConvert makes that early call return.
            this.UnitConvert = new Brideno.Registration.UnitConvert();

            this.Name_label.Text = "";
            this.SmallModeValue_label.Text = "";
            this.RigthMark_label.Text = "";
            this.Value_label.Text = "";

            // SmallMode is still false at this point, so only the config flag decides here.
            if (LightStyle)
                SetLightStyle();
        }

        private bool LightStyle
        {
            get
            {
                return Reg3Config.Instance.HeaderLightStyle || SmallMode;
            }
        }

        /// <summary>
        /// Rebuilds the fonts without Bold, italic only for a selected cell, and removes the
        /// border; Render calls it each time in light style.
        /// </summary>
        private void SetLightStyle()
        {
            SetFontStyle(Name_label, _Selected ? FontStyle.Italic : FontStyle.Regular);
            SetFontStyle(SmallModeValue_label, FontStyle.Regular);
            SetFontStyle(Value_label, _Selected ? FontStyle.Italic : FontStyle.Regular);
            BorderStyle = BorderStyle.None;
       }

       private void SetFontStyle(Label label, FontStyle style)
       {
            // Builds a new Font with the same family and size, replacing every style flag with the
            // given one.
            label.Font = new Font(label.Font, style);
  
       }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (LightStyle)
            {
                // The separator runs under Header_panel, inset 2 px from each side, in the name
                // colour that Render sets to Curve.LineColor.
                e.Graphics.DrawLine(new Pen(Name_label.ForeColor), 2, Header_panel.Bottom, this.Width - 2, Header_panel.Bottom);
            }
        }

        public override bool SmallMode
        {
            get;
            set;
        }

        /// <summary>
        /// Fonts are rebuilt only when the value changes; outside light style Bold is kept, and
        /// Name_label and Value_label then share one Font instance.
        /// </summary>
        public override bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                var old = _Selected;
                _Selected = value;
                if (old != value)
                {
                    FontStyle style = _Selected ? FontStyle.Italic : FontStyle.Regular;
                    if (!LightStyle) style |= FontStyle.Bold;
                    Name_label.Font = Value_label.Font = new Font(Name_label.Font, style);
                }
            }
        }

        public override Curve Curve
        {
            get;
            set;
        }

        public UnitConvert UnitConvert { get; set; }

        public override string Value
        {
            get
            {
                if (!this.SmallMode)
                    return Value_label.Text;
                else
                    return SmallModeValue_label.Text;
            }
            set
            {
                // A narrow cell also uses the compact label, but the getter above checks only
                // SmallMode.
                if (this.SmallMode || this.SmallWidth)
                {
                    Value_label.Text = "";
                    Value_label.Visible = false;
                    SmallModeValue_label.Visible = true;
                    SmallModeValue_label.Text = value;

                    RigthMark_label.Visible = false;
                }
                else
                {
                    SmallModeValue_label.Text = "";
                    Value_label.Text = value;
                    Value_label.Visible = true;
                    SmallModeValue_label.Visible = false;
                    RigthMark_label.Visible = true;
                }
            }
        }

        private bool SmallWidth
        {
            get
            {
                // Width is in points; a width of 2 cm or less counts as narrow.
                return (UnitConvert.PointsToCM(Width) <= 2m);
            }
        }

        private void ClearMarks()
        {
            // ToArray snapshots the list before removal; SmallModeValue_label lives in the same
            // panel and is kept.
            foreach (Control c in MarksLeft_panel.Controls.Cast<Control>().Where(c => c != SmallModeValue_label).ToArray())
            {
                MarksLeft_panel.Controls.Remove(c);
                c.Dispose();
            }
        }

        public override void Render()
        {
            if (LightStyle)
            {
                SetLightStyle();
            }

            // The style is applied before this guard, so it takes effect even without a curve.
            if (this.IsDisposed || Curve == null || UnitConvert == null)
                return;

            Name_label.Text = Curve.Name;
            if (Curve.Unit.Trim().Length > 0)
                Name_label.Text += ", " + Curve.Unit;

            RigthMark_label.ForeColor =
            Name_label.ForeColor =
            Value_label.ForeColor =
            SmallModeValue_label.ForeColor = Curve.LineColor;

            // A narrow cell shows no ruler at all.
            if (SmallWidth)
            {
                ClearMarks();
                RigthMark_label.Visible = false;
                return;
            }

            if (SmallMode)
                return;

            this.SuspendLayout();

            // Worked example: at 7 cm, countInt = (int)3.5 + 1 = 4, and the remainder 1 gives 4
            // left marks at 0, 2, 4 and 6 cm with an empty right label; at 6 cm, countInt = 4 and
            // the remainder is 0, so there are 3 left marks and the fourth label goes to
            // RigthMark_label.
            decimal dMarkStep = 2m;
            int countInt = (int)(UnitConvert.PointsToCM(this.Width) / dMarkStep) + 1;

            MarksLeft_panel.SuspendLayout();
            ClearMarks();

            bool hasRightMark = UnitConvert.PointsToCM(this.Width) % dMarkStep != 0;
            int left_marks_count = hasRightMark ? countInt : countInt - 1;

            for (int i = 0; i < left_marks_count; i++)
            {
                Label mark = new Label()
                {
                    Text = Curve.GetRulerLabelText(i, countInt),
                    ForeColor = Curve.LineColor,
                    AutoSize = true,
                };
                mark.DoubleClick += DoDOubleClick;
                MarksLeft_panel.Controls.Add(mark);
                // The first mark is left-aligned; each other mark is centred on its tick.
                if (i > 0)
                    mark.Left = UnitConvert.CmToPoints(i * dMarkStep) - mark.Width / 2;
                else
                    mark.Left = 0;

                // When the right label carries the end value, the last left mark is hidden if it
                // is at least 1.25 cm wide (2 / 1.6) so the two do not overlap.
                if (i == left_marks_count - 1 && !hasRightMark && mark.Width >= UnitConvert.CmToPoints(dMarkStep / 1.6m))
                    mark.Visible = false;
            }

            MarksLeft_panel.ResumeLayout();

            RigthMark_label.Text = hasRightMark ? "" : Curve.GetRulerLabelText(countInt - 1, countInt);

            this.ResumeLayout();
        }


        private void TableHeaderElementControl_SizeChanged(object sender, EventArgs e)
        {
            Render();
        }

        /// <summary>
        /// Child labels forward double-clicks so that handlers on the cell itself fire.
        /// </summary>
        private void DoDOubleClick(object sender, EventArgs e)
        {
            OnDoubleClick(e);
        }

        protected void RemoveToolTIp()
        {
            if (CurveTip != null)
            {
                CurveTip.RemoveAll();
                CurveTip.Dispose();
                CurveTip = null;
            }
        }

        protected void OnHover(object sender, EventArgs e)
        {
            // The previous tip is disposed first so only one exists; it shows only for a non-empty
            // description, below the cell for 30 s.
            RemoveToolTIp();

            CurveTip = new ToolTip();
            CurveTip.ToolTipTitle = Curve.GetMethodName() + " '" + Curve.Name + "'";
            string curvedescr = Curve.GetDescription();

            if (curvedescr.Length > 0)
                CurveTip.Show(curvedescr, this, 3, this.Height - 3, 30000);
        }

        protected void OnLeave(object sender, EventArgs e)
        {
            RemoveToolTIp();
        }

        private void Name_label_Click(object sender, EventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Value_label = new MyLabel();
            this.Name_label = new MyLabel();
            this.Marks_tableLayoutPanel = new TableLayoutPanel();
            this.MarksLeft_panel = new Panel();
            this.SmallModeValue_label = new MyLabel();
            this.RigthMark_label = new MyLabel();
            this.Header_panel = new Panel();
            this.Marks_tableLayoutPanel.SuspendLayout();
            this.MarksLeft_panel.SuspendLayout();
            this.Header_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // Value_label
            // 
            this.Value_label.AutoSize = true;
            this.Value_label.Dock = DockStyle.Right;
            this.Value_label.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.Value_label.Location = new Point(165, 0);
            this.Value_label.Margin = new Padding(0);
            this.Value_label.Name = "Value_label";
            this.Value_label.Padding = new Padding(3, 0, 0, 0);
            this.Value_label.Size = new Size(30, 15);
            this.Value_label.TabIndex = 0;
            this.Value_label.Text = "0.0";
            this.Value_label.DoubleClick += new EventHandler(this.DoDOubleClick);
            this.Value_label.MouseLeave += new EventHandler(this.OnLeave);
            this.Value_label.MouseHover += new EventHandler(this.OnHover);
            // 
            // Name_label
            // 
            this.Name_label.AutoSize = true;
            this.Name_label.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.Name_label.Location = new Point(0, -1);
            this.Name_label.Margin = new Padding(0);
            this.Name_label.Name = "Name_label";
            this.Name_label.Size = new Size(45, 15);
            this.Name_label.TabIndex = 1;
            this.Name_label.Text = "Name";
            this.Name_label.Click += new EventHandler(this.Name_label_Click);
            this.Name_label.DoubleClick += new EventHandler(this.DoDOubleClick);
            this.Name_label.MouseLeave += new EventHandler(this.OnLeave);
            this.Name_label.MouseHover += new EventHandler(this.OnHover);
            // 
            // Marks_tableLayoutPanel
            // 
            this.Marks_tableLayoutPanel.ColumnCount = 2;
            this.Marks_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.Marks_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.Marks_tableLayoutPanel.Controls.Add(this.MarksLeft_panel, 0, 0);
            this.Marks_tableLayoutPanel.Controls.Add(this.RigthMark_label, 1, 0);
            this.Marks_tableLayoutPanel.Dock = DockStyle.Bottom;
            this.Marks_tableLayoutPanel.Location = new Point(0, 19);
            this.Marks_tableLayoutPanel.Margin = new Padding(0);
            this.Marks_tableLayoutPanel.Name = "Marks_tableLayoutPanel";
            this.Marks_tableLayoutPanel.RowCount = 1;
            this.Marks_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.Marks_tableLayoutPanel.Size = new Size(195, 13);
            this.Marks_tableLayoutPanel.TabIndex = 2;
            this.Marks_tableLayoutPanel.DoubleClick += new EventHandler(this.DoDOubleClick);
            // 
            // MarksLeft_panel
            // 
            this.MarksLeft_panel.Controls.Add(this.SmallModeValue_label);
            this.MarksLeft_panel.Dock = DockStyle.Fill;
            this.MarksLeft_panel.Location = new Point(0, 0);
            this.MarksLeft_panel.Margin = new Padding(0);
            this.MarksLeft_panel.Name = "MarksLeft_panel";
            this.MarksLeft_panel.Size = new Size(178, 13);
            this.MarksLeft_panel.TabIndex = 0;
            this.MarksLeft_panel.DoubleClick += new EventHandler(this.DoDOubleClick);
            // 
            // SmallModeValue_label
            // 
            this.SmallModeValue_label.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.SmallModeValue_label.AutoSize = true;
            this.SmallModeValue_label.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(204)));
            this.SmallModeValue_label.Location = new Point(0, -2);
            this.SmallModeValue_label.Name = "SmallModeValue_label";
            this.SmallModeValue_label.Size = new Size(80, 15);
            this.SmallModeValue_label.TabIndex = 1;
            this.SmallModeValue_label.Text = "SmallMode";
            this.SmallModeValue_label.DoubleClick += new EventHandler(this.DoDOubleClick);
            this.SmallModeValue_label.MouseLeave += new EventHandler(this.OnLeave);
            this.SmallModeValue_label.MouseHover += new EventHandler(this.OnHover);
            // 
            // RigthMark_label
            // 
            this.RigthMark_label.AutoSize = true;
            this.RigthMark_label.Dock = DockStyle.Right;
            this.RigthMark_label.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(204)));
            this.RigthMark_label.Location = new Point(181, 0);
            this.RigthMark_label.Margin = new Padding(3, 0, 1, 0);
            this.RigthMark_label.Name = "RigthMark_label";
            this.RigthMark_label.Size = new Size(13, 13);
            this.RigthMark_label.TabIndex = 1;
            this.RigthMark_label.Text = "0";
            this.RigthMark_label.DoubleClick += new EventHandler(this.DoDOubleClick);
            // 
            // Header_panel
            // 
            this.Header_panel.Controls.Add(this.Value_label);
            this.Header_panel.Controls.Add(this.Name_label);
            this.Header_panel.Dock = DockStyle.Top;
            this.Header_panel.Location = new Point(0, 0);
            this.Header_panel.Name = "Header_panel";
            this.Header_panel.Size = new Size(195, 18);
            this.Header_panel.TabIndex = 3;
            this.Header_panel.MouseLeave += new EventHandler(this.OnLeave);
            this.Header_panel.MouseHover += new EventHandler(this.OnHover);
            // 
            // LineCurveHeaderCellControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Controls.Add(this.Header_panel);
            this.Controls.Add(this.Marks_tableLayoutPanel);
            this.DoubleBuffered = true;
            this.Margin = new Padding(0);
            this.Name = "LineCurveHeaderCellControl";
            this.Size = new Size(195, 32);
            this.SizeChanged += new EventHandler(this.TableHeaderElementControl_SizeChanged);
            this.Marks_tableLayoutPanel.ResumeLayout(false);
            this.Marks_tableLayoutPanel.PerformLayout();
            this.MarksLeft_panel.ResumeLayout(false);
            this.MarksLeft_panel.PerformLayout();
            this.Header_panel.ResumeLayout(false);
            this.Header_panel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
