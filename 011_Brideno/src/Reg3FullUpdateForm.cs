/*
 * Downloads zipped data packages from one of two server bases into a folder under the common
 * application data path and extracts them. It then sets each extracted file's write time to the
 * time recorded in a cache description. UpdateData talks to the form only through numbered
 * ReportProgress calls, and OnUpdateBackgroundWorkerProgressChanged turns each number into log
 * text or progress-bar values. PrepareAndRunWorker starts a run unless WorkerManager reports
 * another user of the data. UpdateButtonsState sets the controls from the worker's busy flag, and
 * closing during a run only requests cancellation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno.Registration.Data;
using ICSharpCode.SharpZipLib.Zip;

namespace Brideno
{
	public class Reg3FullUpdateForm : Form
	{
		/// <summary>
		/// Base URL to which each package name is appended; set by the radio buttons, or by
		/// PrepareAndRunWorker from their state when still empty.
		/// </summary>
		private string updateServerUrl;

		/// <summary>
		/// Last snapshot received with progress code 6.
		/// </summary>
		private WorkerProgressInfo workerProgress;

		private IContainer components;

		private TextBox urlTextBox;

		private TextBox messageTextBox;

		private Label messageLabel;

		private Button cancelButton;

		private ProgressBar totalProgressBar;

		private Button retryButton;

		private Button stopDownloadButton;

		private Label totalSizeLabel;

		private ProgressBar archiveProgressBar;

		private Label archiveFileNameLabel;

		private Panel panel1;

		private BackgroundWorker updateBackgroundWorker;

		private GroupBox groupBox1;

		private RadioButton noRadioButton;

		private RadioButton yesRadioButton;

		private TextBox logTextBox;

		public Reg3FullUpdateForm()
		{
			InitializeComponent();
		}

		private void PrintLogLine(string message)
		{
			PrintLogText(message + "\r\n");
		}

		private void PrintLogText(string text)
		{
			logTextBox.Text += text;
		}

		/// <summary>
		/// Sets every control from IsBusy alone, so it must be called again after the worker starts
		/// or finishes to stay current.
		/// </summary>
		private void UpdateButtonsState()
		{
			cancelButton.Enabled = !updateBackgroundWorker.IsBusy;
			retryButton.Enabled = !updateBackgroundWorker.IsBusy;
			// Retry is shown only while a run is active, and stays disabled until Stop enables it.
			retryButton.Visible = updateBackgroundWorker.IsBusy;
			stopDownloadButton.Enabled = updateBackgroundWorker.IsBusy;
			messageTextBox.Visible = !updateBackgroundWorker.IsBusy;
			yesRadioButton.Enabled = !updateBackgroundWorker.IsBusy;
			noRadioButton.Enabled = !updateBackgroundWorker.IsBusy;
		}

		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			Close();
		}

		private void OnRetryButtonClick(object sender, EventArgs e)
		{
			PrepareAndRunWorker();
			// ProgressChanged is handled on the UI thread after this handler returns, so clearing
			// here still comes before any log output from the new run.
			logTextBox.Text = "";
		}

		private void OnStopDownloadButtonClick(object sender, EventArgs e)
		{
			updateBackgroundWorker.CancelAsync();
			// Retry is enabled at once, although the worker keeps running until it sees the
			// cancellation request.
			retryButton.Enabled = true;
		}

		private void OnNoRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			// The Visible check stops the designer's initial Checked assignment from starting a
			// run. The Checked check skips the event raised by the button that loses the
			// selection.
			if (base.Visible && noRadioButton.Checked)
			{
				updateServerUrl = "https://203.0.113.10/downloads/reg3/";
				urlTextBox.Text = updateServerUrl;
				// The box shows the base URL followed by a 14-digit UTC timestamp; only the base
				// URL is used for downloads.
				urlTextBox.Text += DateTime.UtcNow.ToString("yyyyMMddHHmmss");
				PrepareAndRunWorker();
			}
		}

		private void OnYesRadioButtonCheckedChanged(object sender, EventArgs e)
		{
			if (base.Visible && yesRadioButton.Checked)
			{
				updateServerUrl = "https://downloads.example/DownloadsOwn/Reg3/";
				urlTextBox.Text = updateServerUrl;
				urlTextBox.Text += DateTime.UtcNow.ToString("yyyyMMddHHmmss");
				PrepareAndRunWorker();
			}
		}

		private bool CheckIfAllFilesExist(string textBoxText)
		{
			return true;
		}

		/// <summary>
		/// Downloads and extracts each package, marking the matching cache entries done and saving
		/// the cache after each one. It then compares the write times of all cached files with
		/// their recorded UTC times. Cancellation reports code 3 and returns without setting
		/// ServerUpdateTime.
		/// </summary>
		private void UpdateData(string localDir, IUpdateChecker updateChecker, DownloadCacheInfo cacheInfo, DateTime wantedUpdateTime)
		{
			long totalPackageSize = updateChecker.GetTotalPackageSize();
			long receivedBytes = 0;
			updateBackgroundWorker.ReportProgress(4);
			try
			{
				// An exception in this loop ends it and is shown as a toast, and the timestamp
				// pass below still runs.
				foreach (RegFileInfo fileInfo in updateChecker.GetPackages())
				{
					if (!updateBackgroundWorker.CancellationPending)
					{
						updateBackgroundWorker.ReportProgress(5, fileInfo.PackageName);
						long packageSize = fileInfo.PackageSize;
						string tempPackagePath = Path.Combine(localDir, fileInfo.PackageName);
						updateBackgroundWorker.ReportProgress(7);
						try
						{
							string url = updateServerUrl + fileInfo.PackageName;
							updateBackgroundWorker.ReportProgress(10);
							// The callback receives the bytes received so far and the file's size;
							// once cancellation is pending it returns false instead of reporting.
							FileDownloader.DownloadFile(url, tempPackagePath, delegate(long arg1, long arg2)
							{
								if (!updateBackgroundWorker.CancellationPending)
								{
									// Example: with totalPackageSize 1000, receivedBytes 400, arg1
									// 300 and arg2 600, the file bar gets 300*100/600 = 50 and the
									// total bar (400+300)*100/1000 = 70, capped at 100. A size of
									// zero or less gives 0 rather than a division.
									updateBackgroundWorker.ReportProgress(6, new WorkerProgressInfo
									{
										FileProgress = (int)((arg2 <= 0) ? 0 : (arg1 * 100 / arg2)),
										TotalProgress = (int)((totalPackageSize <= 0) ? 0 : Math.Min(100, (receivedBytes + arg1) * 100 / totalPackageSize)),
										FileStatus = FileDownloader.FormatFileSize(arg1),
										TotalStatus = FileDownloader.FormatFileSize(totalPackageSize)
									});
									return true;
								}
								return false;
							});
							// Adds the package's declared size, not the bytes actually received,
							// so the next package's total progress starts from the sum of declared
							// sizes.
							receivedBytes += packageSize;
							updateBackgroundWorker.ReportProgress(11);
							FastZip fastZip = new FastZip();
							fastZip.ExtractZip(tempPackagePath, localDir, "");
							// The cache is saved right after these entries are marked done, so
							// finished packages stay recorded even if a later one fails.
							cacheInfo.FilesInfo.Where((RegFileInfo a) => a.PackageName == fileInfo.PackageName).ToList().ForEach(delegate(RegFileInfo a)
							{
								a.Done = true;
							});
							cacheInfo.Save(localDir);
							updateBackgroundWorker.ReportProgress(12);
							try
							{
								// A failed delete is ignored here, and the finally block tries
								// once more.
								File.Delete(tempPackagePath);
							}
							catch
							{
							}
							updateBackgroundWorker.ReportProgress(18);
							continue;
						}
						catch
						{
							throw;
						}
						finally
						{
							try
							{
								File.Delete(tempPackagePath);
							}
							catch
							{
							}
						}
					}
					updateBackgroundWorker.ReportProgress(3);
					return;
				}
			}
			catch (Exception ex)
			{
				Toast.Create(this, 10, ex.Message);
			}
			updateBackgroundWorker.ReportProgress(25);
			foreach (RegFileInfo fileInfo3 in cacheInfo.FilesInfo)
			{
				if (updateBackgroundWorker.CancellationPending)
				{
					updateBackgroundWorker.ReportProgress(3);
					return;
				}
				updateBackgroundWorker.ReportProgress(26, fileInfo3.FilePath);
				// Cached paths use forward slashes and are converted to the local separator before
				// being combined with localDir.
				string path = Path.Combine(localDir, fileInfo3.FilePath.Replace('/', Path.DirectorySeparatorChar));
				updateBackgroundWorker.ReportProgress(27);
				// A file listed in the cache but missing on disk is reported as code 29 and
				// skipped.
				if (!File.Exists(path))
				{
					updateBackgroundWorker.ReportProgress(29);
					continue;
				}
				updateBackgroundWorker.ReportProgress(30);
				DateTime dateTime = File.GetLastWriteTimeUtc(path);
				// Converts to UTC so the comparison with the recorded UTC time uses the same
				// clock.
				if (dateTime.Kind != DateTimeKind.Utc)
				{
					dateTime = dateTime.ToUniversalTime();
				}
				if (dateTime == fileInfo3.LastWriteTimeUtc)
				{
					updateBackgroundWorker.ReportProgress(31);
				}
				else
				{
					updateBackgroundWorker.ReportProgress(33);
					try
					{
						updateBackgroundWorker.ReportProgress(35);
						// If setting the time fails, the error is ignored, the file keeps its
						// current time and no code 36 is sent.
						File.SetLastWriteTimeUtc(path, fileInfo3.LastWriteTimeUtc);
						updateBackgroundWorker.ReportProgress(36);
					}
					catch
					{
					}
				}
			}
			// Reached only when neither pass was cancelled.
			cacheInfo.ServerUpdateTime = wantedUpdateTime;
			cacheInfo.Save(localDir);
			updateBackgroundWorker.ReportProgress(38);
		}

		private void OnUpdateBackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			int progressPercentage = e.ProgressPercentage;
			// Codes 3 and 38, sent on cancellation and completion, only end the current log line.
			if (progressPercentage != 3 && progressPercentage != 38)
			{
				object userState = e.UserState;
				switch (progressPercentage)
				{
				case 12:
					PrintLogLine(".unloaded");
					break;
				case 2:
					PrintLogLine("No ASU is found!");
					break;
				case 15:
					PrintLogLine("Unable to create temporary file!");
					break;
				case 22:
					PrintLogLine("Data is up to date...");
					break;
				case 27:
					PrintLogText("and it exists...");
					break;
				case 36:
					PrintLogLine("done!");
					break;
				case 18:
				case 29:
				case 31:
				case 37:
					PrintLogLine("unmodified");
					break;
				case 4:
					PrintLogText("Receiving an update...");
					break;
				case 21:
					PrintLogText("Updating the cache json...");
					break;
				case 25:
					PrintLogLine("done.");
					PrintLogText("Verifying the extracted files...");
					break;
				case 30:
					PrintLogText("and checking the timestamp...");
					break;
				case 33:
					PrintLogText("but it's modified...");
					break;
				case 35:
					PrintLogText("changing it...");
					break;
				case 1:
				case 8:
				case 13:
				case 14:
				case 19:
				case 23:
					PrintLogLine("Warning!");
					break;
				case 5:
					PrintLogText("updating ");
					PrintLogText((string)userState);
					break;
				case 6:
				{
					// Keeps the snapshot in workerProgress and also applies it to the bars and
					// labels.
					WorkerProgressInfo workerProgressInfo2 = workerProgress = (WorkerProgressInfo)userState;
					archiveProgressBar.Value = workerProgressInfo2.FileProgress;
					totalProgressBar.Value = workerProgressInfo2.TotalProgress;
					archiveFileNameLabel.Text = "Current archive, " + workerProgressInfo2.FileStatus;
					totalSizeLabel.Text = "Total Progress, " + workerProgressInfo2.TotalStatus;
					break;
				}
				case 7:
					PrintLogLine("Loading...");
					break;
				case 10:
					PrintLogLine("Done!");
					PrintLogText("Extracting...");
					break;
				case 11:
					PrintLogLine("Done!");
					PrintLogText("Printing data..");
					break;
				case 32:
					PrintLogLine("like servers, so nothing to do.");
					break;
				case 28:
					PrintLogLine("but it doesn't exists on server, so deleted!");
					break;
				case 26:
					PrintLogText("Checking ");
					PrintLogText((string)userState);
					break;
				case 16:
				case 17:
				case 20:
				case 24:
				case 34:
					PrintLogLine("Warning!");
					break;
				}
			}
			else
			{
				PrintLogLine(" ");
			}
		}

		private void PrepareAndRunWorker()
		{
			// This folder under the common application data path becomes the worker's argument.
			string text = Path.Combine(Data.WindowsCommonAppDataPath, "4dance.bin\\hdd5");
			UpdateButtonsState();
			if (string.IsNullOrEmpty(updateServerUrl))
			{
				updateServerUrl = yesRadioButton.Checked ? "https://downloads.example/DownloadsOwn/Reg3/" : "https://203.0.113.10/downloads/reg3/";
			}
			// When another user holds the data, the form closes instead of starting.
			if (!WorkerManager.IAmTheOnlyOne)
			{
				Toast.Create(this, 10, "Another process is using the data");
				Close();
			}
			else if (!updateBackgroundWorker.IsBusy)
			{
				// A start request during an active run is ignored.
				updateBackgroundWorker.RunWorkerAsync(text);
			}
		}

		private void OnUpdateBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			UpdateButtonsState();
		}

		private void OnReg3FullUpdateFormClosing(object sender, FormClosingEventArgs e)
		{
			// Closing is refused while a run is active, so the user must close again after the
			// worker stops.
			if (updateBackgroundWorker.IsBusy)
			{
				updateBackgroundWorker.CancelAsync();
				e.Cancel = true;
			}
		}

		private void OnLoad(object sender, EventArgs e)
		{
			// BeginInvoke defers the start until Load returns. UpdateButtonsState is called again
			// because its call inside PrepareAndRunWorker comes before the worker becomes busy.
			BeginInvoke(new Action(delegate
			{
				PrepareAndRunWorker();
				UpdateButtonsState();
			}));
		}

		/// <summary>
		/// Shows the server choice panel and both radio buttons.
		/// </summary>
		private void OnDataRecoveryClick(object sender, EventArgs e)
		{
			yesRadioButton.Visible = true;
			noRadioButton.Visible = true;
			panel1.Visible = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.urlTextBox = new System.Windows.Forms.TextBox();
            this.messageTextBox = new System.Windows.Forms.TextBox();
            this.messageLabel = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.totalProgressBar = new System.Windows.Forms.ProgressBar();
            this.retryButton = new System.Windows.Forms.Button();
            this.stopDownloadButton = new System.Windows.Forms.Button();
            this.totalSizeLabel = new System.Windows.Forms.Label();
            this.archiveProgressBar = new System.Windows.Forms.ProgressBar();
            this.archiveFileNameLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.updateBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.noRadioButton = new System.Windows.Forms.RadioButton();
            this.yesRadioButton = new System.Windows.Forms.RadioButton();
            this.logTextBox = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // urlTextBox
            // 
            this.urlTextBox.Location = new System.Drawing.Point(150, 23);
            this.urlTextBox.Name = "urlTextBox";
            this.urlTextBox.ReadOnly = true;
            this.urlTextBox.Size = new System.Drawing.Size(311, 20);
            this.urlTextBox.TabIndex = 0;
            // 
            // messageTextBox
            // 
            this.messageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.messageTextBox.ForeColor = System.Drawing.Color.Red;
            this.messageTextBox.Location = new System.Drawing.Point(12, 95);
            this.messageTextBox.Name = "messageTextBox";
            this.messageTextBox.ReadOnly = true;
            this.messageTextBox.Size = new System.Drawing.Size(449, 13);
            this.messageTextBox.TabIndex = 3;
            this.messageTextBox.TabStop = false;
            this.messageTextBox.Text = "Remark!";
            this.messageTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSize = true;
            this.messageLabel.BackColor = System.Drawing.Color.Transparent;
            this.messageLabel.Location = new System.Drawing.Point(15, 158);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(72, 13);
            this.messageLabel.TabIndex = 4;
            this.messageLabel.Text = "Current state";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(362, 229);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(99, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "OK";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.OnCancelButtonClick);
            // 
            // totalProgressBar
            // 
            this.totalProgressBar.Location = new System.Drawing.Point(150, 125);
            this.totalProgressBar.Name = "totalProgressBar";
            this.totalProgressBar.Size = new System.Drawing.Size(311, 16);
            this.totalProgressBar.Step = 1;
            this.totalProgressBar.TabIndex = 8;
            // 
            // retryButton
            // 
            this.retryButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.retryButton.Location = new System.Drawing.Point(254, 229);
            this.retryButton.Name = "retryButton";
            this.retryButton.Size = new System.Drawing.Size(102, 23);
            this.retryButton.TabIndex = 10;
            this.retryButton.Text = "Retry";
            this.retryButton.UseVisualStyleBackColor = true;
            this.retryButton.Click += new System.EventHandler(this.OnRetryButtonClick);
            // 
            // stopDownloadButton
            // 
            this.stopDownloadButton.Location = new System.Drawing.Point(170, 229);
            this.stopDownloadButton.Name = "stopDownloadButton";
            this.stopDownloadButton.Size = new System.Drawing.Size(78, 23);
            this.stopDownloadButton.TabIndex = 11;
            this.stopDownloadButton.Text = "Stop";
            this.stopDownloadButton.UseVisualStyleBackColor = true;
            this.stopDownloadButton.Click += new System.EventHandler(this.OnStopDownloadButtonClick);
            // 
            // totalSizeLabel
            // 
            this.totalSizeLabel.AutoSize = true;
            this.totalSizeLabel.BackColor = System.Drawing.Color.Transparent;
            this.totalSizeLabel.Location = new System.Drawing.Point(12, 125);
            this.totalSizeLabel.Name = "totalSizeLabel";
            this.totalSizeLabel.Size = new System.Drawing.Size(80, 13);
            this.totalSizeLabel.TabIndex = 12;
            this.totalSizeLabel.Text = "Total progress, ";
            // 
            // archiveProgressBar
            // 
            this.archiveProgressBar.Location = new System.Drawing.Point(150, 154);
            this.archiveProgressBar.Name = "archiveProgressBar";
            this.archiveProgressBar.Size = new System.Drawing.Size(311, 16);
            this.archiveProgressBar.Step = 1;
            this.archiveProgressBar.TabIndex = 13;
            // 
            // archiveFileNameLabel
            // 
            this.archiveFileNameLabel.AutoSize = true;
            this.archiveFileNameLabel.BackColor = System.Drawing.Color.Transparent;
            this.archiveFileNameLabel.Location = new System.Drawing.Point(15, 125);
            this.archiveFileNameLabel.Name = "archiveFileNameLabel";
            this.archiveFileNameLabel.Size = new System.Drawing.Size(112, 13);
            this.archiveFileNameLabel.TabIndex = 14;
            this.archiveFileNameLabel.Text = "MD5 name and Size";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Location = new System.Drawing.Point(440, 261);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 100);
            this.panel1.TabIndex = 16;
            // 
            // updateBackgroundWorker
            // 
            this.updateBackgroundWorker.WorkerReportsProgress = true;
            this.updateBackgroundWorker.WorkerSupportsCancellation = true;
            this.updateBackgroundWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.OnUpdateBackgroundWorkerProgressChanged);
            this.updateBackgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.OnUpdateBackgroundWorkerRunWorkerCompleted);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.noRadioButton);
            this.groupBox1.Controls.Add(this.yesRadioButton);
            this.groupBox1.ForeColor = System.Drawing.Color.White;
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(194, 93);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Using this form is prohibited!";
            // 
            // noRadioButton
            // 
            this.noRadioButton.Checked = true;
            this.noRadioButton.Location = new System.Drawing.Point(13, 30);
            this.noRadioButton.Name = "noRadioButton";
            this.noRadioButton.Size = new System.Drawing.Size(173, 24);
            this.noRadioButton.TabIndex = 5;
            this.noRadioButton.TabStop = true;
            this.noRadioButton.Text = "Original Eclipse Autotraining";
            this.noRadioButton.UseVisualStyleBackColor = true;
            this.noRadioButton.CheckedChanged += new System.EventHandler(this.OnNoRadioButtonCheckedChanged);
            // 
            // yesRadioButton
            // 
            this.yesRadioButton.Location = new System.Drawing.Point(13, 62);
            this.yesRadioButton.Name = "yesRadioButton";
            this.yesRadioButton.Size = new System.Drawing.Size(173, 24);
            this.yesRadioButton.TabIndex = 4;
            this.yesRadioButton.Text = "Mutations(Do not use!)";
            this.yesRadioButton.UseVisualStyleBackColor = true;
            this.yesRadioButton.CheckedChanged += new System.EventHandler(this.OnYesRadioButtonCheckedChanged);
            // 
            // logTextBox
            // 
            this.logTextBox.Location = new System.Drawing.Point(12, 196);
            this.logTextBox.Name = "logTextBox";
            this.logTextBox.ReadOnly = true;
            this.logTextBox.Size = new System.Drawing.Size(449, 20);
            this.logTextBox.TabIndex = 17;
            this.logTextBox.TabStop = false;
            // 
            // Reg3FullUpdateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 262);
            this.Controls.Add(this.logTextBox);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.archiveFileNameLabel);
            this.Controls.Add(this.archiveProgressBar);
            this.Controls.Add(this.totalSizeLabel);
            this.Controls.Add(this.stopDownloadButton);
            this.Controls.Add(this.retryButton);
            this.Controls.Add(this.totalProgressBar);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.messageLabel);
            this.Controls.Add(this.messageTextBox);
            this.Controls.Add(this.urlTextBox);
            this.Name = "Reg3FullUpdateForm";
            this.Text = "Download";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnReg3FullUpdateFormClosing);
            this.Load += new System.EventHandler(this.OnLoad);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

		/// <summary>
		/// Progress snapshot sent with code 6; UpdateData fills only the two percentages and the
		/// two status strings.
		/// </summary>
		public class WorkerProgressInfo
		{
			public int FileProgress { get; set; }

			public int TotalProgress { get; set; }

			public int FileMax { get; set; }

			public int TotalMax { get; set; }

			public string FileStatus { get; set; }

			public string TotalStatus { get; set; }

			public int LocalFilesCount { get; set; }

			public int ServerFilesCount { get; set; }

			public long TotalBytesReceived { get; set; }

			public long TotalFilesLoaded { get; set; }
		}
    }
}
