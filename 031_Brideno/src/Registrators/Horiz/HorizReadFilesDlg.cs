/*
 * Lists the files reported by the current HorizRegistrator and runs device operations on them:
 * saving a file to an .hrz file, formatting memory, post-sync, viewing a header or data, restoring
 * the file system, and a direct read. Each list row stores its HrzFileInfo in Tag, and the
 * per-file actions read it back through SelectedHrzInfo. RefreshFiles runs on Load and again after
 * formatting, post-sync and restore, so the list shows the device's state after each change. The
 * View and DirectRead handlers set SuspendExchange to true while they run and put back the
 * previous value in finally.
 */
using System;
using System.Windows.Forms;
using System.Threading.Tasks;
using Brideno.Dialogs;
using static Brideno.GlobalUI;

namespace Brideno.Registrators.Horiz {
	public class HorizReadFilesDlg : System.Windows.Forms.Form {
		private System.Windows.Forms.ListView HrzFiles_listView;
		private System.Windows.Forms.ColumnHeader Name_columnHeader;
		private System.Windows.Forms.ColumnHeader Size_columnHeader;
		private System.Windows.Forms.ColumnHeader PribType_columnHeader;
		private System.Windows.Forms.ColumnHeader Start_columnHeader;
		private System.Windows.Forms.ColumnHeader Duration_columnHeader;
		private System.Windows.Forms.Button Read_button;
		private System.Windows.Forms.Button Format_button;
		private System.Windows.Forms.Button PostSync_button;
		private System.Windows.Forms.Button View_button;
		private System.Windows.Forms.Button Refat_button;
		private System.Windows.Forms.Button DirectRead_button;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Reads Registrator.Current on every access and yields null when the current registrator
		/// is not a HorizRegistrator, so each use can see a different instance.
		/// </summary>
		private HorizRegistrator Horiz {
			get { return Registrator.Current as HorizRegistrator; }
		}

		public HorizReadFilesDlg() {
			InitializeComponent();
			// Column scaling runs after InitializeComponent, because the columns only exist once
			// it has built them.
			UIUtils.ApplyScaleToColumns(HrzFiles_listView);
		}

		private void HorizReadFilesDlg_Load(object sender, System.EventArgs e) {
			RefreshFiles();
		}

		/// <summary>
		/// Does nothing when Horiz is null. A failure while listing is shown in a message box
		/// instead of being thrown, and the progress indicator is closed in finally on both paths.
		/// </summary>
		private void RefreshFiles() {
			if(Horiz != null) {
				ActiveProgressIndicator dlg = new ActiveProgressIndicator("Получение списка файлов");
				try {
					dlg.Show();
					HrzFiles_listView.Items.Clear();
					foreach(HrzFileInfo inf in Horiz.ReadFileList()) {
						HrzFiles_listView.Items.Add(this.GetLWI(inf));
					}
					// With exactly one file no row is selected, so Read, View and PostSync stay
					// disabled until the user clicks that row.
					if(HrzFiles_listView.Items.Count > 1) {
						HrzFiles_listView.Items[HrzFiles_listView.Items.Count - 1].Selected = true;
					}
				} catch(Exception exc) {
					dlg.Close(true);
					System.Windows.Forms.MessageBox.Show("Не удалось получить список файлов:\r\n" + exc.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				} finally {
					dlg.Close(true);
				}
			}
		}

		private ListViewItem GetLWI(Brideno.HrzFileInfo inf) {
			ListViewItem lwi = new ListViewItem(inf.FileName);
			// Subitems follow the column order: size, device name, start date plus time, and
			// duration.
			lwi.SubItems.AddRange(new string[] { inf.SizeStr, inf.DeviceName, inf.Start.ToShortDateString() + " " + inf.Start.ToShortTimeString(), inf.Duration.ToString() });
			// The Tag is what SelectedHrzInfo and ShowHeaderViewer use to get the file info back
			// from a row.
			lwi.Tag = inf;
			return lwi;
		}

		private void HrzFiles_listView_SelectedIndexChanged(object sender, System.EventArgs e) {
			// An entry named "TASK" (any case, surrounding spaces ignored) never enables View or
			// PostSync. View also needs SettingsFound, and PostSync needs Header.SyncError.
			View_button.Enabled = (SelectedHrzInfo != null) && SelectedHrzInfo.SettingsFound && (SelectedHrzInfo.FileName.ToUpper().Trim() != "TASK");
			Read_button.Enabled = HrzFiles_listView.SelectedItems.Count>0;
			PostSync_button.Enabled = (SelectedHrzInfo != null) && SelectedHrzInfo.Header.SyncError && (SelectedHrzInfo.FileName.ToUpper().Trim() != "TASK");
		}

		private HrzFileInfo SelectedHrzInfo {
			// Takes only the first selected row; MultiSelect is false, so at most one row can be
			// selected.
			get { return (HrzFiles_listView.SelectedItems.Count > 0) ? HrzFiles_listView.SelectedItems[0].Tag as HrzFileInfo : null; }
		}

		private async void Read_button_Click(object sender, System.EventArgs e) {
			if((Horiz == null)||(SelectedHrzInfo == null)) return;
			try {
				SaveFileDialog dlg = new SaveFileDialog();
				dlg.Filter = "HRZ files (*.hrz)|*.hrz";
				// The suggested name is built from the file name, the device in parentheses and
				// the start date in brackets. For example, file F1 on device D gives "F1 (D)
				// [date].hrz".
				dlg.FileName = SelectedHrzInfo.FileName + " (" + SelectedHrzInfo.DeviceName + ") [" + SelectedHrzInfo.Start.GetDateString(true) + "].hrz";
				if(dlg.ShowDialog() == DialogResult.OK) {
					// The success message appears only after the awaited read finishes. Any
					// exception from the read goes to the catch below.
					await Horiz.ReadFileFromReg(SelectedHrzInfo, dlg.FileName);
					System.Windows.Forms.MessageBox.Show("Данные считаны в файл:\r\n" + dlg.FileName, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			} catch(Exception exc) {
				System.Windows.Forms.MessageBox.Show("Не удалось считать данные:\r\n" + exc.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private async void Format_button_Click(object sender, System.EventArgs e) {
			if(Horiz != null) {
				try {
					// Memory is left untouched unless the user answers Yes.
					if(MessageBox.Show("Вы уверены, что хотите форматировать память регистратора?", this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) {
						return;
					}
					await Horiz.FormatMemory();
					System.Windows.Forms.MessageBox.Show("Форматирование памяти завершено", this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
					RefreshFiles();
				} catch(Exception exc) {
					System.Windows.Forms.MessageBox.Show("Не удалось отформатировать:\r\n" + exc.Message, this.Text, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				}
			}
		}

		private async void PostSync_button_Click(object sender, System.EventArgs e) {
			if((SelectedHrzInfo != null) && (Horiz != null)) {
				try {
					await Horiz.DoPostSync(SelectedHrzInfo);
					MessageBox.Show("Постсинхронизация выполнена", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
				} catch (Exception exc) {
					MessageBox.Show("Не удалось выполнить постсинхронизацию:\r\n" + exc.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// Sits outside the try, so the list refreshes after both success and failure.
				RefreshFiles();
			}
		}

		private void ShowHeaderViewer() {
			if(HrzFiles_listView.SelectedItems.Count > 0) {
				// Opens the header viewer modally for the selected row's HrzFileInfo.Header.
				Brideno.Registrators.Horiz.HrzHeaderViewer dlg = new Brideno.Registrators.Horiz.HrzHeaderViewer((HrzFiles_listView.SelectedItems[0].Tag as Brideno.HrzFileInfo).Header);
				dlg.ShowDialog();
			}
		}

		private void HrzFiles_listView_DoubleClick(object sender, System.EventArgs e) {
			ShowHeaderViewer();
		}

		private void View_button_Click(object sender, System.EventArgs e) {
			// Saving the old value, rather than setting false afterwards, keeps an outer
			// suspension in force. The finally block restores it even if the viewer throws.
			var old = this.Horiz.SuspendExchange;
			try {
				this.Horiz.SuspendExchange = true;
				HrzDataViewerDlg dlg = new HrzDataViewerDlg(SelectedHrzInfo, false);
				dlg.ShowDialog();
			} finally {
				this.Horiz.SuspendExchange = old;
			}
		}

		private void HorizReadFilesDlg_Shown(object sender, System.EventArgs e) {
		}

		private async void Refat_button_Click(object sender, System.EventArgs e) {
			if(Horiz != null) {
				try {
					string msg = "Выполнить восстановление ФС регистратора? " + "\r\nПроцесс может занять несколько минут." + "\r\nПродолжить?";
					// Only a true answer goes on to Refat; any other answer skips straight to the
					// refresh.
					if(await UI.ShowQuestionMessageBoxAsync(msg, this.Text, true)) {
						await Horiz.Refat();
						await UI.ShowMessageBoxAsync("Восстановление выполнено", this.Text);
					}
				} catch(Exception exc) {
					await UI.ShowErrorMessageBoxAsync("Не удалось выполнить восстановление:\r\n" + exc.Message, this.Text);
				}
				RefreshFiles();
			}
		}

		private async void DirectRead_button_Click(object sender, System.EventArgs e) {
			// A local copy ensures that the instance suspended is the one restored in finally,
			// even if Registrator.Current changes during the awaits.
			var horiz = this.Horiz;
			if(horiz == null) return;
			var old = horiz.SuspendExchange;
			try {
				horiz.SuspendExchange = true;
				await Task.Delay(2000);
				await horiz.DirectReadHrz();
			} catch(Exception exc) {
				System.Windows.Forms.MessageBox.Show("Не удалось считать данные:\r\n" + exc.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			} finally {
				horiz.SuspendExchange = old;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Designer components are released only on an explicit dispose, not from a finalizer.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.HrzFiles_listView = new System.Windows.Forms.ListView();
			this.Name_columnHeader = new System.Windows.Forms.ColumnHeader();
			this.Size_columnHeader = new System.Windows.Forms.ColumnHeader();
			this.PribType_columnHeader = new System.Windows.Forms.ColumnHeader();
			this.Start_columnHeader = new System.Windows.Forms.ColumnHeader();
			this.Duration_columnHeader = new System.Windows.Forms.ColumnHeader();
			this.Read_button = new System.Windows.Forms.Button();
			this.Format_button = new System.Windows.Forms.Button();
			this.PostSync_button = new System.Windows.Forms.Button();
			this.View_button = new System.Windows.Forms.Button();
			this.Refat_button = new System.Windows.Forms.Button();
			this.DirectRead_button = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// HrzFiles_listView
			// 
			this.HrzFiles_listView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.HrzFiles_listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Name_columnHeader,
            this.Size_columnHeader,
            this.PribType_columnHeader,
            this.Start_columnHeader,
            this.Duration_columnHeader});
			this.HrzFiles_listView.FullRowSelect = true;
			this.HrzFiles_listView.GridLines = true;
			this.HrzFiles_listView.HideSelection = false;
			this.HrzFiles_listView.Location = new System.Drawing.Point(16, 15);
			this.HrzFiles_listView.Margin = new System.Windows.Forms.Padding(4);
			this.HrzFiles_listView.MultiSelect = false;
			this.HrzFiles_listView.Name = "HrzFiles_listView";
			this.HrzFiles_listView.Size = new System.Drawing.Size(1030, 165);
			this.HrzFiles_listView.TabIndex = 2;
			this.HrzFiles_listView.UseCompatibleStateImageBehavior = false;
			this.HrzFiles_listView.View = System.Windows.Forms.View.Details;
			this.HrzFiles_listView.SelectedIndexChanged += new System.EventHandler(this.HrzFiles_listView_SelectedIndexChanged);
			this.HrzFiles_listView.DoubleClick += new System.EventHandler(this.HrzFiles_listView_DoubleClick);
			// 
			// Name_columnHeader
			// 
			this.Name_columnHeader.Text = "Имя файла";
			this.Name_columnHeader.Width = 176;
            // 
            // Size_columnHeader
            // 
            this.Size_columnHeader.Text = "Размер";
            this.Size_columnHeader.Width = 74;
            // 
            // PribType_columnHeader
            // 
            this.PribType_columnHeader.Text = "Тип прибора";
            this.PribType_columnHeader.Width = 109;
            // 
            // Start_columnHeader
            // 
            this.Start_columnHeader.Text = "Начало записи";
            this.Start_columnHeader.Width = 130;
            // 
            // Duration_columnHeader
            // 
            this.Duration_columnHeader.Text = "Продолжительность";
            this.Duration_columnHeader.Width = 128;
            // 
            // Read_button
            // 
            this.Read_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Read_button.Enabled = false;
            this.Read_button.Location = new System.Drawing.Point(947, 188);
            this.Read_button.Margin = new System.Windows.Forms.Padding(4);
            this.Read_button.Name = "Read_button";
            this.Read_button.Size = new System.Drawing.Size(100, 28);
            this.Read_button.TabIndex = 3;
            this.Read_button.Text = "Считать";
            this.Read_button.UseVisualStyleBackColor = true;
            this.Read_button.Click += new System.EventHandler(this.Read_button_Click);
            // 
            // Format_button
            // 
            this.Format_button.Location = new System.Drawing.Point(16, 188);
            this.Format_button.Margin = new System.Windows.Forms.Padding(4);
            this.Format_button.Name = "Format_button";
            this.Format_button.Size = new System.Drawing.Size(196, 28);
            this.Format_button.TabIndex = 4;
            this.Format_button.Text = "Форматировать память";
            this.Format_button.UseVisualStyleBackColor = true;
            this.Format_button.Click += new System.EventHandler(this.Format_button_Click);
            // 
            // PostSync_button
            // 
            this.PostSync_button.Enabled = false;
            this.PostSync_button.Location = new System.Drawing.Point(584, 188);
            this.PostSync_button.Margin = new System.Windows.Forms.Padding(4);
            this.PostSync_button.Name = "PostSync_button";
            this.PostSync_button.Size = new System.Drawing.Size(199, 28);
            this.PostSync_button.TabIndex = 5;
            this.PostSync_button.Text = "Постсинхронизация";
            this.PostSync_button.UseVisualStyleBackColor = true;
            this.PostSync_button.Click += new System.EventHandler(this.PostSync_button_Click);
            // 
            // View_button
            // 
            this.View_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.View_button.Enabled = false;
            this.View_button.Location = new System.Drawing.Point(791, 188);
            this.View_button.Margin = new System.Windows.Forms.Padding(4);
            this.View_button.Name = "View_button";
            this.View_button.Size = new System.Drawing.Size(148, 28);
            this.View_button.TabIndex = 3;
            this.View_button.Text = "Просмотр данных";
            this.View_button.UseVisualStyleBackColor = true;
            this.View_button.Click += new System.EventHandler(this.View_button_Click);
            // 
            // Refat_button
            // 
            this.Refat_button.Location = new System.Drawing.Point(220, 188);
            this.Refat_button.Margin = new System.Windows.Forms.Padding(4);
            this.Refat_button.Name = "Refat_button";
            this.Refat_button.Size = new System.Drawing.Size(163, 28);
            this.Refat_button.TabIndex = 4;
            this.Refat_button.Text = "Восстановить ФС";
            this.Refat_button.UseVisualStyleBackColor = true;
            this.Refat_button.Click += new System.EventHandler(this.Refat_button_Click);
            // 
            // DirectRead_button
            // 
            this.DirectRead_button.Location = new System.Drawing.Point(391, 188);
            this.DirectRead_button.Margin = new System.Windows.Forms.Padding(4);
            this.DirectRead_button.Name = "DirectRead_button";
            this.DirectRead_button.Size = new System.Drawing.Size(163, 28);
            this.DirectRead_button.TabIndex = 4;
            this.DirectRead_button.Text = "Прямое чтение HRZ";
            this.DirectRead_button.UseVisualStyleBackColor = true;
            this.DirectRead_button.Click += new System.EventHandler(this.DirectRead_button_Click);
            // 
            // HorizReadFilesDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1063, 225);
            this.Controls.Add(this.PostSync_button);
            this.Controls.Add(this.DirectRead_button);
            this.Controls.Add(this.Refat_button);
            this.Controls.Add(this.Format_button);
            this.Controls.Add(this.View_button);
            this.Controls.Add(this.Read_button);
            this.Controls.Add(this.HrzFiles_listView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HorizReadFilesDlg";
            this.ShowIcon = false;
            this.Text = "Чтение файлов с автономного регистратора";
            this.Load += new System.EventHandler(this.HorizReadFilesDlg_Load);
            this.Shown += new System.EventHandler(this.HorizReadFilesDlg_Shown);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
