/*
 * Shows an array of KeyValueItem values in a read-only grid in virtual mode. SetVals stores the
 * array and sizes the rows, and the grid asks for each cell's text through CellValueNeeded instead
 * of holding the values itself. Row text colors follow each item's Color only when SuportsColors
 * is on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Brideno
{
    public class KeyValueControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        public DataGridView dataGridView;

        public bool UnitVisivble
        {
            get;
            set;
        }
        public bool SuportsColors
        {
            get;
            set;
        }

        KeyValueItem[] Values;
        public void SetVals(KeyValueItem[] vals)
        {
            // The grid keeps one more row than there are items. The row count is reset only when
            // the length differs, and the extra row stays blank because CellValueNeeded ignores
            // indexes past the array.
            if (vals.Length != dataGridView.RowCount-1)
                dataGridView.RowCount = vals.Length+1;
            Values = vals;

            if (SuportsColors)
            {
                for (int i = 0; i < vals.Length; i++)
                {
                    if (vals[i].Color != dataGridView.Rows[i].DefaultCellStyle.ForeColor)
                        dataGridView.Rows[i].DefaultCellStyle.ForeColor = vals[i].Color;
                }
            }

            // Refresh makes the grid ask for the visible cells again, which is how new values
            // appear in virtual mode.
            dataGridView.Refresh();
        }

        public void SetColW(int c1, int c2)
        {
            dataGridView.Columns[0].Width = c1;
            dataGridView.Columns[1].Width = c2;
        }

        public KeyValueControl()
        {
            InitializeComponent();

            dataGridView.ColumnCount = 2;
        }

        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (Values != null && e.RowIndex < Values.Length)
            {
                KeyValueItem kv = Values[e.RowIndex];
                switch (e.ColumnIndex)
                {
                    case 0: e.Value = kv.Name; break;
                    case 1: e.Value = kv.Value; break;
                    // This answers only if a third column has been added, since the constructor
                    // sets two.
                    case 2: e.Value = kv.Unit; break;
                }
            }
        }

        private void KeyValueControl_Load(object sender, EventArgs e)
        {
            // Splits the width between the first two columns; at the designer width of 422, each
            // column gets 201.
            dataGridView.Columns[0].Width = dataGridView.Columns[1].Width = dataGridView.Width / 2 - 10;
        }

        private void коментарийКЗначениюToolStripMenuItem_Click(object sender, EventArgs e)
        {        
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dataGridView = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.ColumnHeadersVisible = false;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowTemplate.DefaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.dataGridView.Size = new System.Drawing.Size(422, 440);
            this.dataGridView.TabIndex = 1;
            this.dataGridView.VirtualMode = true;
            this.dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Name = "KeyValueControl";
            this.Size = new System.Drawing.Size(422, 440);
            this.Load += new System.EventHandler(this.KeyValueControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
