/*
 * Lists calibration fits that CalcMetrConsts.CalcConsts computes from a text table. Selecting an
 * entry shows its expression, constants and fault in a read-only box and plots the table points
 * against the fitted curve. The context menu works on exactly one selected entry: it can apply the
 * fit to a curve of Planshet, store the constants under a device number in a .constants file, or
 * export computed values to Excel. Planshet must be set for the first two actions, and DateToSet
 * is passed along when the constants are stored.
 */
using Brideno;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno.Office;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace Brideno.Controls.Registration
{
    public class MetrConstsSelectCtrl : UserControl
    {
        private IContainer components;
        private ListBox Expressions_listBox;
        private RichTextBox Consts_richTextBox;
        private ZedGraphCursorControl GraphControl;
        private Label label1;
        private Label label2;
        private ContextMenuStrip Expr_contextMenuStrip;
        private ToolStripMenuItem применитьККривойToolStripMenuItem;
        private ToolStripMenuItem передатьВМетрологиюToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem экспортЗначенийВExcelToolStripMenuItem;

        public Planshet Planshet { get; set; }
        /// <summary>
        /// May be null; it is forwarded as is to SetCurveConstants.
        /// </summary>
        public DateTime? DateToSet { get; set; }

        public MetrConstsSelectCtrl()
        {

            InitializeComponent();
            // The pane is set up once here; SetGraphics later replaces only its curve list.
            Pane.IsFontsScaled = false;
            Pane.Title.IsVisible = false;
            Pane.XAxis.Title.Text = "Source values".Loc("Значения в усл. единицах", "Şərti vahidlərdə kəmiyyət");
            Pane.YAxis.Title.Text = "Phisical values".Loc("Физические значения", "Fiziki kəmiyyət");
            Consts_richTextBox.Text = "";
        }

        private GraphPane Pane { get { return GraphControl.GraphPane; } }

        public void SetTable(string table, bool avgTemp = false)
        {
            // The list is cleared first, so a blank table leaves it empty.
            Expressions_listBox.Items.Clear();
            if (table.Trim().Length == 0)
                return;

            List<MetrConstsEntry> entries = CalcMetrConsts.CalcConsts(table, avgTemp);
            Expressions_listBox.Items.AddRange(entries.ToArray());
            // Calling the handler directly clears the text and hides the graph whether or not the
            // deselection raises the event.
            Expressions_listBox.SelectedItem = null;
            Expressions_listBox_SelectedIndexChanged(this, null);
        }

        private void Expressions_listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedEntry != null)
            {
                string text = "Expression: ".Loc("Формула: ", "Düstur: ") + SelectedEntry.Expression + "\r\n"
                    + "Constants".Loc("Константы") + ": \r\n";

                text += SelectedEntry.CurveConstants.ToStringList();
                text += "\r\n" + "Fault = ".Loc("Погрешность = ", "Xəta = ") + SelectedEntry.Fault.ToString("0.000");

                Consts_richTextBox.Text = text;
                // For D3D entries the plot is not rebuilt, so the pane keeps whatever SetGraphics
                // last drew.
                if (!SelectedEntry.D3D)
                    SetGraphics(SelectedEntry);
            }
            else
                Consts_richTextBox.Text = "";

            // The graph is hidden whenever nothing is selected.
            GraphControl.Visible = SelectedEntry != null;
        }

        /// <summary>
        /// Draws the table points in black, then 100 points of the fitted function in red over a
        /// range slightly wider than the data.
        /// </summary>
        private void SetGraphics(MetrConstsEntry e)
        {
            try
            {
                Pane.CurveList.Clear();
                int count = e.CurveConstants.Calibration.CalibrationInfo.Length;

                double max = double.MinValue;
                double min = double.MaxValue;

                double[] source_values = new double[count];
                double[] phis_values = new double[count];

                for (int i = 0; i < count; i++)
                {
                    var ce = e.CurveConstants.Calibration.CalibrationInfo[i];
                    if (ce.SourseValue > max)
                        max = ce.SourseValue;
                    if (ce.SourseValue < min)
                        min = ce.SourseValue;

                    source_values[i] = ce.SourseValue;
                    phis_values[i] = ce.PhisValue;
                }

                Pane.AddCurve("Table".Loc("Таблица", "Cədvəl"), source_values, phis_values, Color.Black);
                int resultcurvecount = 100;

                double[] calculated_source_values = new double[resultcurvecount];
                double[] calculated_phis_values = new double[resultcurvecount];

                // Worked example: source values from 10 to 50 give a range of about 9.09 to 55
                // with a step of about 0.459; the last sample, min + 99 * step, lies just below
                // max.
                max *= 1.1; min /= 1.1;
                double step = (max - min) / resultcurvecount;

                for (int i = 0; i < resultcurvecount; i++)
                {
                    calculated_source_values[i] = min + i * step;
                    calculated_phis_values[i] = e.Calculate(calculated_source_values[i]);
                }

                (Pane.AddCurve("Result".Loc("Результат", "Nəticə"), calculated_source_values, calculated_phis_values, Color.Red, SymbolType.None)).Line.Width = 2;
                GraphControl.UpdateCurves();
            }
            catch (Exception ex)
            {
                // Any failure while building the plot only shows a message; the text box keeps the
                // entry details.
                MessageBox.Show("Не удалось отобразить графики:\r\n" + ex.Message, "Расчёт констант");
            }
        }

        public MetrConstsEntry SelectedEntry
        {
            get
            {
                // Returns null when nothing is selected or the item is not a MetrConstsEntry.
                return Expressions_listBox.SelectedItem as MetrConstsEntry;
            }
        }

        private void Consts_richTextBox_TextChanged(object sender, EventArgs e)
        {

        }

        private void Expr_contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // All three actions need exactly one selected entry.
            передатьВМетрологиюToolStripMenuItem.Enabled =
            применитьККривойToolStripMenuItem.Enabled =
            экспортЗначенийВExcelToolStripMenuItem.Enabled = Expressions_listBox.SelectedItems.Count == 1;
        }

        private void применитьККривойToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Expressions_listBox.SelectedItems.Count == 1)
            {
                var entry = Expressions_listBox.SelectedItems[0] as MetrConstsEntry;
                if (entry != null && Planshet != null)
                {
                    // The user picks one of Planshet's line curves; the entry's expression and
                    // constants are then assigned to that curve.
                    var selectdialog = new OneItemSelectDlg(Planshet.LineCurves.ToArray()) { Text = "Выберите кривую" };
                    if (selectdialog.ShowDialog() == DialogResult.OK && selectdialog.SelectedItem is LineCurve)
                    {
                        var curve = selectdialog.SelectedItem as LineCurve;
                        curve.Expression = entry.Expression;
                        curve.Constants = entry.CurveConstants;
                    }
                }
            }
        }

        private void передатьВМетрологиюToolStripMenuItem_Click(object sender, EventArgs e)
        {

            if (Expressions_listBox.SelectedItems.Count == 1)
            {
                var entry = Expressions_listBox.SelectedItems[0] as MetrConstsEntry;
                if (entry != null && Planshet != null)
                {
                    var selectdialog = new OneItemSelectDlg(Planshet.LineCurves.ToArray()) { Text = "Выберите кривую" };
                    if (selectdialog.ShowDialog() == DialogResult.OK && selectdialog.SelectedItem is LineCurve)
                    {
                        var curve = selectdialog.SelectedItem as LineCurve;

                        // The file name comes from the curve's constant source, or from the device
                        // name when that is empty.
                        string constsourse = curve.ConstantSourse;
                        if (constsourse.Length == 0)
                            constsourse = Planshet.PriborName;

                        string path = RegPaths.ConstPath + constsourse + ".constants";

                        ConstantsCollection constcollection = new ConstantsCollection() { FileName = path };
                        // If the file does not exist, the empty collection is saved there first.
                        if (File.Exists(path))
                            constcollection = ConstantsCollection.FromFile(path);
                        else
                            constcollection.Save(path);

                        var numbers = constcollection.Collection.Select(c => c.Number).ToList();

                        // The current device's number for this source is added if it is missing
                        // and is preselected in the number dialog.
                        var _numbers = Planshet.PriborNumber.GetNumber(constsourse);
                        if (!numbers.Contains(_numbers))
                            numbers.Add(_numbers);

                        var selectnumberdialog = new OneItemSelectDlg(numbers.ToArray());
                        selectnumberdialog.SelectedItem = _numbers;
                        selectnumberdialog.Text = "Выберите номер прибора";

                        if (selectnumberdialog.ShowDialog() == DialogResult.OK)
                        {
                            // The constants are named after the chosen curve before they are
                            // stored under the selected number.
                            var curveconstants = entry.CurveConstants;
                            curveconstants.Name = curve.Name;
                            constcollection.SetCurveConstants(selectnumberdialog.SelectedItem.ToString(), curveconstants, null, this.DateToSet);
                            constcollection.Save();
                        }
                    }
                }
            }
        }

        private void экспортЗначенийВExcelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Expressions_listBox.SelectedItems.Count == 1)
            {
                // The provider is created before the entry is checked.
                ExcelProvider excelprovider = ExcelProvider.CreateProvider();

                var entry = Expressions_listBox.SelectedItems[0] as MetrConstsEntry;

                if (entry != null)
                {
                    var clb = entry.CurveConstants.Calibration.CalibrationInfo;

                    var cmin = clb.Min(c => c.SourseValue);
                    var cmax = clb.Max(c => c.SourseValue);

                    // The default step is 1. With two or more points it is a tenth of the gap
                    // between the first two source values, rounded to an integer, and 0 becomes 1.
                    // For example, values 0 and 25 give 2.5, which Math.Round turns into 2 (round
                    // half to even).
                    double step = 1;
                    if (clb.Length > 1)
                    {
                        step = Math.Abs(clb[0].SourseValue - clb[1].SourseValue) / 10;
                        step = Math.Round(step, 0);
                        if (step == 0)
                            step = 1;
                    }

                    MetrConstExportDiapasonForm diapasonDialog = new MetrConstExportDiapasonForm(cmin, cmax, step);

                    SaveFileDialog saveDialog = new SaveFileDialog();
                    saveDialog.Filter = "Excel files (*.xlsx)|*.xlsx";

                    // Thanks to short-circuit evaluation, the save dialog opens only after the
                    // range dialog is confirmed.
                    if (diapasonDialog.ShowDialog() == DialogResult.OK && saveDialog.ShowDialog() == DialogResult.OK)
                    {
                        entry.ExportToExcel(saveDialog.FileName, diapasonDialog.From, diapasonDialog.To, diapasonDialog.Step, excelprovider);
                    }
                }
            }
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
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MetrConstsSelectCtrl));
            this.Expressions_listBox = new ListBox();
            this.Expr_contextMenuStrip = new ContextMenuStrip(this.components);
            this.применитьККривойToolStripMenuItem = new ToolStripMenuItem();
            this.передатьВМетрологиюToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.экспортЗначенийВExcelToolStripMenuItem = new ToolStripMenuItem();
            this.Consts_richTextBox = new RichTextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.GraphControl = new ZedGraphCursorControl();
            this.Expr_contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // Expressions_listBox
            // 
            this.Expressions_listBox.ContextMenuStrip = this.Expr_contextMenuStrip;
            resources.ApplyResources(this.Expressions_listBox, "Expressions_listBox");
            this.Expressions_listBox.FormattingEnabled = true;
            this.Expressions_listBox.Name = "Expressions_listBox";
            this.Expressions_listBox.SelectedIndexChanged += new EventHandler(this.Expressions_listBox_SelectedIndexChanged);
            // 
            // Expr_contextMenuStrip
            // 
            this.Expr_contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.применитьККривойToolStripMenuItem,
            this.передатьВМетрологиюToolStripMenuItem,
            this.toolStripSeparator1,
            this.экспортЗначенийВExcelToolStripMenuItem});
            this.Expr_contextMenuStrip.Name = "Expr_contextMenuStrip";
            resources.ApplyResources(this.Expr_contextMenuStrip, "Expr_contextMenuStrip");
            this.Expr_contextMenuStrip.Opening += new CancelEventHandler(this.Expr_contextMenuStrip_Opening);
            // 
            // применитьККривойToolStripMenuItem
            // 
            this.применитьККривойToolStripMenuItem.Name = "применитьККривойToolStripMenuItem";
            resources.ApplyResources(this.применитьККривойToolStripMenuItem, "применитьККривойToolStripMenuItem");
            this.применитьККривойToolStripMenuItem.Click += new EventHandler(this.применитьККривойToolStripMenuItem_Click);
            // 
            // передатьВМетрологиюToolStripMenuItem
            // 
            this.передатьВМетрологиюToolStripMenuItem.Name = "передатьВМетрологиюToolStripMenuItem";
            resources.ApplyResources(this.передатьВМетрологиюToolStripMenuItem, "передатьВМетрологиюToolStripMenuItem");
            this.передатьВМетрологиюToolStripMenuItem.Click += new EventHandler(this.передатьВМетрологиюToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // экспортЗначенийВExcelToolStripMenuItem
            // 
            this.экспортЗначенийВExcelToolStripMenuItem.Name = "экспортЗначенийВExcelToolStripMenuItem";
            resources.ApplyResources(this.экспортЗначенийВExcelToolStripMenuItem, "экспортЗначенийВExcelToolStripMenuItem");
            this.экспортЗначенийВExcelToolStripMenuItem.Click += new EventHandler(this.экспортЗначенийВExcelToolStripMenuItem_Click);
            // 
            // Consts_richTextBox
            // 
            this.Consts_richTextBox.ContextMenuStrip = this.Expr_contextMenuStrip;
            resources.ApplyResources(this.Consts_richTextBox, "Consts_richTextBox");
            this.Consts_richTextBox.Name = "Consts_richTextBox";
            this.Consts_richTextBox.ReadOnly = true;
            this.Consts_richTextBox.TextChanged += new EventHandler(this.Consts_richTextBox_TextChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // GraphControl
            // 
            this.GraphControl.CurrentCursor = null;
            this.GraphControl.CursorEnabled = false;
            this.GraphControl.CursorModiferKeys = Keys.None;
            this.GraphControl.CursorRemoveOnDBClick = true;
            this.GraphControl.EditModifierKeys = Keys.None;
            this.GraphControl.IsAntiAlias = true;
            this.GraphControl.IsEnableHWhellZoom = true;
            this.GraphControl.IsEnableVWhellZoom = true;
            resources.ApplyResources(this.GraphControl, "GraphControl");
            this.GraphControl.Name = "GraphControl";
            this.GraphControl.NextSelectionEveryTime = false;
            this.GraphControl.ScrollMaxX = 0D;
            this.GraphControl.ScrollMaxY = 0D;
            this.GraphControl.ScrollMaxY2 = 0D;
            this.GraphControl.ScrollMinX = 0D;
            this.GraphControl.ScrollMinY = 0D;
            this.GraphControl.ScrollMinY2 = 0D;
            this.GraphControl.SelectionIndex = -1;
            this.GraphControl.SelectionsEnabled = true;
            // 
            // MetrConstsSelectCtrl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.GraphControl);
            this.Controls.Add(this.Consts_richTextBox);
            this.Controls.Add(this.Expressions_listBox);
            this.Name = "MetrConstsSelectCtrl";
            this.Expr_contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
