/*
 * A WinForms dialog collects seismic .TR files picked by the user into a list, showing each file's
 * size in megabytes. When run, it passes every listed file with every time interval chosen in the
 * LAS depth/time selector to SovaAsm_TR.Active.Sved. Each list item's Tag holds the FileInfo that
 * the run reads back. The selector must have a file open and intervals selected before anything
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brideno.Controls;
using System.Drawing;
using System.Linq;
using System.IO;

namespace Brideno.Plugins
{
    public class SovaAsmSvedForm : Form
    {
        private System.ComponentModel.IContainer components;
        private LasDepthTimeSelector lasDepthTimeSelector;
        private Button btnSvedSova;
        private ListView lw07111;
        private ColumnHeader colPath;
        private ColumnHeader colTitle;
        private Button btnShow07111;

        public SovaAsmSvedForm()
        {
            InitializeComponent();
        }

        private void OnShow07111(object sender, EventArgs e)
        {
            var dlg = new OpenFileDialog()
            {
                Filter = Brideno.Plugins.SovaAsm_TR.RS_07111_Filter,
                Multiselect = true,
            };
            dlg.InitialDirectory = SovaAsm_TR.RdRecPath;
            if (dlg.ShowDialog() != DialogResult.OK) return;

            var files = dlg.FileNames;
            for (var fix = 0; fix < files.Length; fix++)
            {
                var file = files[fix];
                var info = new FileInfo(file);
                var listItem = new ListViewItem(Path.GetFileName(file));
                listItem.Tag = info;
                // The size is in megabytes: 3,145,728 bytes / 1024 / 1024 gives 3.00.
                var kbSize = (decimal) info.Length / 1024 / 1024;
                listItem.SubItems.Add(kbSize.ToString("0.00") + " МБ");
                lw07111.Items.Add(listItem);
                // Rows are only appended, never cleared, so picking the same file again adds
                // another row; the run button turns on once any row exists.
                btnSvedSova.Enabled = (lw07111.Items.Count > 0);
            }
        }

        private void OnSvedSova(object sender, EventArgs e)
        {
            // With no LAS file open, an error box titled with the form's caption appears and no
            // file is processed.
            if (!lasDepthTimeSelector.FileOpened)
            {
                MessageBox.Show(null, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (!lasDepthTimeSelector.IntervalsSelected)
            {
                MessageBox.Show(null, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Each file is paired with each interval, so 2 files and 3 intervals make 6 Sved
            // calls, all sharing the selector's Times.
            foreach (var item in lw07111.Items.Cast<ListViewItem>())
            {
                if (!(item.Tag is FileInfo)) continue;
                if (!lasDepthTimeSelector.FileOpened) continue;
                foreach (var range in lasDepthTimeSelector.TimeIntervals)
                {
                    // With no active instance, every call is skipped silently.
                    if (SovaAsm_TR.Active == null) continue;
                    SovaAsm_TR.Active.Sved((item.Tag as FileInfo).FullName, range,
                        lasDepthTimeSelector.Times);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// The run button starts disabled and is enabled only by OnShow07111.
        /// </summary>
        private void InitializeComponent()
        {
            this.lasDepthTimeSelector = new Brideno.Controls.LasDepthTimeSelector();
            this.btnSvedSova = new System.Windows.Forms.Button();
            this.lw07111 = new System.Windows.Forms.ListView();
            this.colTitle = new System.Windows.Forms.ColumnHeader();
            this.colPath = new System.Windows.Forms.ColumnHeader();
            this.btnShow07111 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lasDepthTimeSelector
            // 
            this.lasDepthTimeSelector.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lasDepthTimeSelector.Location = new System.Drawing.Point(6, 194);
            this.lasDepthTimeSelector.MaxTime = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
            this.lasDepthTimeSelector.MinTime = new System.DateTime(((long)(0)));
            this.lasDepthTimeSelector.Name = "lasDepthTimeSelector";
            this.lasDepthTimeSelector.Size = new System.Drawing.Size(915, 428);
            this.lasDepthTimeSelector.TabIndex = 0;
            this.lasDepthTimeSelector.Times = null;
            // 
            // btnSvedSova
            // 
            this.btnSvedSova.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSvedSova.Enabled = false;
            this.btnSvedSova.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.btnSvedSova.Location = new System.Drawing.Point(788, 166);
            this.btnSvedSova.Name = "btnSvedSova";
            this.btnSvedSova.Size = new System.Drawing.Size(133, 24);
            this.btnSvedSova.TabIndex = 8;
            this.btnSvedSova.Text = "Свёртка...";
            this.btnSvedSova.UseVisualStyleBackColor = true;
            this.btnSvedSova.Click += new System.EventHandler(this.OnSvedSova);
            // 
            // lw07111
            // 
            this.lw07111.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lw07111.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTitle,
            this.colPath});
            this.lw07111.FullRowSelect = true;
            this.lw07111.GridLines = true;
            this.lw07111.HideSelection = false;
            this.lw07111.Location = new System.Drawing.Point(12, 41);
            this.lw07111.MultiSelect = false;
            this.lw07111.Name = "lw07111";
            this.lw07111.Size = new System.Drawing.Size(909, 119);
            this.lw07111.TabIndex = 7;
            this.lw07111.UseCompatibleStateImageBehavior = false;
            this.lw07111.View = System.Windows.Forms.View.Details;
            // 
            // colTitle
            // 
            this.colTitle.Text = "Имя сейсмического файла";
            this.colTitle.Width = 451;
            // 
            // colPath
            // 
            this.colPath.Text = "Размер";
            this.colPath.Width = 367;
            // 
            // btnShow07111
            // 
            this.btnShow07111.Location = new System.Drawing.Point(12, 12);
            this.btnShow07111.Name = "btnShow07111";
            this.btnShow07111.Size = new System.Drawing.Size(180, 23);
            this.btnShow07111.TabIndex = 6;
            this.btnShow07111.Text = "Открыть файлы *.TR";
            this.btnShow07111.UseVisualStyleBackColor = true;
            this.btnShow07111.Click += new System.EventHandler(this.OnShow07111);
            // 
            // SovaAsmSvedForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(933, 634);
            this.Controls.Add(this.btnSvedSova);
            this.Controls.Add(this.lw07111);
            this.Controls.Add(this.btnShow07111);
            this.Controls.Add(this.lasDepthTimeSelector);
            this.Name = "SovaAsmSvedForm";
            this.Text = "SovaAsmSvedForm";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
