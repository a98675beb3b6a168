/*
 * Lists the saved recording intervals, lets the user check some of them and writes them out with
 * the LAS writing parameters shown in the right-hand grid. The constructor loads every
 * "*.interval" file once into _FoundIntervals. FillIntervals then rebuilds the list view from that
 * cache whenever the time filter changes, a column is sorted or files are deleted, and each row
 * keeps its KipIntervalItem in Tag for the handlers. The folder mode, chosen folder and per-well
 * subfolder flag are saved in UserSettings under keys built from the form caption, so changing
 * Text changes which saved values are read back.
 */
namespace Brideno
{
    using Brideno.Controls;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public partial class SendToKipDialog : Form
    {
        #region Атрибуты
        /// <summary>
        /// Backing field for LasWritingParams; set it through the property so the grid stays bound
        /// to the object Create_button_Click later writes with.
        /// </summary>
        private LasWritingParams _LasWritingParams;
        private PropertyGrid IntervalInfo_propertyGrid;
        private Label label1;
        private Label label2;
        private Button Create_button;
        private Button OpenFilder_button;
        private Button SelectAll_button;
        private Button ClearSelection_button;
        private Button Delete_button;
        private PropertyGrid WriteParams_propertyGrid;
        private Label label3;
        private Button Exit_button;
        private Button ViewInterval_button;
        private EnumCombpBox TimeFilter_CombpBox;
        private Label label4;
        private ListView Intervals_listView;
        private ColumnHeader Date_columnHeader;
        private ColumnHeader Depth_columnHeader;
        private ColumnHeader Name_columnHeader;
        private ColumnHeader Direction_columnHeader;
        private ColumnHeader Well_columnHeader;
        private ColumnHeader Description_columnHeader;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem openIntervalToolStripMenuItem;
        private ToolStripMenuItem editWellInfoToolStripMenuItem;
        private ColumnHeader SN_columnHeader;
        private GroupBox groupBox1;
        private Panel FolderSelect_panel;
        private Button button1;
        private Label Folder_label;
        private RadioButton SelectedFolder_radioButton;
        private RadioButton NewFolder_radioButton;
        /// <summary>
        /// Every interval that loaded without error, including those the time filter hides; the
        /// list view shows only a filtered subset of this cache.
        /// </summary>
        private List<KipIntervalItem> _FoundIntervals = new List<KipIntervalItem>();
        private PageSetupDialog pageSetupDialog1;
        private CheckBox WellNumFolder_checkBox;
        private ColumnHeader Asm_columnHeader;
        /// <summary>
        /// Folder that OpenFolder_button_Click opens; Create_button_Click points it at the folder
        /// it last wrote to.
        /// </summary>
        private string CurrentFolder = RegPaths.RegistrationDataPath;
        #endregion

        #region Свойства

        /// <summary>
        /// Column sorting replaces this list with a new ordered one, and FillIntervals lists rows
        /// in its order.
        /// </summary>
        public List<KipIntervalItem> FoundIntervals
        {
            get => _FoundIntervals;
            set => _FoundIntervals = value;
        }

        /// <summary>
        /// The setter also binds the object to the grid, so edits made in the grid change the same
        /// instance used for writing.
        /// </summary>
        public LasWritingParams LasWritingParams
        {
            get => _LasWritingParams;
            set
            {
                _LasWritingParams = value;
                WriteParams_propertyGrid.SelectedObject = value;
            }
        }
        #endregion
        public SendToKipDialog()
        {
            InitializeComponent();
            TimeFilter_CombpBox.SetItems(typeof(IntervalTimeFilter));
            // SearchIntervals runs before the filter is selected, so any fill raised by that
            // selection already sees the loaded intervals.
            SearchIntervals();
            TimeFilter_CombpBox.Selected = IntervalTimeFilter.LastDay;
            LasWritingParams = new LasWritingParams();
            IntervalInfo_propertyGrid.ViewForeColor = System.Drawing.Color.FromArgb(128, 1, 1, 1);
            // KipPath is only the default; a folder stored in the settings below replaces it.
            Folder_label.Text = KipPath;
            object rlTmp = UserSettings.Get(Text + "_IsSelectedFolder");
            // Setting Checked here fires the radio handler, which shows the folder panel and
            // writes the same value straight back to the settings.
            if (rlTmp is bool)
                SelectedFolder_radioButton.Checked = (bool)rlTmp;
            rlTmp = UserSettings.Get(Text + "_SelectedFolder");
            if (rlTmp is string)
                Folder_label.Text = (string)rlTmp;
            rlTmp = UserSettings.Get(Text + "_WellNumFolder");
            if (rlTmp is bool)
                WellNumFolder_checkBox.Checked = (bool)rlTmp;
            UIUtils.ApplyScaleToColumns(Intervals_listView);
        }

        #region Заполнение

        /// <summary>
        /// Each file that throws while loading is collected instead of stopping the search; after
        /// the progress window closes, the user may delete all of them at once.
        /// </summary>
        void SearchIntervals()
        {
            // PCreated records whether this call opened the progress window, so only the caller
            // that opened it closes it.
            bool PCreated = Progress.Show("Searching intervals".Loc("Поиск интервалов","İntervalların axtarışı"), false, false);
            List<string> bad = new List<string>();
            try
            {
                // Only the top level of the intervals folder is searched.
                string[] fileNames = Directory.GetFiles(Path.Combine(RegPaths.IntervalsPath,Reg3Config.Instance.IntervalsFolder), "*.interval");
                for (int i = 0; i < fileNames.Length; i++)
                {
                    Progress.SetValue(i, fileNames.Length);
                    KipIntervalItem IntervalItem = null;
                    try
                    {
                        IntervalItem = new KipIntervalItem(fileNames[i]);
                        _FoundIntervals.Add(IntervalItem);
                    }
                    catch
                    {
                        bad.Add(fileNames[i]);
                    }
                }
            }
            finally
            {
                if (PCreated)
                    Progress.Close();
            }
            if (bad.Count > 0)
            {
                string names = "";
                foreach (string fn in bad)
                    names += Path.GetFileName(fn) + "\r\n";
                if (MessageBox.Show(
                    "Не удалось открыть следующие интервалы:\r\n\n" + names +
                    "\r\nУдалить интервалы?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    foreach (string fn in bad)
                        File.Delete(fn);
            }
        }

        /// <summary>
        /// The selected filter's numeric value is used as a maximum age in days, measured from the
        /// interval's start to now. With a filter value of 7, an interval started 3.5 days ago is
        /// shown and one started 8 days ago is not; IntervalTimeFilter.All shows every age.
        /// </summary>
        void FillIntervals()
        {
            Intervals_listView.Items.Clear();
            foreach (KipIntervalItem item in _FoundIntervals)
            {
                IntervalTimeFilter Filter = (IntervalTimeFilter)TimeFilter_CombpBox.Selected;
                TimeSpan span = DateTime.Now - item.Info.StartDateTime;
                int dayNum = (int)Filter;
                // Rows whose file no longer exists are skipped; this is how intervals deleted on
                // disk drop out of the list although they stay in _FoundIntervals.
                if (File.Exists(item.FileName))
                    if ((span.TotalDays <= dayNum) || (Filter == IntervalTimeFilter.All))
                {
                    // Sub-items are added in the same order as the eight column headers, which
                    // Intervals_listView_ColumnClick relies on when mapping a column index to a
                    // sort key.
                    ListViewItem LV_item = new ListViewItem(
                        item.Info.StartDateTime.ToShortDateString() + " " + item.Info.StartDateTime.ToShortTimeString());
                    LV_item.SubItems.Add(item.Info.Diapason.ToStringM());
                    LV_item.SubItems.Add(item.Info.DeviceName);
                    LV_item.SubItems.Add(item.Info.DirectionStr);
                    LV_item.SubItems.Add(item.Info.Well.Well);
                    string s = item.Info.Well.Description;
                    if (s == null)
                        s = "";
                    // The file name test ignores case, so "[RESTORE]x.interval" also gets the
                    // "[Restore] " prefix in the description column.
                    if (Path.GetFileName(item.FileName).ToLower().StartsWith("[restore]"))
                            s = "[Restore] " + s;
                    LV_item.SubItems.Add(s);
                    LV_item.SubItems.Add(item.Info.Device_Number.ToNumsString());
                    LV_item.SubItems.Add(item.Info.AsmItemsNames);
                    // Handlers below recognise interval rows by a KipIntervalItem in Tag.
                    LV_item.Tag = item;
                    Intervals_listView.Items.Add(LV_item);
                }
            }
        }
        #endregion

        #region Обработчики событий
        /// <summary>
        /// ItemChecked fires after the change, so cnt already counts the row just checked or
        /// unchecked.
        /// </summary>
        private void Intervals_listView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            int cnt = Intervals_listView.CheckedItems.Count;
            if (e.Item.Checked)
            {
                KipIntervalItem iItem = e.Item.Tag as KipIntervalItem;
                if (iItem != null)
                {
                    // Checking a row swaps the grid to that interval's own writing parameters with
                    // Sk cleared; when several rows are checked, the last one checked decides the
                    // parameters used for all.
                    LasWritingParams = iItem.Info.Planshet.LasWritingParams;
                    LasWritingParams.Sk = null;
                }
            }
            Delete_button.Enabled = Create_button.Enabled = cnt > 0;
        }

        /// <summary>
        /// When the selection becomes empty nothing is reset, so the info grid and the view button
        /// keep their previous state.
        /// </summary>
        private void Intervals_listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Intervals_listView.SelectedItems.Count > 0)
            {
                KipIntervalItem iItem = Intervals_listView.SelectedItems[0].Tag as KipIntervalItem;
                ViewInterval_button.Enabled = iItem != null;
                if (iItem != null)
                {
                    IntervalInfo_propertyGrid.SelectedObject = iItem.Info;
                }
            }
        }
        /// <summary>
        /// Plain concatenation, so RegistrationDataPath must already end with a path separator.
        /// </summary>
        public string KipPath => RegPaths.RegistrationDataPath + "KIP\\";

        private void Create_button_Click(object sender, EventArgs e)
        {
          
            // The progress window opens before the empty check; the early return still passes
            // through finally, which closes it, and Err stays empty so no error box appears.
            bool PCreated = Progress.Show("Creating file".Loc("Создание файлов", "Faylların yaradılması"), false, false);
            string Err = "";
            try
            {
                
                if (Intervals_listView.CheckedItems.Count == 0)
                {
                    MessageBox.Show("Select intervals".Loc("Выберите интервалы", "İntervalları seçin"), Text);
                    return;
                }
                Progress.SetCaption("Reading interval".Loc("Чтение интервала", "İntervalın oxunması"));
                List<Registration.RecordInterval> intervals = new List<Registration.RecordInterval>();
                List<string> wells = new List<string>();
                foreach (ListViewItem item in Intervals_listView.CheckedItems)
                {
                    if (item.Tag is KipIntervalItem)
                    {
                        Registration.RecordInterval interval = (item.Tag as KipIntervalItem).GetInterval();
                        interval.IntervalInfo = (item.Tag as KipIntervalItem).Info;

                        intervals.Add(interval);

                        // Well names are trimmed, normalised for file names and kept once each;
                        // empty names are skipped. For wells "12", "12" and "15" the list is "12",
                        // "15" and well becomes "12, 15".
                        string s = interval.IntervalInfo.Well.Well.Trim().NormalizeFileName();
                        if (s.Length > 0 && !wells.Contains(s))
                            wells.Add(s);
                    }
                }
                string well = "Неизвестная скважина";
                if (wells.Count > 0)
                    well = wells[0];
                for (int i = 1; i < wells.Count; i++)
                    well += ", " + wells[i];
                string newDir = KipPath;
                if (!Directory.Exists(newDir))
                    Directory.CreateDirectory(newDir);
                // Default target is a new subfolder of KipPath named by the date string and the
                // first checked interval's device, for example "<date> (DeviceA)\".
                newDir = newDir + StringExtentions.GetDateString(true) +
                    " (" + intervals[0].IntervalInfo.DeviceName + ")\\";
                // In chosen-folder mode the saved folder replaces the default; with the well
                // option on, a subfolder named by the joined wells is added, with leading and
                // trailing dots removed.
                if (SelectedFolder_radioButton.Checked)
                {
                    newDir = Folder_label.Text;
                    if (WellNumFolder_checkBox.Checked)
                        newDir = Path.Combine(newDir, well.Trim('.'));
                }
                if (!Directory.Exists(newDir))
                    Directory.CreateDirectory(newDir);
                
                // CreateFiles returns error text instead of throwing for per-file problems;
                // finally shows it after the progress window is closed.
                Err = intervals.CreateFiles(newDir, LasWritingParams);
                CurrentFolder = newDir;
                OpenFilder_button.Visible = true;
            }
            finally
            {
                if (PCreated)
                    Progress.Close();
                if (Err.Length > 0)
                    MessageBox.Show(Err, "Ошибки");
            }
        }

        private void OpenFolder_button_Click(object sender, EventArgs e)
        {
            if (Directory.Exists(CurrentFolder))
                System.Diagnostics.Process.Start("explorer.exe", CurrentFolder);
        }
        private void SendToKipDialog_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each assignment raises ItemChecked, so after this loop the parameters grid shows the
        /// last row's parameters.
        /// </summary>
        private void SelectAll_button_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < Intervals_listView.Items.Count; i++)
                Intervals_listView.Items[i].Checked = true;
        }
        private void ClearSelection_button_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < Intervals_listView.Items.Count; i++)
                Intervals_listView.Items[i].Checked = false;
        }

        /// <summary>
        /// The prompt reports the checked count; only the files are deleted, and the following
        /// FillIntervals hides their rows because they no longer exist on disk.
        /// </summary>
        private void Delete_button_Click(object sender, EventArgs e)
        {
            string p = "Delete selected elements".Loc("Удалить отмеченные элементы", "Seçilmiş elementləri sil") + " (" + Intervals_listView.CheckedItems.Count.ToString() + ")?";
            if (Intervals_listView.CheckedItems.Count > 0)
                if (MessageBox.Show(p, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    foreach (ListViewItem item in Intervals_listView.CheckedItems)
                    {
                        KipIntervalItem iItem = item.Tag as KipIntervalItem;
                        if (iItem != null)
                        {
                            File.Delete(iItem.FileName);
                        }
                    }
                    FillIntervals();
                    Delete_button.Enabled = false;
                }
        }

        private void WriteParams_propertyGrid_Click(object sender, EventArgs e)
        {
        }

        private void Exit_button_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ViewInterval_button_Click(object sender, EventArgs e)
        {
            if (Intervals_listView.SelectedItems.Count > 0)
            {
                KipIntervalItem iItem = Intervals_listView.SelectedItems[0].Tag as KipIntervalItem;
                if (iItem != null)
                    ViewInterval(iItem);
            }
        }

        /// <summary>
        /// Opens the interval in the external host program rather than inside this dialog.
        /// </summary>
        public void ViewInterval(KipIntervalItem item)
        {
            RunReg3Host("-interval", item.FileName);
        }

        /// <summary>
        /// Resolved relative to RegPaths.App when the host is started.
        /// </summary>
        public static string Reg3HostApp { get; set; } = "Reg3Host.exe";

        /// <summary>
        /// Every argument is wrapped in double quotes and prefixed by a space, so ("-interval",
        /// "C:\a b.interval") becomes  "-interval" "C:\a b.interval". If the executable does not
        /// exist, nothing is started and nothing is reported.
        /// </summary>
        public static void RunReg3Host(params string[] prm)
        {
            System.Diagnostics.Process Process = new System.Diagnostics.Process();
            Process.StartInfo.FileName = Path.Combine(RegPaths.App, Reg3HostApp);
            if (File.Exists(Process.StartInfo.FileName))
            {
                Process.StartInfo.UseShellExecute = false;
                Process.StartInfo.Arguments = "";
                foreach (string s in prm)
                    Process.StartInfo.Arguments += " \"" + s + "\"";
                Process.Start();
            }
        }
        private void TimeFilter_CombpBox_SelectedItemChanged(object sender, EventArgs e)
        {
            FillIntervals();
        }

        /// <summary>
        /// Each column index maps to the field shown in that column, and sorting is always
        /// ascending; clicking the same column again gives the same order. LINQ orderby is stable,
        /// so ties keep their previous relative order.
        /// </summary>
        private void Intervals_listView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            switch (e.Column)
            {
                case 0:
                    FoundIntervals = (from i in FoundIntervals
                                      orderby i.Info.StartDateTime
                                      select i).ToList();
                    break;
                case 1:
                    FoundIntervals = (from i in FoundIntervals
                                      orderby i.Info.Diapason.Up
                                      select i).ToList();
                    break;
                case 2:
                    FoundIntervals = (from i in FoundIntervals
                                      orderby i.Info.DeviceName
                                      select i).ToList();
                    break;
                case 3:
                    // Sorts by the Direction value, while the column displays DirectionStr.
                    FoundIntervals = (from i in FoundIntervals
                                      orderby i.Info.Direction
                                      select i).ToList();
                    break;
                case 4:
                    FoundIntervals = (from i in FoundIntervals
                                      orderby i.Info.Well.Well
                                      select i).ToList();
                    break;
                case 5:
                    FoundIntervals = (from i in FoundIntervals
                                      orderby i.Info.Well.Description
                                      select i).ToList();
                    break;
                case 6:
                    // Sorts by the same text shown in the column, as strings rather than numbers.
                    FoundIntervals = (from i in FoundIntervals
                                      orderby i.Info.Device_Number.ToNumsString()
                                      select i).ToList();
                    break;
                case 7:
                    FoundIntervals = (from i in FoundIntervals
                                      orderby i.Info.AsmItemsNames
                                      select i).ToList();
                    break;
            }
            FillIntervals();
        }

        private void openIntervalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Intervals_listView.SelectedItems.Count > 0)
            {
                ListViewItem li = Intervals_listView.SelectedItems[0];
                if ((li != null) && (li.Tag is KipIntervalItem))
                {
                    ViewInterval(li.Tag as KipIntervalItem);
                }
            }
        }

        /// <summary>
        /// The dialog edits a clone of the well info, so cancelling leaves the cached item
        /// untouched.
        /// </summary>
        private void editWellInfoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Intervals_listView.SelectedItems.Count > 0)
            {
                ListViewItem li = Intervals_listView.SelectedItems[0];
                if ((li != null) && (li.Tag is KipIntervalItem))
                {
                    KipIntervalItem item = li.Tag as KipIntervalItem;
                    Dialogs.Registration.WellInfoDlg d = new Dialogs.Registration.WellInfoDlg(item.Info.Well.CloneXml() as WellInfo);
                    if (d.ShowDialog() == DialogResult.OK)
                    {
                        // The interval is opened from its file, given the new well, marked
                        // modified, saved to a temporary file and closed before that copy
                        // overwrites the original.
                        Registration.RecordInterval interval = new Registration.RecordInterval(item.FileName, false);
                        interval.IntervalInfo.Well = d.WellInfo;
                        string tmp = Path.GetTempFileName();
                        interval.IntervalInfo.Modifed = true;
                        interval.Save(tmp);
                        interval.Close();
                        File.Copy(tmp, item.FileName, true);
                        File.Delete(tmp);
                        
                        // The item is reloaded from disk and put back at the same index, so the
                        // current sort order survives the refresh.
                        int i = FoundIntervals.IndexOf(item);
                        FoundIntervals.Remove(item);
                        item = new KipIntervalItem(item.FileName);
                        FoundIntervals.Insert(i, item);
                        FillIntervals();
                        IntervalInfo_propertyGrid.SelectedObject = interval.IntervalInfo;
                    }
                }
            }
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Both menu entries need a selected row, so they are enabled only when one exists.
            openIntervalToolStripMenuItem.Enabled = editWellInfoToolStripMenuItem.Enabled 
                = Intervals_listView.SelectedItems.Count > 0;
        }

        #endregion

        private void TimeFilter_CombpBox_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Handles both radio buttons; the folder panel is visible only in chosen-folder mode, and
        /// the mode is saved on every change.
        /// </summary>
        private void NewFolder_radioButton_CheckedChanged(object sender, EventArgs e)
        {
            FolderSelect_panel.Visible = SelectedFolder_radioButton.Checked;
            UserSettings.Set(Text + "_IsSelectedFolder", SelectedFolder_radioButton.Checked);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The browser starts at the folder currently shown; only a confirmed choice updates
            // the label and the saved setting.
            FolderBrowserDialog form = new FolderBrowserDialog { SelectedPath = Folder_label.Text };
            if (form.ShowDialog() == DialogResult.OK)
            {
                Folder_label.Text = form.SelectedPath;
                UserSettings.Set(Text + "_SelectedFolder", form.SelectedPath);
            }
        }

        private void WellNumFolder_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Saved immediately, so the option applies the next time this dialog opens even if
            // nothing is created.
            UserSettings.Set(Text + "_WellNumFolder", WellNumFolder_checkBox.Checked);
        }

        private void label4_Click(object sender, EventArgs e)
        {

        }
    }
}
