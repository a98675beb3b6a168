/*
 * Sets up the layout of the dialog that merges recorded RD files with depth. There is a button to
 * add RD files, a list of the chosen files with name and size columns, a "create files" button
 * that starts disabled, and a depth-time selector anchored to the bottom that supplies the depth
 * file and time intervals.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.Registrators;

namespace Brideno.Plugins
{
    partial class SovaAsmSvedForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container holds only components added through it, so it may be null; the
            // controls themselves are disposed by the base call.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lasDepthTimeSelector1 = new Brideno.Controls.LasDepthTimeSelector();
            this.MakeFiles_button = new System.Windows.Forms.Button();
            this.AksAFiles_listView = new System.Windows.Forms.ListView();
            this.Name_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.Size_columnHeader = new System.Windows.Forms.ColumnHeader();
            this.OpenHrz_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lasDepthTimeSelector1
            // 
            this.lasDepthTimeSelector1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lasDepthTimeSelector1.Location = new System.Drawing.Point(6, 194);
            this.lasDepthTimeSelector1.MaxTime = new System.DateTime(9999, 12, 31, 23, 59, 59, 999);
            this.lasDepthTimeSelector1.MinTime = new System.DateTime(((long)(0)));
            this.lasDepthTimeSelector1.Name = "lasDepthTimeSelector1";
            this.lasDepthTimeSelector1.Size = new System.Drawing.Size(915, 428);
            this.lasDepthTimeSelector1.TabIndex = 0;
            // 
            // MakeFiles_button
            // 
            this.MakeFiles_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.MakeFiles_button.Enabled = false;
            this.MakeFiles_button.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.MakeFiles_button.Location = new System.Drawing.Point(788, 166);
            this.MakeFiles_button.Name = "MakeFiles_button";
            this.MakeFiles_button.Size = new System.Drawing.Size(133, 24);
            this.MakeFiles_button.TabIndex = 8;
            this.MakeFiles_button.Text = "Создать файлы";
            this.MakeFiles_button.UseVisualStyleBackColor = true;
            this.MakeFiles_button.Click += new System.EventHandler(this.MakeFiles_button_Click);
            // 
            // AksAFiles_listView
            // 
            this.AksAFiles_listView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.AksAFiles_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name_columnHeader,
            this.Size_columnHeader});
            this.AksAFiles_listView.FullRowSelect = true;
            this.AksAFiles_listView.GridLines = true;
            this.AksAFiles_listView.HideSelection = false;
            this.AksAFiles_listView.Location = new System.Drawing.Point(12, 41);
            this.AksAFiles_listView.MultiSelect = false;
            this.AksAFiles_listView.Name = "AksAFiles_listView";
            this.AksAFiles_listView.Size = new System.Drawing.Size(909, 119);
            this.AksAFiles_listView.TabIndex = 7;
            this.AksAFiles_listView.UseCompatibleStateImageBehavior = false;
            this.AksAFiles_listView.View = System.Windows.Forms.View.Details;
            // 
            // Name_columnHeader
            // 
            this.Name_columnHeader.Text = "Имя файла";
            this.Name_columnHeader.Width = 451;
            // 
            // Size_columnHeader
            // 
            this.Size_columnHeader.Text = "Размер";
            this.Size_columnHeader.Width = 367;
            // 
            // OpenHrz_button
            // 
            this.OpenHrz_button.Location = new System.Drawing.Point(12, 12);
            this.OpenHrz_button.Name = "OpenHrz_button";
            this.OpenHrz_button.Size = new System.Drawing.Size(180, 23);
            this.OpenHrz_button.TabIndex = 6;
            this.OpenHrz_button.Text = "Добавить файлы RD";
            this.OpenHrz_button.UseVisualStyleBackColor = true;
            this.OpenHrz_button.Click += new System.EventHandler(this.OpenHrz_button_Click);
            // 
            // SovaAsmSvedForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(933, 634);
            this.Controls.Add(this.MakeFiles_button);
            this.Controls.Add(this.AksAFiles_listView);
            this.Controls.Add(this.OpenHrz_button);
            this.Controls.Add(this.lasDepthTimeSelector1);
            this.Name = "SovaAsmSvedForm";
            this.Text = "SovaAsmSvedForm";
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// The click handler reads FileOpened, IntervalsSelected, TimeIntervals and Times from this
        /// selector before it merges anything.
        /// </summary>
        private Controls.LasDepthTimeSelector lasDepthTimeSelector1;
        private Button MakeFiles_button;
        private ListView AksAFiles_listView;
        private ColumnHeader Name_columnHeader;
        private ColumnHeader Size_columnHeader;
        private Button OpenHrz_button;
    }
}
