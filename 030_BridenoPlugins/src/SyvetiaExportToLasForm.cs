/*
 * Lets the user pick recorded well intervals and export them into a task folder as LAS files, with
 * copies of the source files and an optional spreadsheet report. The constructor loads every
 * interval file from the intervals folder into FoundIntervals, and the time-filter combo box then
 * drives FillListView, which shows the intervals that pass the filter. Each list row keeps its
 * KipIntervalItem in Tag; the export and task buttons read it back from there. Task and step data
 * live in a binary tag on each interval, which GetRecInfo reads and addTaskButton_Click rewrites.
 * Export needs all checked intervals to resolve to the same task folder name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using Brideno.Controls;
using Brideno.Office;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class SyvetiaExportToLasForm : Form
    {
        /// <summary>
        /// Every interval loaded at startup, including ones the time filter hides; the list view
        /// only shows a filtered view of this list.
        /// </summary>
        List<KipIntervalItem> foundIntervals = new List<KipIntervalItem>();

        private System.ComponentModel.IContainer components = null;
        private ListView listView1;
        private ColumnHeader dateColumnHeader;
        private ColumnHeader diapasonColumnHeader;
        private ColumnHeader deviceColumnHeader;
        private ColumnHeader directionColumnHeader;
        private ColumnHeader wellColumnHeader;
        private ColumnHeader descriptionColumnHeader;
        private ColumnHeader deviceNumberColumnHeader;
        private ColumnHeader taskColumnHeader;
        private Label label1;
        private EnumCombpBox selIntervalTimeCombpBox;
        private Button exportButton;
        private Button uncheckAllButton;
        private Button checkAllButton;
        private Button addTaskButton;

        public SyvetiaExportToLasForm()
        {
            InitializeComponent();
            // The filter is set only after FindIntervals runs, so the list is already populated
            // when any SelectedItemChanged handling calls FillListView.
            selIntervalTimeCombpBox.SetItems(typeof(IntervalTimeFilter));
            FindIntervals();
            selIntervalTimeCombpBox.Selected = IntervalTimeFilter.LastDay;
        }
        /// <summary>
        /// The setter replaces the whole list, and FillListView redraws from whatever list is
        /// current.
        /// </summary>
        public List<KipIntervalItem> FoundIntervals
        {
            get { return foundIntervals; }
            set { foundIntervals = value; }
        }

        /// <summary>
        /// Loads each *.dlt file in the intervals folder into FoundIntervals, with one progress
        /// step per file. A file whose constructor throws is recorded rather than stopping the
        /// scan, and after the progress window closes the user may choose to delete all such files
        /// at once.
        /// </summary>
        private void FindIntervals()
        {
            List<string> notLoaded = new List<string>();
            bool progressShown = Progress.Show(Utils.Loc("SYVETIA_ADMIN", "2042", "Поиск файлов..."), false);
            try
            {
                var files = Directory.GetFiles(RegPaths.IntervalsPath + Reg3Config.Instance.IntervalsFolder, "*.dlt");
                // The counter advances alongside the foreach, so files[i] is the current file and
                // also feeds the progress position.
                int i = 0;
                foreach (var file in files)
                {
                    Progress.SetValue(i, files.Length);
                    try
                    {
                        KipIntervalItem interval = new KipIntervalItem(files[i]);
                        FoundIntervals.Add(interval);
                    }
                    catch
                    {
                        notLoaded.Add(files[i]);
                    }
                    i++;
                }
            }
            finally { if (progressShown) Progress.Close(); }
            // Failed files are never added to FoundIntervals, so deleting them leaves nothing
            // stale in the list.
            if (notLoaded.Count > 0)
            {
                string notLoadedstr = "";
                foreach (var fileName in notLoaded)
                {
                    notLoadedstr += Path.GetFileName(fileName) + "\n";
                }
                if (MessageBox.Show("Не удалось загрузить следующие интервалы:" + "\n" + notLoadedstr + "Удалить эти файлы?",
                    this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    foreach (var fileName in notLoaded)
                    {
                        File.Delete(fileName);
                    }
                }
            }
        }
        /// <summary>
        /// Rebuilds the rows from FoundIntervals under the current filter. The task button is
        /// disabled because clearing the rows also clears the selection.
        /// </summary>
        private void FillListView()
        {
            addTaskButton.Enabled = false;
            listView1.Items.Clear();
            foreach (var interval in FoundIntervals)
            {
                var timeFilter = (IntervalTimeFilter)selIntervalTimeCombpBox.Selected;
                var age = DateTime.Now - interval.Info.StartDateTime;
                // The filter's enum value is taken as a maximum age in days, and 0 means no limit.
                // For example, a value of 7 hides intervals that started more than 7 days ago.
                int time = (int)timeFilter;

                // Intervals whose file has vanished since loading are skipped rather than removed,
                // so they come back if the file reappears.
                if (!File.Exists(interval.FileName)) continue;
                if (time != 0)
                {
                    if (age.TotalDays > time) continue;
                }

                var intervalInfo = interval.Info;
                var item = new ListViewItem(intervalInfo.StartDateTime.ToShortDateString() + " " +
                    intervalInfo.StartDateTime.ToShortTimeString());
                item.SubItems.Add(intervalInfo.Diapason.ToStringM());
                item.SubItems.Add(intervalInfo.DeviceName);
                item.SubItems.Add(intervalInfo.DirectionStr);
                item.SubItems.Add(intervalInfo.Well.Well);

                string description = intervalInfo.Well.Description;
                if (description == null) description = "";
                // A file name starting with "~" is flagged by prefixing its description with "* ".
                if (Path.GetFileName(interval.FileName).ToLower().StartsWith("~"))
                    description = "* " + description;
                item.SubItems.Add(description);

                item.SubItems.Add(intervalInfo.Device_Number.ToNumsString());
                item.SubItems.Add(GetRecInfoStr(intervalInfo));
                // Export and task assignment find the interval through this Tag, not through the
                // row text.
                item.Tag = interval;
                listView1.Items.Add(item);
            }
        }

        private SyvetiaRecInfo GetRecInfo(IntervalInfo info)
        {
            // Task and step are stored as XML in a binary tag named "SyvetiaRecInfo"; an interval
            // without it returns null and cannot get a task or be exported.
            var tag = info.Tag.FirstOrDefault(t => t.Name == "SyvetiaRecInfo");
            if (tag == null) return null;
            return Utils.LoadFromXml<SyvetiaRecInfo>(new MemoryStream(tag.Data));
        }
        /// <summary>
        /// An interval without task data shows an empty Task column.
        /// </summary>
        private string GetRecInfoStr(IntervalInfo info)
        {
            var r = GetRecInfo(info);
            if (r != null) return r.ToString();
            return "";
        }

        private void selIntervalTimeCombpBox_SelectedItemChanged(object sender, EventArgs e)
        {
            FillListView();
        }

        /// <summary>
        /// Collects the checked intervals, checks that they all map to one task folder, writes each
        /// as LAS plus a .dlt copy, and fills the optional template report. It then opens the
        /// folder in the shell. Any exception is reported in a message box, and the template is
        /// closed in finally.
        /// </summary>
        private void exportButton_Click(object sender, EventArgs e)
        {
            string exportPath = Path.Combine(RegPaths.RegistrationDataPath, "SyvetiaTasks");
            bool progressShown = Progress.Show(Utils.Loc("SYVETIA_ADMIN", "2042", "Обработка файлов..."), false);
            EPP_Excel tpEPP = null;
            try
            {
                List<RecordInterval> intervals = new List<RecordInterval>();
                foreach (ListViewItem listItem in listView1.CheckedItems)
                {
                    if (listItem.Tag is KipIntervalItem)
                    {
                        RecordInterval rec = ((KipIntervalItem)listItem.Tag).GetInterval();
                        intervals.Add(rec);
                    }
                }
                // Nothing checked ends the export here; finally still closes the progress window.
                if (intervals.Count == 0) return;

                List<string> tasks = new List<string>();
                foreach (var rec in intervals)
                {
                    string task = GetTaskFolderName(rec);
                    if (!tasks.Contains(task))
                        tasks.Add(task);
                }
                // An empty name means an interval has no task data. tasks[0] is safe to read
                // because at least one interval was collected.
                if (tasks.Count > 1 || tasks[0].Length == 0)
                    throw new Exception("Выбранные интервалы должны относиться к одному заданию.");

                exportPath = Path.Combine(exportPath, tasks[0]);
                string templatePath = Path.Combine(RegPaths.App, "SyvetiaTemplate.xlsx");
                if (File.Exists(templatePath))
                {
                    tpEPP = new EPP_Excel();
                    tpEPP.OpenFile(templatePath);
                }

                // Report rows are numbered from 1 in the order the items were checked.
                int j = 0;
                foreach (var rec in intervals)
                {
                    j++;
                    if (tpEPP != null)
                        WriteIntervalRow(tpEPP, rec.IntervalInfo, j);
                    SaveIntervalToTask(rec);
                }
                if (tpEPP != null)
                {
                    // The header is written from the first interval only, after all rows are
                    // filled.
                    WriteHeader(tpEPP, intervals[0].IntervalInfo);
                    tpEPP.Save(Path.Combine(exportPath, "Report.xlsx"));
                }

                // Starting a process with a folder path opens that folder in the shell.
                var proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = exportPath;
                proc.Start();
            }
            catch (Exception Ex)
            {
                if (progressShown) Progress.Close();
                MessageBox.Show("KipDataType (SyvetiaExportToLasForm.cs): " + Ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (tpEPP != null) tpEPP.Close();
                if (progressShown) Progress.Close();
            }
        }

        /// <summary>
        /// Fills named cells in the template: LAS well-info values go under their upper-cased
        /// mnemonic, and reference data goes under the variable name of the entry whose trimmed
        /// name matches. A write that throws is skipped, so missing cells or data do not stop the
        /// report.
        /// </summary>
        private void WriteHeader(EPP_Excel tpEPP, IntervalInfo info)
        {
            foreach (LasInfo lasInfo in info.GetWellInfo())
            {
                try
                {
                    tpEPP[lasInfo.MNEM.ToUpper()] = lasInfo.DATA;
                }
                catch { }
            }
            foreach (ReferInfoData r in info.Well.ReferInfo.Data)
            {
                try
                {
                    // The reference entries are read from RegPaths.ReferPath again for each
                    // reference datum.
                    foreach (ReferEntry entry in ReferEntry.GetEntries(RegPaths.ReferPath).Values)
                    {
                        if (entry.Name.Trim() == r.Name.Trim())
                            tpEPP[entry.VaribleName] = (string)r.Data;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Writes one report row with columns A to L. The row number is index + 18, so the first
        /// interval goes to row 19.
        /// </summary>
        private void WriteIntervalRow(EPP_Excel tpEPP, IntervalInfo info, int index)
        {
            string j = (index + 18).ToString();
            tpEPP["A" + j] = index.ToString();
            DepthDiapason diapason;
            // Intervals recorded by time use TrueDiapason for their depth range instead of
            // Diapason.
            if (info.RegistredByTime)
                diapason = info.TrueDiapason;
            else
                diapason = info.Diapason;
            tpEPP["B" + j] = diapason.UpM.ToString();
            tpEPP["C" + j] = diapason.DownM.ToString();
            tpEPP["D" + j] = info.DirectionStr;
            // Step is divided by 100 as a decimal, so a step of 25 is written as 0.25.
            tpEPP["E" + j] = ((decimal)info.Step / 100).ToString();
            tpEPP["F" + j] = info.StartDateTime.ToLongDateString();
            tpEPP["G" + j] = info.StartDateTime.ToLongTimeString();
            tpEPP["H" + j] = info.EndDateTime.ToLongTimeString();
            tpEPP["I" + j] = info.AvgSpeed.ToString();
            tpEPP["J" + j] = info.Planshet.GetVaribleProborsString();
            tpEPP["K" + j] = info.Planshet.PriborNumber.ToNumsString();
            tpEPP["L" + j] = info.Well.Description;
        }

        /// <summary>
        /// Builds the folder name well_dd.MM.yy_task, using today's date rather than the recording
        /// date. For example, day 5 and month 3 become 05 and 03, followed by the year minus 2000
        /// padded to two digits. An interval without task data gives "", which export rejects.
        /// </summary>
        private string GetTaskFolderName(RecordInterval interval)
        {
            SyvetiaRecInfo recInfo = GetRecInfo(interval.IntervalInfo);
            if (recInfo == null) return "";
            string well = StringExtentions.NormalizeFileName(interval.IntervalInfo.Well.Well.Trim());
            DateTime now = DateTime.Now;
            string date = string.Format("{0:00}.{1:00}.{2:00}", now.Day, now.Month, now.Year - 2000);
            return well + "_" + date + "_" + recInfo.Task;
        }

        /// <summary>
        /// Writes one interval into its task folder as a LAS file and a .dlt copy, both named after
        /// the task data's string form. Intervals without task data are skipped silently.
        /// </summary>
        private void SaveIntervalToTask(RecordInterval interval)
        {
            string tasksPath = Path.Combine(RegPaths.RegistrationDataPath, "SyvetiaTasks");
            Directory.CreateDirectory(tasksPath);
            SyvetiaRecInfo recInfo = GetRecInfo(interval.IntervalInfo);
            if (recInfo == null) return;
            string taskPath = Path.Combine(tasksPath, GetTaskFolderName(interval));
            Directory.CreateDirectory(taskPath);
            string lasPath = Path.Combine(taskPath, string.Format("{0}.las", recInfo));
            // Appends the step to each curve mnemonic before writing, so "GK" with step "2"
            // becomes "GK2". This changes the in-memory curves of the interval being saved.
            foreach (var curve in interval.IntervalInfo.Planshet.Curves)
            {
                curve.Mnemonic = curve.Mnemonic + recInfo.Step;
            }
            interval.SaveToLas(lasPath, false, interval.IntervalInfo.Planshet.LasWritingParams);
            string dltPath = Path.Combine(taskPath, string.Format("{0}{1}", recInfo, ".dlt"));
            // Overwrites an existing .dlt copy of the same name.
            File.Copy(interval.IntervalInfo.FileName, dltPath, true);
        }

        private void checkAllButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                listView1.Items[i].Checked = true;
            }
        }

        private void uncheckAllButton_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < listView1.Items.Count; i++)
            {
                listView1.Items[i].Checked = false;
            }
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The task button works only with exactly one selected row, which matches MultiSelect
            // being off.
            addTaskButton.Enabled = listView1.SelectedItems.Count == 1;
        }

        /// <summary>
        /// Lets the user pick a task and step for the selected interval, then saves them in the
        /// interval's "SyvetiaRecInfo" tag and writes the file back. Intervals with no existing
        /// task data return early, so this button only changes a task that is already there.
        /// </summary>
        private void addTaskButton_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 0) return;
            KipIntervalItem interval = listView1.SelectedItems[0].Tag as KipIntervalItem;
            if (interval == null) return;
            SyvetiaRecInfo recInfo = GetRecInfo(interval.Info);
            if (recInfo == null) return;
            SyvetiaSelectTaskForm form = new SyvetiaSelectTaskForm(recInfo);

            if (form.ShowDialog() == DialogResult.OK)
            {
                // A fresh object holds only the chosen task and step names; other fields of the
                // old task data are not carried over.
                SyvetiaRecInfo info = new SyvetiaRecInfo();
                info.Task = form.SelectedTask.Name;
                info.Step = form.SelectedStep.Name;
                recInfo = info;
            }
            else return;

            bool progressShown = Progress.Show("Сохранение задания...", false);
            try
            {
                var tag = interval.Info.Tag.FirstOrDefault(t => t.Name == "SyvetiaRecInfo");
                // The old tag is removed first so the interval keeps at most one "SyvetiaRecInfo"
                // tag.
                if (tag != null) interval.Info.Tag.Remove(tag);
                MemoryStream mem = new MemoryStream();
                Utils.SaveAsXml(recInfo, mem);
                interval.Info.Tag.Add(new BinaryTag("SyvetiaRecInfo", mem.ToArray()));
                // The file is reopened as a RecordInterval, given the updated tag list, saved over
                // itself and closed. The list is then refilled so the Task column shows the new
                // value.
                RecordInterval rec = new RecordInterval(interval.FileName, false);
                rec.IntervalInfo.Tag = interval.Info.Tag;
                rec.Save(interval.FileName);
                rec.Close();
                FillListView();
            }
            finally
            {
                if (progressShown) Progress.Close();
            }
        }

        /// <summary>
        /// Standard designer dispose: the components container is released only on explicit
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The list view's check boxes select intervals for export, its single
        /// selection enables the task button, and the combo box change handler refills the list.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyvetiaExportToLasForm));
            this.listView1 = new System.Windows.Forms.ListView();
            this.dateColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.diapasonColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.deviceColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.directionColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.wellColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.descriptionColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.deviceNumberColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.taskColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.selIntervalTimeCombpBox = new Brideno.Controls.EnumCombpBox();
            this.exportButton = new System.Windows.Forms.Button();
            this.uncheckAllButton = new System.Windows.Forms.Button();
            this.checkAllButton = new System.Windows.Forms.Button();
            this.addTaskButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.CheckBoxes = true;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.dateColumnHeader,
            this.diapasonColumnHeader,
            this.deviceColumnHeader,
            this.directionColumnHeader,
            this.wellColumnHeader,
            this.descriptionColumnHeader,
            this.deviceNumberColumnHeader,
            this.taskColumnHeader});
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(12, 12);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(792, 368);
            this.listView1.TabIndex = 17;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // dateColumnHeader
            // 
            this.dateColumnHeader.Text = "Дата/Время";
            this.dateColumnHeader.Width = 116;
            // 
            // diapasonColumnHeader
            // 
            this.diapasonColumnHeader.Text = "Интервал";
            this.diapasonColumnHeader.Width = 126;
            // 
            // deviceColumnHeader
            // 
            this.deviceColumnHeader.Text = "Прибор";
            this.deviceColumnHeader.Width = 79;
            // 
            // directionColumnHeader
            // 
            this.directionColumnHeader.Text = "Направление";
            this.directionColumnHeader.Width = 62;
            // 
            // wellColumnHeader
            // 
            this.wellColumnHeader.Text = "Скважина";
            this.wellColumnHeader.Width = 70;
            // 
            // descriptionColumnHeader
            // 
            this.descriptionColumnHeader.Text = "Описание";
            this.descriptionColumnHeader.Width = 110;
            // 
            // deviceNumberColumnHeader
            // 
            this.deviceNumberColumnHeader.Text = "Номер прибора";
            // 
            // taskColumnHeader
            // 
            this.taskColumnHeader.Text = "Задание";
            this.taskColumnHeader.Width = 150;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(9, 438);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 13);
            this.label1.TabIndex = 20;
            this.label1.Text = "Показать за:";
            // 
            // selIntervalTimeCombpBox
            // 
            this.selIntervalTimeCombpBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.selIntervalTimeCombpBox.Location = new System.Drawing.Point(12, 454);
            this.selIntervalTimeCombpBox.MaximumSize = new System.Drawing.Size(500, 21);
            this.selIntervalTimeCombpBox.MinimumSize = new System.Drawing.Size(0, 21);
            this.selIntervalTimeCombpBox.Name = "selIntervalTimeCombpBox";
            this.selIntervalTimeCombpBox.Selected = null;
            this.selIntervalTimeCombpBox.Size = new System.Drawing.Size(120, 21);
            this.selIntervalTimeCombpBox.TabIndex = 19;
            this.selIntervalTimeCombpBox.SelectedItemChanged += new System.EventHandler<System.EventArgs>(this.selIntervalTimeCombpBox_SelectedItemChanged);
            // 
            // exportButton
            // 
            this.exportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.exportButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.exportButton.Location = new System.Drawing.Point(674, 454);
            this.exportButton.Name = "exportButton";
            this.exportButton.Size = new System.Drawing.Size(130, 23);
            this.exportButton.TabIndex = 18;
            this.exportButton.Text = "Экспорт";
            this.exportButton.UseVisualStyleBackColor = true;
            this.exportButton.Click += new System.EventHandler(this.exportButton_Click);
            // 
            // uncheckAllButton
            // 
            this.uncheckAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.uncheckAllButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.uncheckAllButton.Location = new System.Drawing.Point(114, 386);
            this.uncheckAllButton.Name = "uncheckAllButton";
            this.uncheckAllButton.Size = new System.Drawing.Size(111, 23);
            this.uncheckAllButton.TabIndex = 22;
            this.uncheckAllButton.TabStop = false;
            this.uncheckAllButton.Text = "Снять все";
            this.uncheckAllButton.UseVisualStyleBackColor = true;
            this.uncheckAllButton.Click += new System.EventHandler(this.uncheckAllButton_Click);
            // 
            // checkAllButton
            // 
            this.checkAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkAllButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.checkAllButton.Location = new System.Drawing.Point(12, 386);
            this.checkAllButton.Name = "checkAllButton";
            this.checkAllButton.Size = new System.Drawing.Size(96, 23);
            this.checkAllButton.TabIndex = 21;
            this.checkAllButton.TabStop = false;
            this.checkAllButton.Text = "Выбрать все";
            this.checkAllButton.UseVisualStyleBackColor = true;
            this.checkAllButton.Click += new System.EventHandler(this.checkAllButton_Click);
            // 
            // addTaskButton
            // 
            this.addTaskButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.addTaskButton.Enabled = false;
            this.addTaskButton.Location = new System.Drawing.Point(729, 386);
            this.addTaskButton.Name = "addTaskButton";
            this.addTaskButton.Size = new System.Drawing.Size(75, 23);
            this.addTaskButton.TabIndex = 23;
            this.addTaskButton.Text = "Задание";
            this.addTaskButton.UseVisualStyleBackColor = true;
            this.addTaskButton.Click += new System.EventHandler(this.addTaskButton_Click);
            // 
            // SyvetiaExportToLasForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(816, 489);
            this.Controls.Add(this.addTaskButton);
            this.Controls.Add(this.uncheckAllButton);
            this.Controls.Add(this.checkAllButton);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.selIntervalTimeCombpBox);
            this.Controls.Add(this.exportButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SyvetiaExportToLasForm";
            this.Text = "Экспорт в LAS";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
