using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZedGraph;

namespace Brideno.Plugins
{
    /// <summary>
    /// The members the form's constructor and SAS90MT call that no file declares: the window's
    /// controls, the settings grid, the config and the three curves of the graph.
    /// </summary>
    public partial class Sas90MTForm
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            graphControl = new ZedGraphControl { Dock = DockStyle.Fill };
            klapGrid = new DataGridView { Dock = DockStyle.Right, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
            closeButton = new Button { Dock = DockStyle.Bottom, Text = "Закрыть" };
            closeButton.Click += (s, e) => Close();
            Controls.Add(graphControl);
            Controls.Add(klapGrid);
            Controls.Add(closeButton);
            Text = "SAS90MT";
            Size = new Size(900, 500);
        }

        /// <summary>
        /// Two columns, parameter and value; the value column is valueWidth wide.
        /// </summary>
        private void InitializeGrid(int valueWidth)
        {
            klapGrid.Columns.Add("Name", "Параметр");
            klapGrid.Columns.Add("Value", "Значение");
            klapGrid.Columns[1].Width = valueWidth;
            klapGrid.Width = klapGrid.Columns[0].Width + valueWidth + 3;
        }

        /// <summary>
        /// As SAP1 does: the defaults when the user's file does not exist; FileName is always the
        /// user path.
        /// </summary>
        private void LoadConfig()
        {
            string file = RegPaths.UserDeviceSettingsPath + "SAS09_config.xml";
            config = File.Exists(file) ? XmlSerrializedObject.FromFile<SAS09Config>(file) : new SAS09Config();
            config.FileName = file;
        }

        private void FillGrid()
        {
            klapGrid.Rows.Clear();
            klapGrid.Rows.Add("Klap", config.Klap);
        }

        private void InitializeGraph()
        {
            GraphPane pane = graphControl.GraphPane;
            pane.Title.Text = planshet != null ? planshet.Name : "";
            firstList = new PointPairList();
            secondList = new PointPairList();
            thirdList = new PointPairList();
            firstCurve = pane.AddCurve("1", firstList, Color.Red, SymbolType.None);
            secondCurve = pane.AddCurve("2", secondList, Color.Blue, SymbolType.None);
            thirdCurve = pane.AddCurve("3", thirdList, Color.Green, SymbolType.None);
        }

        /// <summary>
        /// Draws the record's first three acoustic arrays (SAS90MT's decoded blocks), one a curve.
        /// </summary>
        public void SetData(OneStepRecord data)
        {
            PointPairList[] lists = { firstList, secondList, thirdList };
            ushort[][] waves = data.AcData.Values.Take(lists.Length).ToArray();
            for (int k = 0; k < lists.Length; k++)
            {
                lists[k].Clear();
                if (k < waves.Length)
                {
                    for (int i = 0; i < waves[k].Length; i++)
                    {
                        lists[k].Add(i, waves[k][i]);
                    }
                }
            }
            graphControl.AxisChange();
            graphControl.Invalidate();
        }
    }
}
