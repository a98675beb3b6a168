/*
 * Supplies a curve table header cell derived from CurveTableCellBase whose overridden properties
 * report fixed values and ignore assignments, while Render, the click, validation and hover
 * handlers and the Dispose override run no statements.
 */
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno.Controls.Registration
{
    public class LineCurveHeaderCellControl : CurveTableCellBase
    {
        private bool needRender;

        /// <summary>
        /// _Selected is separate from the Selected property, whose getter returns true whatever
        /// this field holds.
        /// </summary>
        public bool _Selected;
        private Curve curve;
        private UnitConvert unitConvert;

        private ToolTip toolTip1;
        private IContainer components;
        private MyLabel labelValue;
        private TableLayoutPanel tableLayoutValuePanel;
        private Panel panel2;
        private Panel panel1;
        private MyLabel label1;
        private MyLabel label2;
        private MyLabel label3;

        public LineCurveHeaderCellControl() : base()
        {
        }

        /// <summary>
        /// The setter discards its value, so assigning false and then reading SmallMode still
        /// yields true; Selected below behaves the same way.
        /// </summary>
        public override bool SmallMode { get => true; set { } }
        public override bool Selected { get => true; set { } }
        /// <summary>
        /// Curve, UnitConvert and Value getters return null no matter what was assigned before.
        /// </summary>
        public override Curve Curve { get => null; set { } }
        public UnitConvert UnitConvert { get => null; set { } }
        public override string Value { get => null; set { } }

        public override void Render()
        {
        }

        private void LabelValue_Click(object a, EventArgs b)
        {
        }

        private void ControlValue_Validated(object a, EventArgs b)
        {
        }

        protected void RemoveToolTIp()
        {
        }

        protected void OnHover(object sender, EventArgs e)
        {
        }

        protected void OnLeave(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
        }

        #region Code für Windows Form-Designer

        private void InitializeComponent()
        {
        }
        #endregion
    }
}
