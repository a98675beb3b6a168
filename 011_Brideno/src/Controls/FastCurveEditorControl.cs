/*
 * Edits the mark settings of one line curve. The constructor maps the curve's type code to a label
 * and a set of region names, keeps its own LineCurve built from the argument, loads mark width,
 * height and style into the inputs, and hooks the argument's paint routine to the picture box.
 */
using Brideno.Registration;
using Brideno.Resources.Strings;
using System;
using System.Drawing;
using System.Windows.Forms;
using Vit.Db;
using Vit.Db.Module.Mark;

namespace Brideno.Controls
{
    public class FastCurveEditorControl : UserControl
    {
        /// <summary>
        /// Built from the constructor argument or the Curve setter; Dispose and the color overload
        /// act on this instance.
        /// </summary>
        LineCurve curve;
        string curveType;
        /// <summary>
        /// Stays null when the type code matches none of the four cases.
        /// </summary>
        string[] inputRegion;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelCurveType;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.NumericUpDown numericUpDownCurveWidth;
        private System.Windows.Forms.NumericUpDown numericUpDownMarkHeight;
        private System.Windows.Forms.NumericUpDown numericUpDownMarkWidth;
        private System.Windows.Forms.NumericUpDown numericUpDownMarkRange;
        private System.Windows.Forms.ComboBox comboBoxMarkStyle;
        /// <summary>
        /// The getter returns the held instance itself, while the setter stores a new LineCurve
        /// built from the value.
        /// </summary>
        public LineCurve Curve
        {
            get { return curve; }
            set { curve = new LineCurve(value); }
        }
        public FastCurveEditorControl(LineCurve c)
        {
            InitializeComponent();
            this.curveType = c.curveProperty.curveType;

            // "cr" and "cl" share one pair of regions and "ir" and "il" share four; only the label
            // tells positive from negative.
            switch (this.curveType)
            {
                case "cr":
                    {
                        inputRegion = new string[] { Dico.SearchInCurveRegion, Dico.BitCompareRegion };
                        labelCurveType.Text = Dico.InitialPositiveCurve;
                        break;
                    };

                case "ir":
                    {
                        inputRegion = new string[] { Dico.MeasureCurveRegion, Dico.DiscontinuityRegion, Dico.TensionRegion, Dico.RoundnessRegion };
                        labelCurveType.Text = Dico.PositiveInspectionCurve;
                        break;
                    };
                case "cl":
                    {
                        inputRegion = new string[] { Dico.SearchInCurveRegion, Dico.BitCompareRegion };
                        labelCurveType.Text = Dico.InitialNegativeCurve;
                        break;
                    };
                case "il":
                    {
                        inputRegion = new string[] { Dico.MeasureCurveRegion, Dico.DiscontinuityRegion, Dico.TensionRegion, Dico.RoundnessRegion };
                        labelCurveType.Text = Dico.NegativeInspectionCurve;
                        break;
                    };
                default:
                    {
                        break;
                    }
            }
            this.curve = new LineCurve(c);
            // The designer caps these inputs at 400 with a minimum of 0, and NumericUpDown throws
            // on values outside that range; the cast drops fractions, so 12.7 becomes 12.
            numericUpDownMarkWidth.Value = (int)c.markProperty.width;
            numericUpDownMarkHeight.Value = (int)c.markProperty.height;
            comboBoxMarkStyle.SelectedIndex = Convert.ToInt32(c.markProperty.type);
            // These steps use the argument c rather than this.curve, so the picture box paints
            // from the caller's instance.
            c.SetBitMap();
            this.ClientSize = c.measureImage.Size;
            this.pictureBox1.Paint += new PaintEventHandler(c.MarkPictureBox); 
        }

        /// <summary>
        /// Needs the constructor to have run, since curve is null before that.
        /// </summary>
        private void InitializeComponent(Color color)
        {
            curve.markMaterial.color = color;
        }
        public Control GetHeader()
        {
            return labelCurveType;
        }
        void ColorDialogMarkTemp_HelpRequest(object sender, EventArgs e)
        {
            // 帮助按钮
            MessageWindow msg = new MessageWindow();
            msg.QueryWindow(Dico.HelpInformationRegisterColor);
        }
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent always creates components, so every disposing call also frees
            // the held curve's image.
            if (disposing && (components != null))
            {
                //释放资源
                components.Dispose();
                curve.image.Dispose();
                curve.image = null;
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.labelCurveType = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.numericUpDownCurveWidth = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMarkHeight = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMarkWidth = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownMarkRange = new System.Windows.Forms.NumericUpDown();
            this.comboBoxMarkStyle = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            this.labelCurveType.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelCurveType.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelCurveType.Location = new System.Drawing.Point(0, 0);
            this.labelCurveType.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.labelCurveType.Size = new System.Drawing.Size(280, 32);
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.numericUpDownCurveWidth.Location = new System.Drawing.Point(0, 0);
            this.numericUpDownCurveWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownCurveWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownMarkHeight.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.numericUpDownMarkHeight.Size = new System.Drawing.Size(197, 26);
            this.numericUpDownMarkWidth.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.numericUpDownMarkWidth.Size = new System.Drawing.Size(197, 26);
            this.numericUpDownMarkRange.Maximum = new decimal(new int[] { 400, 0, 0, 0 });
            this.numericUpDownMarkRange.Size = new System.Drawing.Size(197, 26);
            this.comboBoxMarkStyle.Location = new System.Drawing.Point(0, 0);
            this.comboBoxMarkStyle.Size = new System.Drawing.Size(85, 20);
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.numericUpDownCurveWidth);
            this.Controls.Add(this.numericUpDownMarkHeight);
            this.Controls.Add(this.numericUpDownMarkWidth);
            this.Controls.Add(this.numericUpDownMarkRange);
            this.Controls.Add(this.comboBoxMarkStyle);
            this.Controls.Add(this.labelCurveType);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
