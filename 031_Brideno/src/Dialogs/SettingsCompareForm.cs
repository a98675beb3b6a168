/*
 * Compares two sets of settings, each a planshet plus its device config file, and lists their
 * differences. Each side is filled either from a planshet chosen in a dialog, with the config
 * found by a path derived from it, or from the current pair passed to the constructor. Every side
 * change updates that side's label and calls Compare. Compare does nothing until both pairs are
 * complete. It then diffs planshets and configs separately and fills one tab for each.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Dialogs
{
    public class SettingsCompareForm : Form
    {
        /// <summary>
        /// Side 1, side 2 and the current planshet; the PriborConfig fields below pair with them in
        /// the same way.
        /// </summary>
        Brideno.Registration.Planshet PLT1, PLT2, CUR_PLT;
        PriborConfig CFG1, CFG2, CUR_CFG;

        private IContainer components;
        private GroupBox groupBox1;
        private Button UseCurrent1_button;
        private Button OpenPlt1_button;
        private GroupBox groupBox2;
        private Button UseCurrent2_button;
        private Button OpenPlt2_button;
        private TabControl tabControl1;
        private TabPage Plt_tabPage;
        private ListView Plt_listView;
        private TabPage Cfg_tabPage;
        private ListView Cfg_listView;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private Label Settings1_label;
        private Label Settings2_label;
        private Label NoDiffPlt_label;
        private Label NoDiffCfg_label;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;

        public SettingsCompareForm(Brideno.Registration.Planshet curPlt, PriborConfig curCfg)
        {
            InitializeComponent();

            CUR_PLT = curPlt;
            CUR_CFG = curCfg;
        }

        /// <summary>
        /// Returns null when the dialog is cancelled or nothing is selected; callers then leave
        /// that side unchanged.
        /// </summary>
        Brideno.Registration.Planshet OpenPlt()
        {
            Registration.OpenPltDlg dlg = new Registration.OpenPltDlg();
            if(dlg.ShowDialog()==DialogResult.OK)
                if (dlg.SelectedPlanshet != null)
                    return dlg.SelectedPlanshet;
            return null;
        }

        PriborConfig OpenCfg(Brideno.Registration.Planshet p)
        {
            // The settings root is three folders above the planshet file: for D:\A\B\C\x.plt it is
            // D:\A, giving D:\A\Cfg\<PriborName>.pcfg.
            string cfgFn = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(p.FileName))),"Cfg",p.PriborName+".pcfg");
            if (File.Exists(cfgFn))
                return PriborConfig.FromFile(cfgFn);
            // A missing config yields null, so that side shows "Не выбраны" and Compare does
            // nothing until a complete pair is chosen.
            return null;
        }

        private void OpenPlt1_button_Click(object sender, EventArgs e)
        {
            Brideno.Registration.Planshet plt = OpenPlt();
            if(plt!=null)
            {
                PLT1 = plt;
                CFG1 = OpenCfg(plt);
                Settings1_label.Text = SettingsToString(PLT1, CFG1);
                Compare();
            }
        }

        private void UseCurrent1_button_Click(object sender, EventArgs e)
        {
            // Choosing current on both sides compares the same objects against each other.
            PLT1 = CUR_PLT;
            CFG1 = CUR_CFG;
            Settings1_label.Text = SettingsToString(PLT1, CFG1);
            Compare();
        }

        private void OpenPlt2_button_Click(object sender, EventArgs e)
        {
            Brideno.Registration.Planshet plt = OpenPlt();
            if (plt != null)
            {
                PLT2 = plt;
                CFG2 = OpenCfg(plt);
                Settings2_label.Text = SettingsToString(PLT2, CFG2);
                Compare();
            }
        }

        private void Plt_listView_SizeChanged(object sender, EventArgs e)
        {
        }

        private void UseCurrent2_button_Click(object sender, EventArgs e)
        {
            PLT2 = CUR_PLT;
            CFG2 = CUR_CFG;
            Settings2_label.Text = SettingsToString(PLT2, CFG2);
            Compare();
        }

        /// <summary>
        /// Three lines: the settings root folder, the planshet's relative name and the config file
        /// name.
        /// </summary>
        string SettingsToString(Brideno.Registration.Planshet plt,PriborConfig cfg)
        {
            if(plt!=null && cfg!=null)
                return Path.GetDirectoryName(Path.GetDirectoryName(Path.GetDirectoryName(plt.FileName))) + "\r\n" + 
                    plt.RelativeFileName + "\r\n" + cfg.Name + ".pcfg";
            return "Не выбраны";
        }

        void Compare()
        {
            // With any of the four missing, results from an earlier comparison stay on screen.
            if(PLT1!=null && PLT2!=null && CFG1!=null && CFG2!=null)
            {
                var pltDiff = ObjectCompare.Compare(PLT1, PLT2);
                var cfgDiff = ObjectCompare.Compare(CFG1, CFG2);
                NoDiffPlt_label.Visible = pltDiff.Count == 0;
                NoDiffCfg_label.Visible = cfgDiff.Count == 0;
                Plt_tabPage.Text = String.Format("Планшет ({0})",pltDiff.Count);
                Cfg_tabPage.Text = String.Format("Файл прибора ({0})", cfgDiff.Count);
                DiffToListview(Plt_listView, pltDiff);
                DiffToListview(Cfg_listView, cfgDiff);

            }
        }

        /// <summary>
        /// Diffs are bucketed by their Path, and each bucket becomes one ListView group.
        /// </summary>
        void DiffToListview(ListView list, List<ObjectsDiffItem> diffs)
        {
            list.SuspendLayout();
            list.Items.Clear();
            Dictionary<string, List<ObjectsDiffItem>> groups = new Dictionary<string, List<ObjectsDiffItem>>();
            foreach(var item in diffs)
            {
                if (!groups.ContainsKey(item.Path))
                {
                    groups.Add(item.Path, new List<ObjectsDiffItem>());
                }
                groups[item.Path].Add(item);
            }
            
            foreach(string s in groups.Keys)
            {
                ListViewGroup group = new ListViewGroup(s);
                list.Groups.Add(group);
                
                foreach(var item in groups[s])
                {
                    // Val1 goes under column "1" (side 1) and Val2 under column "2" (side 2).
                    ListViewItem li = new ListViewItem(item.Val1,group);
                    li.SubItems.Add(item.Val2);
                    list.Items.Add(li);
                }
            }
            
            list.ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Brideno.Dialogs.SettingsCompareForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.Settings1_label = new System.Windows.Forms.Label();
            this.UseCurrent1_button = new System.Windows.Forms.Button();
            this.OpenPlt1_button = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.Settings2_label = new System.Windows.Forms.Label();
            this.UseCurrent2_button = new System.Windows.Forms.Button();
            this.OpenPlt2_button = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.Plt_tabPage = new System.Windows.Forms.TabPage();
            this.NoDiffPlt_label = new System.Windows.Forms.Label();
            this.Plt_listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.Cfg_tabPage = new System.Windows.Forms.TabPage();
            this.NoDiffCfg_label = new System.Windows.Forms.Label();
            this.Cfg_listView = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.Plt_tabPage.SuspendLayout();
            this.Cfg_tabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.Settings1_label);
            this.groupBox1.Controls.Add(this.UseCurrent1_button);
            this.groupBox1.Controls.Add(this.OpenPlt1_button);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(409, 136);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Настройки 1";
            // 
            // Settings1_label
            // 
            this.Settings1_label.AutoSize = true;
            this.Settings1_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Settings1_label.Location = new System.Drawing.Point(10, 82);
            this.Settings1_label.Name = "Settings1_label";
            this.Settings1_label.Size = new System.Drawing.Size(78, 13);
            this.Settings1_label.TabIndex = 2;
            this.Settings1_label.Text = "Не выбрано";
            // 
            // UseCurrent1_button
            // 
            this.UseCurrent1_button.Location = new System.Drawing.Point(13, 52);
            this.UseCurrent1_button.Name = "UseCurrent1_button";
            this.UseCurrent1_button.Size = new System.Drawing.Size(147, 23);
            this.UseCurrent1_button.TabIndex = 1;
            this.UseCurrent1_button.Text = "Использовать текущий";
            this.UseCurrent1_button.UseVisualStyleBackColor = true;
            this.UseCurrent1_button.Click += new System.EventHandler(this.UseCurrent1_button_Click);
            // 
            // OpenPlt1_button
            // 
            this.OpenPlt1_button.Location = new System.Drawing.Point(13, 23);
            this.OpenPlt1_button.Name = "OpenPlt1_button";
            this.OpenPlt1_button.Size = new System.Drawing.Size(147, 23);
            this.OpenPlt1_button.TabIndex = 0;
            this.OpenPlt1_button.Text = "Открыть планшет";
            this.OpenPlt1_button.UseVisualStyleBackColor = true;
            this.OpenPlt1_button.Click += new System.EventHandler(this.OpenPlt1_button_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.Settings2_label);
            this.groupBox2.Controls.Add(this.UseCurrent2_button);
            this.groupBox2.Controls.Add(this.OpenPlt2_button);
            this.groupBox2.Location = new System.Drawing.Point(442, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(412, 136);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Настройки 2";
            // 
            // Settings2_label
            // 
            this.Settings2_label.AutoSize = true;
            this.Settings2_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.Settings2_label.Location = new System.Drawing.Point(12, 82);
            this.Settings2_label.Name = "Settings2_label";
            this.Settings2_label.Size = new System.Drawing.Size(78, 13);
            this.Settings2_label.TabIndex = 2;
            this.Settings2_label.Text = "Не выбрано";
            // 
            // UseCurrent2_button
            // 
            this.UseCurrent2_button.Location = new System.Drawing.Point(15, 52);
            this.UseCurrent2_button.Name = "UseCurrent2_button";
            this.UseCurrent2_button.Size = new System.Drawing.Size(147, 23);
            this.UseCurrent2_button.TabIndex = 1;
            this.UseCurrent2_button.Text = "Использовать текущий";
            this.UseCurrent2_button.UseVisualStyleBackColor = true;
            this.UseCurrent2_button.Click += new System.EventHandler(this.UseCurrent2_button_Click);
            // 
            // OpenPlt2_button
            // 
            this.OpenPlt2_button.Location = new System.Drawing.Point(15, 23);
            this.OpenPlt2_button.Name = "OpenPlt2_button";
            this.OpenPlt2_button.Size = new System.Drawing.Size(147, 23);
            this.OpenPlt2_button.TabIndex = 0;
            this.OpenPlt2_button.Text = "Открыть планшет";
            this.OpenPlt2_button.UseVisualStyleBackColor = true;
            this.OpenPlt2_button.Click += new System.EventHandler(this.OpenPlt2_button_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabControl1.Controls.Add(this.Plt_tabPage);
            this.tabControl1.Controls.Add(this.Cfg_tabPage);
            this.tabControl1.Location = new System.Drawing.Point(12, 154);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(849, 500);
            this.tabControl1.TabIndex = 1;
            // 
            // Plt_tabPage
            // 
            this.Plt_tabPage.Controls.Add(this.NoDiffPlt_label);
            this.Plt_tabPage.Controls.Add(this.Plt_listView);
            this.Plt_tabPage.Location = new System.Drawing.Point(4, 22);
            this.Plt_tabPage.Name = "Plt_tabPage";
            this.Plt_tabPage.Padding = new System.Windows.Forms.Padding(3);
            this.Plt_tabPage.Size = new System.Drawing.Size(841, 474);
            this.Plt_tabPage.TabIndex = 0;
            this.Plt_tabPage.Text = "Планшет";
            this.Plt_tabPage.UseVisualStyleBackColor = true;
            // 
            // NoDiffPlt_label
            // 
            this.NoDiffPlt_label.AutoSize = true;
            this.NoDiffPlt_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.NoDiffPlt_label.Location = new System.Drawing.Point(6, 8);
            this.NoDiffPlt_label.Name = "NoDiffPlt_label";
            this.NoDiffPlt_label.Size = new System.Drawing.Size(127, 13);
            this.NoDiffPlt_label.TabIndex = 2;
            this.NoDiffPlt_label.Text = "Отличий не найдено";
            this.NoDiffPlt_label.Visible = false;
            // 
            // Plt_listView
            // 
            this.Plt_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader3});
            this.Plt_listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Plt_listView.FullRowSelect = true;
            this.Plt_listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Plt_listView.HideSelection = false;
            this.Plt_listView.Location = new System.Drawing.Point(3, 3);
            this.Plt_listView.Name = "Plt_listView";
            this.Plt_listView.Size = new System.Drawing.Size(835, 468);
            this.Plt_listView.TabIndex = 0;
            this.Plt_listView.UseCompatibleStateImageBehavior = false;
            this.Plt_listView.View = System.Windows.Forms.View.Details;
            this.Plt_listView.SizeChanged += new System.EventHandler(this.Plt_listView_SizeChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "1";
            this.columnHeader1.Width = 383;
            // 
            // Cfg_tabPage
            // 
            this.Cfg_tabPage.Controls.Add(this.NoDiffCfg_label);
            this.Cfg_tabPage.Controls.Add(this.Cfg_listView);
            this.Cfg_tabPage.Location = new System.Drawing.Point(4, 22);
            this.Cfg_tabPage.Name = "Cfg_tabPage";
            this.Cfg_tabPage.Padding = new System.Windows.Forms.Padding(3);
            this.Cfg_tabPage.Size = new System.Drawing.Size(841, 474);
            this.Cfg_tabPage.TabIndex = 1;
            this.Cfg_tabPage.Text = "Файл прибора";
            this.Cfg_tabPage.UseVisualStyleBackColor = true;
            // 
            // NoDiffCfg_label
            // 
            this.NoDiffCfg_label.AutoSize = true;
            this.NoDiffCfg_label.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.NoDiffCfg_label.Location = new System.Drawing.Point(6, 8);
            this.NoDiffCfg_label.Name = "NoDiffCfg_label";
            this.NoDiffCfg_label.Size = new System.Drawing.Size(127, 13);
            this.NoDiffCfg_label.TabIndex = 3;
            this.NoDiffCfg_label.Text = "Отличий не найдено";
            this.NoDiffCfg_label.Visible = false;
            // 
            // Cfg_listView
            // 
            this.Cfg_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader4});
            this.Cfg_listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Cfg_listView.FullRowSelect = true;
            this.Cfg_listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.Cfg_listView.Location = new System.Drawing.Point(3, 3);
            this.Cfg_listView.Name = "Cfg_listView";
            this.Cfg_listView.Size = new System.Drawing.Size(835, 468);
            this.Cfg_listView.TabIndex = 1;
            this.Cfg_listView.UseCompatibleStateImageBehavior = false;
            this.Cfg_listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "1";
            this.columnHeader2.Width = 344;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "2";
            this.columnHeader3.Width = 436;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "2";
            this.columnHeader4.Width = 473;
            // 
            // SettingsCompareForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(873, 666);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SettingsCompareForm";
            this.Text = "Сравнение настроек";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.Plt_tabPage.ResumeLayout(false);
            this.Plt_tabPage.PerformLayout();
            this.Cfg_tabPage.ResumeLayout(false);
            this.Cfg_tabPage.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
