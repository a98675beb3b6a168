/*
 * Provides a window for pulling recorded data off a device through MAK_MP_Reader and for working
 * with saved copies. Connect, which is rerun after memory is cleared, closes any previous reader
 * and opens a new one. It then shows the reader's size and unlocks the device panel only when that
 * size is positive. The read button streams the device memory into a file chosen in a save dialog;
 * the reader's progress event updates the bar and remaining-time label, and Cancel is forwarded to
 * the reader. Saved files can be opened in MMPFileViewer or passed to MMPFileReader to restore,
 * and closing the form closes the reader.
 */
#pragma warning disable
namespace Brideno.Plugins
{
    public class MAK_MP_Resore_Form : System.Windows.Forms.Form
    {
        /// <summary>
        /// Current device connection, replaced on each Connect and null until the first one; every
        /// handler checks it before use.
        /// </summary>
        private MAK_MP_Reader reader;
        /// <summary>
        /// Filter shared by the save dialog used for reading and by both open dialogs used for
        /// viewing and restoring.
        /// </summary>
        private string fileFilter;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonRead;
        private System.Windows.Forms.Label labelSize;
        private System.Windows.Forms.Label labelSizeCaption;
        private System.Windows.Forms.Panel panelDevice;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label labelError;
        private System.Windows.Forms.Label labelReading;
        private System.Windows.Forms.Label labelRemaining;
        private System.Windows.Forms.Button buttonClear;
        private System.Windows.Forms.Button buttonView;
        private System.Windows.Forms.GroupBox groupBoxRead;
        private System.Windows.Forms.Button buttonRestore;

        private void Connect()
        {
            try
            {
                labelError.Visible = false;
                labelError.Text = GetText(-25687);
                // The previous reader is closed before it is replaced, but its progress
                // subscription is left attached, which is why the progress handler compares sender
                // with the current reader.
                if (reader != null)
                {
                    reader.Close();
                }

                reader = new MAK_MP_Reader();
                reader.ReadingProgress += new System.EventHandler<System.EventArgs>(
                            Reader_ReadingProgress);
                // The panel stays disabled unless every step below succeeds and a positive size is
                // reported, so a failed or empty connect leaves the read and clear controls
                // locked.
                panelDevice.Enabled = false;
                reader.Init();
                // Half-second pause between Init and the first block read; the first block is read
                // before SizeMb and Size are queried.
                System.Threading.Thread.Sleep(500);
                reader.ReadFirstBlock();

                decimal sizeMb = reader.SizeMb;
                // The size text is SizeMb formatted with a numeric format string, followed by a
                // unit suffix.
                labelSize.Text = sizeMb.ToString(GetText(8262)) + GetText(23412);

                // A size of zero or less returns with the panel still disabled, although the size
                // label already shows the value.
                if (reader.Size <= 0)
                {
                    return;
                }

                panelDevice.Enabled = true;
            }
            catch (System.Exception ex)
            {
                labelError.Visible = true;
                labelError.Text = ex.Message;
            }
        }

        private void buttonConnect_Click(object sender,
            System.EventArgs e) { Connect(); }

        /// <summary>
        /// Ignores events from any reader other than the current one and any raised outside the
        /// Reading status, then copies the percentage to the progress bar.
        /// </summary>
        private void Reader_ReadingProgress(object sender,
            System.EventArgs e)
        {
            if (reader == null)
                return;
            if ((object)reader != sender)
                return;
            if (reader.Status != MAK_MP_Reader.ReadingStatus.Reading)
                return;

            progressBar.Value = reader.PercentReaded;

            if (reader.Remaining.HasValue)
            {
                System.TimeSpan left = reader.Remaining.Value;

                // Hours, minutes and seconds of the estimate are each formatted with the same
                // format string and joined by the same separator; for 1 h 5 min 9 s the three
                // fields come from 1, 5 and 9.
                labelRemaining.Text = GetText(29764)
                    + left.Hours.ToString(GetText(402))
                    + GetText(26492)
                    + left.Minutes.ToString(GetText(402))
                    + GetText(26492)
                    + left.Seconds.ToString(GetText(402));
            }
            else
            {
                labelRemaining.Text = GetText(1052);
            }

            // Processes queued window messages so the form can repaint and handle a Cancel click
            // while ReadAllData is still running inside buttonRead_Click.
            System.Windows.Forms.Application.DoEvents();
        }

        private void Form_FormClosing(object sender,
            System.Windows.Forms.FormClosingEventArgs e)
        {
            if (reader == null)
            {
                return;
            }

            reader.Close();
        }

        private void buttonRead_Click(object sender,
            System.EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog dialog =
                                    new System.Windows.Forms.SaveFileDialog();
                dialog.Filter = fileFilter;
                dialog.FileName = System.IO.Path.Combine(RegPaths.RecordedDataPath,
                    GetText(114328) + StringExtentions.GetDateString(true) + GetText(114348));

                if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }

                // The UI is switched into reading mode before the reader checks, so the early
                // returns below still pass through finally, which restores it.
                labelRemaining.Text = GetText(1052);
                string fileName = dialog.FileName;
                progressBar.Value = 0;
                buttonRead.Enabled = false;
                labelError.Visible = false;
                labelError.Text = GetText(-25687);
                labelRemaining.Visible = buttonCancel.Enabled = true;

                if (reader == null)
                {
                    return;
                }

                if (!reader.Connected)
                {
                    return;
                }

                // The first block is read again before the full read; the success message is shown
                // only if ReadAllData returns without throwing.
                reader.ReadFirstBlock();
                labelReading.Visible = true;
                reader.ReadAllData(fileName);

                System.Windows.Forms.MessageBox.Show(
                            GetText(114362) + fileName,
                            this.Text,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Asterisk);
            }
            catch (System.Exception ex)
            {
                labelError.Visible = true;
                labelError.Text = ex.Message;
            }
            finally
            {
                // Runs on success, failure and early return, resetting the progress UI and
                // re-enabling Read.
                progressBar.Value = 0;
                labelReading.Visible = false;
                labelRemaining.Visible = buttonCancel.Enabled = false;
                buttonRead.Enabled = true;
                labelRemaining.Text = GetText(1052);
            }
        }

        private void buttonCancel_Click(object sender,
            System.EventArgs e)
        {
            if (reader == null)
            {
                return;
            }

            // Forwards the cancel request to the current reader; nothing happens before the first
            // connect.
            reader.CancelRead();
        }

        private void buttonClear_Click(object sender,
            System.EventArgs e)
        {
            if (reader == null)
            {
                return;
            }

            if (!reader.Connected)
            {
                return;
            }

            labelError.Visible = false;
            labelError.Text = GetText(-25687);

            // The current cursor is saved so that finally can put it back after the wait cursor,
            // even when the user declines or clearing fails.
            System.Windows.Forms.Cursor cursor = this.Cursor;

            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                if (System.Windows.Forms.MessageBox.Show(
                            GetText(26326),
                            this.Text,
                            System.Windows.Forms.MessageBoxButtons.YesNo,
                            System.Windows.Forms.MessageBoxIcon.Exclamation) !=
                            System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }

                // Memory is cleared only after a Yes answer; Connect then runs again so the size
                // label and panel state reflect the cleared device.
                reader.ClearMemory();

                System.Windows.Forms.MessageBox.Show(
                            GetText(114394),
                            this.Text,
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Asterisk);

                Connect();
            }
            catch (System.Exception ex)
            {
                labelError.Visible = true;
                labelError.Text = ex.Message;
            }
            finally
            {
                this.Cursor = cursor;
            }
        }

        private void buttonView_Click(object sender,
            System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog;
            dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = fileFilter;

            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // The viewer is shown modally for the chosen file.
            new MMPFileViewer(dialog.FileName).ShowDialog();
        }

        private void buttonRestore_Click(object sender,
            System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog;
            dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = fileFilter;

            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            labelError.Visible = false;
            labelError.Text = GetText(-25687);

            try
            {
                // Restoring goes through MMPFileReader for the chosen file; any exception appears
                // in the red error label rather than in a dialog.
                new MMPFileReader(dialog.FileName).RestoreInterval();
            }
            catch (System.Exception ex)
            {
                labelError.Visible = true;
                labelError.Text = ex.Message;
            }
        }

        /// <summary>
        /// Disposes the designer component container when called with disposing true, then lets the
        /// base form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The read group, clear button, size labels, progress bar and reading labels sit inside
        /// panelDevice, so enabling or disabling that panel toggles them together; Connect, View,
        /// Restore and the error label sit outside it and are not affected.
        /// </summary>
        private void InitializeComponent()
        {
            buttonConnect = new System.Windows.Forms.Button();
            buttonRead = new System.Windows.Forms.Button();
            labelSize = new System.Windows.Forms.Label();
            labelSizeCaption = new System.Windows.Forms.Label();
            panelDevice = new System.Windows.Forms.Panel();
            groupBoxRead = new System.Windows.Forms.GroupBox();
            buttonCancel = new System.Windows.Forms.Button();
            buttonClear = new System.Windows.Forms.Button();
            labelRemaining = new System.Windows.Forms.Label();
            labelReading = new System.Windows.Forms.Label();
            progressBar = new System.Windows.Forms.ProgressBar();
            labelError = new System.Windows.Forms.Label();
            buttonView = new System.Windows.Forms.Button();
            buttonRestore = new System.Windows.Forms.Button();
            panelDevice.SuspendLayout();
            groupBoxRead.SuspendLayout();
            this.SuspendLayout();
            //
            // buttonConnect
            //
            buttonConnect.Location = new System.Drawing.Point(19, 23);
            buttonConnect.Name = GetText(20326);
            buttonConnect.Size = new System.Drawing.Size(125, 23);
            buttonConnect.TabIndex = 0;
            buttonConnect.Text = GetText(28650);
            buttonConnect.UseVisualStyleBackColor = true;
            buttonConnect.Click += new System.EventHandler(buttonConnect_Click);
            //
            // buttonRead
            //
            buttonRead.Location = new System.Drawing.Point(6, 13);
            buttonRead.Name = GetText(113236);
            buttonRead.Size = new System.Drawing.Size(122, 23);
            buttonRead.TabIndex = 1;
            buttonRead.Text = GetText(114416);
            buttonRead.UseVisualStyleBackColor = true;
            buttonRead.Click += new System.EventHandler(buttonRead_Click);
            //
            // labelSize
            //
            labelSize.AutoSize = true;
            labelSize.Font = new System.Drawing.Font(GetText(1678), 12F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            labelSize.Location = new System.Drawing.Point(4, 90);
            labelSize.Name = GetText(114442);
            labelSize.Size = new System.Drawing.Size(21, 20);
            labelSize.TabIndex = 2;
            labelSize.Text = GetText(1052);
            //
            // labelSizeCaption
            //
            labelSizeCaption.AutoSize = true;
            labelSizeCaption.Location = new System.Drawing.Point(4, 77);
            labelSizeCaption.Name = GetText(2336);
            labelSizeCaption.Size = new System.Drawing.Size(46, 13);
            labelSizeCaption.TabIndex = 3;
            labelSizeCaption.Text = GetText(114466);
            //
            // panelDevice
            //
            panelDevice.Controls.Add(groupBoxRead);
            panelDevice.Controls.Add(buttonClear);
            panelDevice.Controls.Add(labelRemaining);
            panelDevice.Controls.Add(labelReading);
            panelDevice.Controls.Add(progressBar);
            panelDevice.Controls.Add(labelSizeCaption);
            panelDevice.Controls.Add(labelSize);
            panelDevice.Enabled = false;
            panelDevice.Location = new System.Drawing.Point(12, 52);
            panelDevice.Name = GetText(27210);
            panelDevice.Size = new System.Drawing.Size(260, 188);
            panelDevice.TabIndex = 4;
            //
            // groupBoxRead
            //
            groupBoxRead.Controls.Add(buttonRead);
            groupBoxRead.Controls.Add(buttonCancel);
            groupBoxRead.Location = new System.Drawing.Point(0, 3);
            groupBoxRead.Name = GetText(2046);
            groupBoxRead.Size = new System.Drawing.Size(213, 42);
            groupBoxRead.TabIndex = 9;
            groupBoxRead.TabStop = false;
            //
            // buttonCancel
            //
            buttonCancel.Enabled = false;
            buttonCancel.Location = new System.Drawing.Point(132, 13);
            buttonCancel.Name = GetText(3306);
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = GetText(3336);
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
            //
            // buttonClear
            //
            buttonClear.Location = new System.Drawing.Point(7, 51);
            buttonClear.Name = GetText(27450);
            buttonClear.Size = new System.Drawing.Size(122, 23);
            buttonClear.TabIndex = 8;
            buttonClear.Text = GetText(27478);
            buttonClear.UseVisualStyleBackColor = true;
            buttonClear.Click += new System.EventHandler(buttonClear_Click);
            //
            // labelRemaining
            //
            labelRemaining.AutoSize = true;
            labelRemaining.Location = new System.Drawing.Point(153, 130);
            labelRemaining.Name = GetText(28964);
            labelRemaining.Size = new System.Drawing.Size(13, 13);
            labelRemaining.TabIndex = 7;
            labelRemaining.Text = GetText(1052);
            labelRemaining.Visible = false;
            //
            // labelReading
            //
            labelReading.AutoSize = true;
            labelReading.Font = new System.Drawing.Font(GetText(1678), 9.75F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            labelReading.ForeColor = System.Drawing.Color.DarkGreen;
            labelReading.Location = new System.Drawing.Point(4, 127);
            labelReading.Name = GetText(114484);
            labelReading.Size = new System.Drawing.Size(121, 16);
            labelReading.TabIndex = 6;
            labelReading.Text = GetText(114514);
            labelReading.Visible = false;
            //
            // progressBar
            //
            progressBar.Anchor =
                    System.Windows.Forms.AnchorStyles.Bottom |
                    System.Windows.Forms.AnchorStyles.Left |
                    System.Windows.Forms.AnchorStyles.Right;
            progressBar.Location = new System.Drawing.Point(3, 146);
            progressBar.Name = GetText(9112);
            progressBar.Size = new System.Drawing.Size(251, 22);
            progressBar.TabIndex = 4;
            //
            // labelError
            //
            labelError.AutoSize = true;
            labelError.Font = new System.Drawing.Font(GetText(1678), 8.25F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)204);
            labelError.ForeColor = System.Drawing.Color.Red;
            labelError.Location = new System.Drawing.Point(12, 243);
            labelError.Name = GetText(14044);
            labelError.Size = new System.Drawing.Size(15, 13);
            labelError.TabIndex = 6;
            labelError.Text = GetText(1052);
            labelError.Visible = false;
            //
            // buttonView
            //
            buttonView.Location = new System.Drawing.Point(12, 278);
            buttonView.Name = GetText(114540);
            buttonView.Size = new System.Drawing.Size(166, 23);
            buttonView.TabIndex = 8;
            buttonView.Text = GetText(114576);
            buttonView.UseVisualStyleBackColor = true;
            buttonView.Click += new System.EventHandler(buttonView_Click);
            //
            // buttonRestore
            //
            buttonRestore.Location = new System.Drawing.Point(12, 305);
            buttonRestore.Name = GetText(114616);
            buttonRestore.Size = new System.Drawing.Size(166, 23);
            buttonRestore.TabIndex = 9;
            buttonRestore.Text = GetText(114648);
            buttonRestore.UseVisualStyleBackColor = true;
            buttonRestore.Click += new System.EventHandler(buttonRestore_Click);
            //
            // form
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(279, 340);
            Controls.Add(buttonRestore);
            Controls.Add(buttonView);
            Controls.Add(labelError);
            Controls.Add(panelDevice);
            Controls.Add(buttonConnect);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = GetText(114688);
            Text = GetText(114702);
            FormClosing += new System.Windows.Forms.FormClosingEventHandler(Form_FormClosing);
            panelDevice.ResumeLayout(false);
            panelDevice.PerformLayout();
            groupBoxRead.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Returns the text for a numeric id by delegating to
        /// HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95; the form's captions, control names,
        /// format strings and messages come through here.
        /// </summary>
        internal static string GetText(int id)
        {
            return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
        }
    }
}
