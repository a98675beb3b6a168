/*
 * A Windows Forms dialog with seven numeric spinners and update and save buttons on panels. The
 * constructor runs designer setup and then gathers the seven spinners into one array in a fixed
 * order. Other code can then treat the spinners as indexed values. Dispose releases the designer
 * container along with the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class Mak9M220Clb_Form : Form
    {
        private int[] deviceIndexMap;

        private NumericUpDown[] Inclinometr;
        private IContainer components = null;
        private Button buttonUpdate;
        private Button buttonSave;
        private Panel panel;
        private NumericUpDown numericUpDown1;
        private NumericUpDown numericUpDown2;
        private NumericUpDown numericUpDown3;
        private NumericUpDown numericUpDown4;
        private NumericUpDown numericUpDown5;
        private NumericUpDown numericUpDown7;
        private NumericUpDown numericUpDown6;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Panel panelLabels;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Mak9M220Clb_Form()
        {
            // Must run before the array below is built, because the array copies the field
            // references as they stand at that moment; a control assigned to a field later would
            // not appear in the array.
            InitializeComponent();
            // The order is not the numbering of the fields: index 0 is numericUpDown6, index 1 is
            // numericUpDown7, then indexes 2 to 6 hold numericUpDown5 down to numericUpDown1. Any
            // code that reads or writes values by position depends on this order.
            Inclinometr = new NumericUpDown[]
      {
        this.numericUpDown6,
        this.numericUpDown7,
        this.numericUpDown5,
        this.numericUpDown4,
        this.numericUpDown3,
        this.numericUpDown2,
        this.numericUpDown1
      };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Device_DataReceive(object sender, DataReceiveEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonSave_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void buttonUpdate_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ArrToVal(int[] values)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int[] ValToArr()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose (disposing is true) and only if
            // the container exists; base.Dispose runs in every case.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
        }
    }
}
