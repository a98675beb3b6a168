/*
 * Exports a server recording file (*.rd) to a LAS file, and optionally to a hex text dump, for a
 * chosen set of data channels. Open reads one record to estimate how many records the file holds,
 * then unlocks the export controls. Export turns the channel text into a list of channel numbers
 * and reads every record again from the start of the file. Each record with new data becomes one
 * LAS row: a depth value followed by one value per channel. The Progress window is driven as rows
 * are added and while the LAS file is written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Brideno.Dialogs
{
    public class RegDataToLasDlg : Form
    {
        /// <summary>
        /// Path chosen in Open; Export reopens this file, so Open must succeed first, which the
        /// initially disabled Action group enforces.
        /// </summary>
        private string fileName = "";
        /// <summary>
        /// Estimated record count, used only to scale the progress bar.
        /// </summary>
        private int DataCount;
        private IContainer components;
        private Button Open_button;
        private GroupBox groupBox2;
        private Button Export_button;
        private GroupBox Action_groupBox;
        private CheckBox RealDepth_checkBox;
        private TextBox DataB_textBox;
        private CheckBox Hex_checkBox;

        public RegDataToLasDlg()
        {
            this.InitializeComponent();
        }

        private void Open_button_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Файлы сервера (*.rd)|*.rd";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    using (FileStream stream = new FileStream(dlg.FileName, FileMode.Open, FileAccess.Read))
                    {
                        // Reading just the first record leaves the position equal to that record's
                        // size; if all records have that size, length divided by it gives the
                        // count, e.g. 12000 / 120 = 100.
                        RegData.Deserialize(stream);
                        this.DataCount = (int)(stream.Length / stream.Position);
                        this.Action_groupBox.Enabled = true;
                        this.fileName = dlg.FileName;
                    }
                }
            }
        }

        private void Export_button_Click(object sender, EventArgs e)
        {

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "Файлы LAS (*.las)|*.las";
                List<int> channels = new List<int>();
                // Comma-separated pieces are single numbers or ranges, e.g. "2,5-7,x" gives
                // channels 2, 5, 6, 7; surrounding spaces are accepted by int.TryParse.
                foreach (string str in this.DataB_textBox.Text.Split(new char[] { ',' }))
                {
                    int channel;
                    if (int.TryParse(str, out channel))
                    {
                        channels.Add(channel);
                    }
                    else
                    {
                        string[] sep = str.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                        if (sep.Length == 2)
                        {
                            int i = 0, max = 0;
                            // Ranges are inclusive and the upper end must be strictly greater, so
                            // "5-5" and "7-5" add nothing; pieces that fit neither form are
                            // dropped silently.
                            if (int.TryParse(sep[0], out i) && int.TryParse(sep[1], out max) && max > i)
                            {
                                for (int j = i; j <= max; j++)
                                {
                                    channels.Add(j);
                                }
                            }
                        }
                    }
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    using (FileStream stream = new FileStream(this.fileName, FileMode.Open, FileAccess.Read))
                    {
                        var las = new LASReader();
                        las.AddStandardInfo(false);
                        las.LasParams.CurvesInfo.Clear();
                        // The curve list order must match each row built below: DEPT first, then
                        // one kbN curve per channel in the order typed.
                        las.LasParams.CurvesInfo.Add(new LasInfo("DEPT", "M", "", ""));
                        foreach (int i in channels)
                        {
                            las.LasParams.CurvesInfo.Add(new LasInfo("kb" + i.ToString(),""));
                        }
                        int pos = 0;

                        // Show reports whether it opened a new progress window; the finally block
                        // closes it only in that case.
                        bool newProgr=Progress.Show("Запись в LAS",false,false);
                        try
                        {
                            bool isRealDepth = this.RealDepth_checkBox.Checked;
                            StringBuilder hexBuilder = new StringBuilder();
                            while (stream.Position < stream.Length)
                            {
                                RegData regData = RegData.Deserialize(stream);
                                // Records without new data are skipped and do not advance pos, so
                                // the computed depth and the progress count only exported rows.
                                if (regData.HasNewData)
                                {
                                    const int addLen = 1;
                                    float[] arr = new float[channels.Count + addLen];
                                    if (isRealDepth)
                                    {
                                        arr[0] = (float)regData.Depth_M;
                                    }
                                    else
                                    {
                                        // Computed depth steps 0.01 per exported row: the 250th
                                        // row (pos 249) gets 2.49.
                                        arr[0] = pos / 100.0f;
                                    }
                                    int k = 0;
                                    foreach (int i in channels)
                                    {
                                        // Channel numbers are 1-based, so channel 1 reads
                                        // DataB[0]; each value also goes to the hex dump as four
                                        // hex digits, one record per line.
                                        hexBuilder.Append(string.Format("0x{0:X4} ", regData.DataB[i - 1]));
                                        arr[k + addLen] = regData.DataB[i - 1];
                                        k += 1;
                                    }
                                    hexBuilder.AppendLine();
                                    las.DataArray.Add(arr);
                                    // Exported rows as a percentage of the estimate from Open;
                                    // skipped records keep it below 100.
                                    Progress.SetValue((int)((float)(pos * 100) / this.DataCount));
                                    pos++;
                                    
                                }
                            }
                            las.AddStandardInfo(false);
                            las.LasParams.CurvesInfo.RemoveAt(las.LasParams.CurvesInfo.Count - 1);
                            las.LasParams.CurvesInfo.RemoveAt(las.LasParams.CurvesInfo.Count - 1);
                            las.LasParams.CurvesInfo.RemoveAt(las.LasParams.CurvesInfo.Count - 1);
                            Progress.SetCaption("Запись LAS");
                            las.WriteLAS(dlg.FileName, Progress.GetProgressReporter());
                            if (Hex_checkBox.Checked)
                            {
                                // The dump sits beside the LAS file with ".hex.txt" appended to
                                // its full name, e.g. out.las.hex.txt.
                                File.WriteAllText(dlg.FileName + ".hex.txt", hexBuilder.ToString());
                            }
                        }
                        finally
                        {
                            if (newProgr)
                            {
                                Progress.Close();
                            }
                        }
                    }
                }
            }
        }

        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout; Action_groupBox starts disabled, so export is unavailable until Open
        /// has run.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Brideno.Dialogs.RegDataToLasDlg));
            this.Open_button = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.DataB_textBox = new System.Windows.Forms.TextBox();
            this.Export_button = new System.Windows.Forms.Button();
            this.Action_groupBox = new System.Windows.Forms.GroupBox();
            this.RealDepth_checkBox = new System.Windows.Forms.CheckBox();
            this.Hex_checkBox = new System.Windows.Forms.CheckBox();
            this.groupBox2.SuspendLayout();
            this.Action_groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // Open_button
            // 
            this.Open_button.Location = new System.Drawing.Point(12, 12);
            this.Open_button.Name = "Open_button";
            this.Open_button.Size = new System.Drawing.Size(75, 23);
            this.Open_button.TabIndex = 0;
            this.Open_button.Text = "Open";
            this.Open_button.UseVisualStyleBackColor = true;
            this.Open_button.Click += new System.EventHandler(this.Open_button_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.DataB_textBox);
            this.groupBox2.Location = new System.Drawing.Point(15, 19);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(196, 51);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Каналы";
            // 
            // DataB_textBox
            // 
            this.DataB_textBox.Location = new System.Drawing.Point(6, 19);
            this.DataB_textBox.Name = "DataB_textBox";
            this.DataB_textBox.Size = new System.Drawing.Size(175, 20);
            this.DataB_textBox.TabIndex = 0;
            // 
            // Export_button
            // 
            this.Export_button.Location = new System.Drawing.Point(15, 99);
            this.Export_button.Name = "Export_button";
            this.Export_button.Size = new System.Drawing.Size(75, 23);
            this.Export_button.TabIndex = 3;
            this.Export_button.Text = "Export";
            this.Export_button.UseVisualStyleBackColor = true;
            this.Export_button.Click += new System.EventHandler(this.Export_button_Click);
            // 
            // Action_groupBox
            // 
            this.Action_groupBox.Controls.Add(this.Hex_checkBox);
            this.Action_groupBox.Controls.Add(this.RealDepth_checkBox);
            this.Action_groupBox.Controls.Add(this.Export_button);
            this.Action_groupBox.Controls.Add(this.groupBox2);
            this.Action_groupBox.Enabled = false;
            this.Action_groupBox.Location = new System.Drawing.Point(12, 41);
            this.Action_groupBox.Name = "Action_groupBox";
            this.Action_groupBox.Size = new System.Drawing.Size(234, 141);
            this.Action_groupBox.TabIndex = 4;
            this.Action_groupBox.TabStop = false;
            // 
            // RealDepth_checkBox
            // 
            this.RealDepth_checkBox.AutoSize = true;
            this.RealDepth_checkBox.Location = new System.Drawing.Point(15, 76);
            this.RealDepth_checkBox.Name = "RealDepth_checkBox";
            this.RealDepth_checkBox.Size = new System.Drawing.Size(101, 17);
            this.RealDepth_checkBox.TabIndex = 4;
            this.RealDepth_checkBox.Text = "Write real depth";
            this.RealDepth_checkBox.UseVisualStyleBackColor = true;
            // 
            // Hex_checkBox
            // 
            this.Hex_checkBox.AutoSize = true;
            this.Hex_checkBox.Location = new System.Drawing.Point(131, 76);
            this.Hex_checkBox.Name = "Hex_checkBox";
            this.Hex_checkBox.Size = new System.Drawing.Size(45, 17);
            this.Hex_checkBox.TabIndex = 5;
            this.Hex_checkBox.Text = "Hex";
            this.Hex_checkBox.UseVisualStyleBackColor = true;
            // 
            // RegDataToLasDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(253, 193);
            this.Controls.Add(this.Action_groupBox);
            this.Controls.Add(this.Open_button);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegDataToLasDlg";
            this.Text = "RegData To LAS";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.Action_groupBox.ResumeLayout(false);
            this.Action_groupBox.PerformLayout();
            this.ResumeLayout(false);
            
        }
    }
}
