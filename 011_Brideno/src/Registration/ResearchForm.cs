/*
 * Shows a Research object for editing and acts on it from its buttons. Load binds the object to
 * the property grid and the column list control. Finished method results are gathered into data
 * entries, devices that failed to initialize are reopened and the method list is reloaded, and
 * column changes made in the list control are copied back into Research. Every handler works on
 * the Research property, so it has to be set before the form loads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Brideno.Tools;
using Brideno.Controls;

namespace Brideno.Registration
{
    public partial class ResearchForm : Form
    {
        public event EventHandler<EventArgs> LoadPlanshet;

        /// <summary>
        /// Shared by all handlers; the parameterless constructor leaves it null.
        /// </summary>
        public Research Research { get; set; }

        public ResearchForm()
        {
            InitializeComponent();
        }

        public ResearchForm(Research research)
        {
            this.Research = research;
            InitializeComponent();
        }

        /// <summary>
        /// Save, add-record and export start disabled; add-record is turned on only by a tab change
        /// to the first tab.
        /// </summary>
        private void ResearchForm_Load(object sender, EventArgs e)
        {
            propertyGridResearch.SetDefaultSortProperty(this.Research);

            itemsListConrtol.ItemsSource = this.Research;

            this.ApplyLocalize();

            btnSave.Enabled = false;
            btnAddRecord.Enabled = false;
            btnExport.Enabled = false;
        }

        private void ResearchForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// The flag is changed on the Research instance the form was given, so it is still visible
        /// after the form closes.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            this.Research.IsDynamic = false;

            this.Close();
        }

        /// <summary>
        /// Keeps only methods that implement IResearchDisplayResult, have DisplayResult set and are
        /// in state Done or DoneWithError. For example, two such methods A and B become the single
        /// entry "A" + newline + "B". With none, Join yields "" and nothing is added.
        /// </summary>
        private void btnAddRecord_Click(object sender, EventArgs e)
        {
            var displayItems = Research.Methods.Where(m =>
                  m is IResearchDisplayResult
                  && ((IResearchDisplayResult)m).DisplayResult
                  && new[] { MethodState.Done, MethodState.DoneWithError }.Contains(m.State));

            // Формируем результат
            string result = string.Join(Environment.NewLine, displayItems.Select(m => m.ToLoggerString()));

            if (!string.IsNullOrEmpty(result))
            {
                this.Research.AddData(result);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (Research.Data.Count() == 0)
            {
                MessageBox.Show("Отсутствуют данные, сохранять нечего");
                return;
            }
        }

        /// <summary>
        /// Copies the control's column keys into Research.Columns and then rebuilds the control's
        /// columns from them, flagging only indices 0 to 2 (i &lt;= 2). For example, [A, B, C, D]
        /// gives A, B and C true and D false.
        /// </summary>
        private void itemsListConrtol_AddItem(object sender, AddItemEventArgs e)
        {
            itemsListConrtol.ResearchRowFieldNames = new[] { "EmployeeID" };
            this.Research.Columns = itemsListConrtol.Columns.Select(c => c.Key).ToArray();
            itemsListConrtol.Columns = this.Research.Columns
                .Select((str, i) => new KeyValuePair<string, bool>(str, i <= 2)).ToArray();
        }

        /// <summary>
        /// Same column sync as itemsListConrtol_AddItem.
        /// </summary>
        private void itemsListConrtol_ButtonColsAddClick(object sender, EventArgs e)
        {
            itemsListConrtol.ResearchRowFieldNames = new[] { "EmployeeID" };
            this.Research.Columns = itemsListConrtol.Columns.Select(c => c.Key).ToArray();

            itemsListConrtol.Columns = this.Research.Columns
                .Select((str, i) => new KeyValuePair<string, bool>(str, i <= 2)).ToArray();
        }

        private void itemsListConrtol_ButtonColsDeleteClick(object sender, EventArgs e)
        {
            itemsListConrtol.ResearchRowFieldNames = new[] { "EmployeeID" };
            this.Research.Columns = itemsListConrtol.Columns.Select(c => c.Key).ToArray();

            itemsListConrtol.Columns = this.Research.Columns
                .Select((str, i) => new KeyValuePair<string, bool>(str, i <= 2)).ToArray();
        }

        private void itemsListConrtol_ButtonColumnRenameClick(object sender, EventArgs e)
        {
            itemsListConrtol.ResearchRowFieldNames = new[] { "EmployeeID" };
            this.Research.Columns = itemsListConrtol.Columns.Select(c => c.Key).ToArray();

            itemsListConrtol.Columns = this.Research.Columns
                .Select((str, i) => new KeyValuePair<string, bool>(str, i <= 2)).ToArray();
        }

        private void itemsListConrtol_ButtonDeleteClick(object sender, EventArgs e)
        {
            itemsListConrtol.ResearchRowFieldNames = new[] { "EmployeeID" };
            this.Research.Columns = itemsListConrtol.Columns.Select(c => c.Key).ToArray();

            itemsListConrtol.Columns = this.Research.Columns
                .Select((str, i) => new KeyValuePair<string, bool>(str, i <= 2)).ToArray();
        }

        /// <summary>
        /// Each device that reported an initialization error is closed and reopened. The error list
        /// is cleared only after the loop, so it is not changed while foreach enumerates it. The
        /// methods are then rebuilt from the driver.
        /// </summary>
        private void btnReinitialize_Click(object sender, EventArgs e)
        {
            this.Research.Methods.Clear();

            foreach (DeviceInitializationError err in this.Research.ResearchDriver.DeviceService.GetDevicesInitializationErrors())
            {
                err.Device.Close();
                err.Device.Open();
            }

            this.Research.ResearchDriver.DeviceService.GetDevicesInitializationErrors().Clear();


            this.Research.Methods = this.Research.ResearchDriver.GetMethodList();
        }

        /// <summary>
        /// Add-record is enabled only while the first tab is shown, and the list control's right
        /// button always gets the opposite state.
        /// </summary>
        private void tcMethods_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabPage1.Visible)
            {
                btnAddRecord.Enabled = true;
            }
            else
            {
                btnAddRecord.Enabled = false;
            }

            itemsListConrtol.EnabledRightButton(!btnAddRecord.Enabled);
        }

        private void tcMethods_Click(object sender, EventArgs e)
        {

        }
    }
}
