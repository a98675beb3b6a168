/*
 * Dialog form that edits a ColorScaleModel. The constructor connects the designer-built text boxes
 * and the scale view to one shared model. Each swatch button opens the shared color dialog preset
 * with the model's current color, and writes the choice back only when the user confirms with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalleTro.Ctrl
{
    internal sealed partial class ColorScaleEditor : Form
    {
        public ColorScaleModel Model { get; }

        public ColorScaleEditor() : this(new ColorScaleModel())
        {
        }

        public ColorScaleEditor(ColorScaleModel model)
        {
            // Controls must exist before the font and bindings below touch them. The
            // selected-value box and its color button are enabled only while the model reports a
            // selection, and the selected value is shown with two decimals.
            InitializeComponent();
            Font = SystemFonts.MessageBoxFont;
            Model = model;
            colorScaleView1.Model = model;
            Binding.TwoWay(tbMinValue, "Text", model, "MinValue");
            Binding.TwoWay(tbMaxValue, "Text", model, "MaxValue");
            Binding.OneWay(tbSelectedValue, "Enabled", model, "HasSelection");
            Binding.TwoWay(tbSelectedValue, "Text", model, "SelectedAmplitude", new StringFormatConverter("F2"));
            Binding.OneWay(btnSelectedColor, "Enabled", model, "HasSelection");
        }

        void btnMinColor_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = Model.MinColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
                Model.MinColor = colorDialog1.Color;
        }

        void btnMaxColor_Click(object sender, EventArgs e)
        {
            colorDialog1.Color = Model.MaxColor;
            if (colorDialog1.ShowDialog() == DialogResult.OK)
                Model.MaxColor = colorDialog1.Color;
        }

        void btnSelectedColor_Click(object sender, EventArgs e)
        {
            // With no selection, SelectedColor reads Transparent and its setter changes nothing,
            // so the dialog is not shown.
            if (Model.HasSelection)
            {
                colorDialog1.Color = Model.SelectedColor;
                if (colorDialog1.ShowDialog() == DialogResult.OK)
                    Model.SelectedColor = colorDialog1.Color;
            }
        }
    }
}
