/*
 * Lists the entries of a named table for the current Planshet, plots a selected entry as two pairs
 * of curves, and lets the user save the plot or delete the entry. The caller sets Planshet, and
 * optionally DateToSet, before calling SetTable, which binds the list box to the database's
 * MetrConsts collection. A double-click and the context menu's show item both reach DrawGraph
 * through SelectedEntry. Save writes whatever pane is currently displayed.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Brideno.Registration;
using ZedGraph;
using System.Drawing;

namespace Brideno.Controls.Registration {
    /// <summary>
    /// Элемент управления выбором записей тарировок из таблицы тарировок
    /// </summary>
    public partial class MetrConstsSelectCtrl : UserControl {
        /// <summary>
        /// Must be assigned before SetTable: its Type chooses the database, and a null value makes
        /// SetTable throw.
        /// </summary>
        private Planshet planshet;
        /// <summary>
        /// Passed unchanged to MetrConsts.Refresh; it may stay null.
        /// </summary>
        private DateTime? dateToSet;

        public MetrConstsSelectCtrl() {
            InitializeComponent();
        }

        private GraphPane Graph {
            get {
                return zedGraph.GraphPane;
            }
        }

        public Planshet Planshet {
            get { return planshet; }
            set { planshet = value; }
        }

        public DateTime? DateToSet {
            get { return dateToSet; }
            set { dateToSet = value; }
        }

        //Отображаем таблицу, связанную с данным прибором
        public void SetTable(String table) {
            // A VEK01 Planshet uses VEK01.Database, and every other type falls back to
            // EK03.Database.
            Brideno.Registration.MetrConstsDatabase db;
			if(Planshet.Type==PlanshetTypes.VEK01)db=VEK01.Database; else db=EK03.Database;

            //Загружаем тарировки для данного прибора
            Brideno.Registration.MetrConsts c = db.MetrConsts;
            // Description is set before Refresh so the reload reads the requested table. The same
            // collection object is then bound as the list's DataSource.
            c.Description = table;
            c.Refresh(Planshet, DateToSet, false);
            listEntries.DataSource = c;
        }

        //Кнопка "Показать график"
        private void menuShowGraph_Click(Object a, EventArgs b) {
            if (SelectedEntry != null) {
                DrawGraph(SelectedEntry);
            }
        }

        private void DrawGraph(MetrConstsEntry entry) {
            //Очищаем график
            Graph.CurveList.Clear();

            if (entry == null) {
                Log.Write("Сообщение", "Нет выбранной тарировки. Поле \"entry\" пустое");
                return;
            }

            PointPairList points1, points2, points3, points4;

            // The entry's own Planshet flag, not the control's Planshet property, chooses between
            // the VekCalcTools and EkCalcTools point calculations.
            if (entry.Planshet) {
                VekCalcTools.GraphCalculationPoints(entry, out points1, out points2);
            } else {
                EkCalcTools.GraphCalculationPoints(entry, out points1, out points2);
            }
            // Each pair is drawn in one colour. The first curve shows only filled triangles, with
            // its line hidden. The second is a thick filled line with its legend label hidden, so
            // the legend gets one item per colour.
            LineItem Curve1 = Graph.AddCurve("P" + entry.Entry2.ToString(),
                                    points1, Color.Blue, SymbolType.Triangle);
            Curve1.Line.IsVisible = false;
            Curve1.Symbol.Border.IsVisible = false;
            Curve1.Symbol.Fill = new Fill(Color.Blue);
            Curve1.Symbol.Size = 10;
            LineItem Curve2 = Graph.AddCurve("Pизм" + entry.Entry2.ToString(),
                                    points2, Color.Blue, SymbolType.Triangle);
            Curve2.Line.Width = 3;
            Curve2.Symbol.Border.IsVisible = false;
            Curve2.Symbol.Fill = new Fill(Color.Blue);
            Curve2.Line.Fill = new Fill(Color.Blue);
            Curve2.Label.IsVisible = false;
            Curve2.Line.IsAntiAlias = true;


            if (entry.Planshet) {
                VekCalcTools.GraphCalculationPoints2(entry, out points3, out points4);
            } else {
                EkCalcTools.GraphCalculationPoints2(entry, out points3, out points4);
            }
            LineItem Curve3 = Graph.AddCurve("P" + entry.Entry3.ToString(),
                                    points3, Color.Green, SymbolType.Triangle);
            Curve3.Line.IsVisible = false;
            Curve3.Symbol.Border.IsVisible = false;
            Curve3.Symbol.Fill = new Fill(Color.Green);
            Curve3.Symbol.Size = 10;
            LineItem Curve4 = Graph.AddCurve("Pизм" + entry.Entry3.ToString(),
                        points4, Color.Green, SymbolType.Triangle);
            Curve4.Line.Width = 3;
            Curve4.Symbol.Border.IsVisible = false;
            Curve4.Symbol.Fill = new Fill(Color.Green);
            Curve4.Line.Fill = new Fill(Color.Green);
            Curve4.Label.IsVisible = false;
            Curve4.Line.IsAntiAlias = true;


            // The Y axis starts at zero, and both maxima follow the data. AxisChange recalculates
            // the scales, and Invalidate repaints.
            Graph.YAxis.Scale.MaxAuto = true;
            Graph.XAxis.Scale.MaxAuto = true;
            Graph.YAxis.Scale.Min = 0;

            zedGraph.AxisChange();
            zedGraph.Invalidate();
        }

        /// <summary>
        /// Выбранная в данный момент запись тарировок
        /// </summary>
        public MetrConstsEntry SelectedEntry {
            get {
                // The "as" cast yields null when nothing is selected, so each caller checks for
                // null before use.
                return listEntries.SelectedItem as MetrConstsEntry;
            }
        }

        private void MetrConstsSelectCtrl_Load(System.Object sender, System.EventArgs e) {
            VekCalcTools.UpdateRetSumCaptions();
            EkCalcTools.UpdateRetSumCaptions();
        }


        private void listEntries_Validating(Object sender, CancelEventArgs e) {
        }


        private void menuDelete_Click(object sender, EventArgs e) {
            if (SelectedEntry != null) {
                //Если в таблице есть бракованные записи, то спрашиваем, удалять ли их
                if (SelectedEntry.Entry1) {
                    // When Entry1 is true an extra confirmation comes first. Any answer other than
                    // Yes returns before the second prompt.
                    switch (MessageBox.Show(
                        "В выбранной тарировке присутствуют бракованные записи. Вы уверены, что их необходимо удалить?",
                        "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) {
                        case DialogResult.Yes:
                            break;
                        case DialogResult.No:
                        default:
                            return;
                    }
                }

                //Подробно спрашиваем перед тем, как что-то делать с таблицей тарировок		
                switch (MessageBox.Show(
                    "Удалить выбранную запись тарировок?",
                    "Внимание", MessageBoxButtons.YesNo, MessageBoxIcon.Question)) {
                    case DialogResult.Yes:
                        //...и удаляем - если да
                        SelectedEntry.Delete();
                        break;
                    case DialogResult.No:
                        //ничем не будем запаривать, если не захочет
                        break;
                }
            }
        }


        private void menuSaveAs_Click(object sender, EventArgs e) {
            // The selected entry is only checked for null. What gets saved is the graph pane
            // currently displayed.
            if (SelectedEntry == null) return;
            SaveFileDialog d = new SaveFileDialog();
            d.DefaultExt = "zgr";
            d.Filter = "Файлы графиков (*.zgr)|*.zgr";

            if (d.ShowDialog() == DialogResult.OK) {
                Graph.Save(d.FileName);
            }

        }

        private void listEntries_DoubleClick(object sender, EventArgs e) {
            // The handler ignores its arguments, so passing nulls is enough to reuse the menu's
            // plotting path.
            menuShowGraph_Click(null, null);
        }

        /// <summary>
        /// Unbinding the list and clearing the curves empties both views. Refresh repaints
        /// immediately instead of waiting for the next paint message.
        /// </summary>
        private void ClearView() {
            listEntries.DataSource = null;
            zedGraph.GraphPane.CurveList.Clear();
            zedGraph.Refresh();
        }
    }
}
