/*
 * Shows a read-only table of unsigned 16-bit channel values, one row for each value, with a name,
 * hex, unsigned and signed column. SetData resizes the rows, stores the array and sets a flag; the
 * grid runs in virtual mode, so CellValueNeeded formats each cell from Data when it is drawn. The
 * designer's 50 ms timer invalidates the grid only when that flag is set, so many SetData calls
 * between ticks cause one repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Parser;
using Brideno;
using Brideno.Registration;


namespace Brideno.Controls.Registration
{
    /// <summary>
    /// Слежение за состоянием КБ и КА
    /// </summary>
    public partial class KBKAListControl : UserControl, System.ComponentModel.ISupportInitialize
    {
        // Конфигурация прибора
        PriborConfig _Cfg;
        /// <summary>
        /// Конфигурация прибора
        /// </summary>
        public PriborConfig Cfg
        {
            get { return _Cfg; }
            set { _Cfg = value; }
        }

        /// <summary>
        /// Row labels are this prefix plus a 1-based index, compared with lower-cased channel
        /// sources, so only a lowercase prefix can match.
        /// </summary>
        string _ChannelsName = "kb";
        /// <summary>
        /// Скорей всего "ka" или "kb"
        /// </summary>
        public string ChannelsName
        {
            get { return _ChannelsName; }
            set { _ChannelsName = value; }
        }

        /// <summary>
        /// Starts empty so CellValueNeeded has an array before any data arrives.
        /// </summary>
        ushort[] _Data = new ushort[0];

        /// <summary>
        /// В эти данные приходят значения КА,
        /// а отображаются они в ячейках DataGridView
        /// </summary>
        public ushort[] Data
        {
            get { return _Data; }
            set { _Data = value; }
        }
        /// <summary>
        /// Устанавливает содержимое ячеек таблицы
        /// </summary>
        /// <param name="data"></param>
        public void SetData(ushort[] data)
        {
            if (this.IsDisposed)
            {//Таймер еще работает на момент удаления окошка
                return;
            }
            // Rows are rebuilt only when the count changes, so 16 values followed by 16 more keeps
            // the rows and just repaints; Add needs a count of at least one, hence the check.
            if (dataGridView.Rows.Count != data.Length)
            {
                dataGridView.Rows.Clear();
                if (data.Length > 0)
                    dataGridView.Rows.Add(data.Length);
            }

            Data = data;

            changed = true;
        }

        string _UserExpression = "";
        /// <summary>
        /// Дополнительное выражение
        /// В List вводятся имена
        /// </summary>
        public string UserExpression
        {
            get { return _UserExpression; }
            set { _UserExpression = value; }
        }


        /// <summary>
        /// Display settings the test forms' designers set (gain, point spacing, time axis length);
        /// the table shows the values as they are.
        /// </summary>
        public decimal Gain { get; set; }
        public float PointSpacing { get; set; }
        public int TimeAxisLengthSecond { get; set; }

        /// <summary>
        /// Empty ISupportInitialize methods for designer-generated code.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        Dictionary<int, string> KBNames = new Dictionary<int, string>();
        Font bold = new Font(System.Drawing.FontFamily.GenericSansSerif, 8, FontStyle.Bold);
        ExpressionParser parser = new ExpressionParser();

        public KBKAListControl()
        {
            InitializeComponent();

            dataGridView.Columns.Add("c1", "");
            dataGridView.Columns.Add("c2", "HEX");
            dataGridView.Columns.Add("c3", "UNSIG");
            dataGridView.Columns.Add("c4", "SIG");
            foreach (DataGridViewColumn c in dataGridView.Columns)
            {
                // Widths scale with UnitConvert.ScaleFactor: at 1.5 each column is 100 px, and the
                // name column is then set to 150.
                c.Width = (int)(67 * UnitConvert.ScaleFactor);
            }

            dataGridView.Columns[0].Width = (int)(100 * UnitConvert.ScaleFactor);
        }

        // Само значение получается из Data
        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            if (this.Data != null && e.RowIndex < this.Data.Length)
            {
                ushort val = Data[e.RowIndex];

                switch (e.ColumnIndex)
                {
                    case 0:
                        // Compared by reference so the shared bold font is assigned to each cell
                        // only once.
                        if (dataGridView.Rows[e.RowIndex].Cells[0].Style.Font != bold)
                            dataGridView.Rows[e.RowIndex].Cells[0].Style.Font = bold;

                        string lbl = this.ChannelsName + (e.RowIndex + 1).ToString();
                        if (this.Cfg != null)
                        {
                            foreach (ChanelInfo ch in this.Cfg.Chanels)
                            {
                                // The first matching channel adds its name, giving e.g. "kb3
                                // (name)".
                                if (ch.ChanelSource.ToLower() == lbl)
                                {
                                    lbl = lbl + " (" + ch.ChanelName + ")";
                                    break;
                                }
                            }
                        }
                        e.Value = lbl;
                        break;
                    case 1:
                        // Padded to four hex digits and split into bytes: 26 gives "1A", then
                        // "001A", then "00 1A".
                        string s = Convert.ToString(val, 16).ToUpper();
                        while (s.Length < 4)
                            s = s.Insert(0, "0");
                        e.Value = s.Insert(2, " ");
                        break;
                    case 2:
                        e.Value = val.ToString();
                        break;
                    case 3:
                        // The cast reads the same 16 bits as signed: 65535 shows as -1 and 32768
                        // as -32768.
                        e.Value = ((short)val).ToString();
                        break;
                }
            }
        }    

        bool changed;

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopped during the tick and restarted in finally so ticks never overlap and the
            // timer keeps running if Invalidate throws; after disposal it returns before the try,
            // leaving the timer stopped.
            timer.Stop();
            if (this.IsDisposed)
                return;
            try
            {
                if (changed)
                    this.dataGridView.Invalidate();
                changed = false;

            }
            finally
            {
                timer.Start();
            }
        }
    }
}
