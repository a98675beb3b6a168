/*
 * A WinForms control that drives a device by sending text commands through
 * Registrator.SendRegComand. The Start, Record and Confirm buttons in the mode group each set the
 * panel state and status text, then send their command. Stop sends its command and re-enables the
 * mode group. Record and Stop also start or stop recording on SovaAsm_TR.Active when it is set.
 * Service opens a modal form and is enabled only by Start.
 */
using Brideno;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace Brideno.Plugins
{
	public class SovaTRControl : UserControl
	{
		private IContainer components;
		private GroupBox groupBoxModes;
		private Button buttonConfirmMode;
		private Button buttonRecord;
		private Button buttonStart;
		private Button buttonStop;
		private Button buttonService;
		private Label labelStatus;
		public SovaTRControl()
		{
            InitializeComponent();
		}
		/// <summary>
		/// The status defaults to empty, so calls without it clear the label.
		/// </summary>
		private void SetState(bool modesEnabled, bool serviceEnabled, string status = "")
		{
			groupBoxModes.Enabled = modesEnabled;
			buttonService.Enabled = serviceEnabled;
			labelStatus.Text = status;
		}
		/// <summary>
		/// Stop is disabled while the command is sent with a null second argument, then enabled
		/// again, so Stop ends enabled after each mode command.
		/// </summary>
		private void SendCommand(string command)
		{
			buttonStop.Enabled = false;
			Registrator.SendRegComand(new RegCommand(command), null);
			buttonStop.Enabled = true;
		}
		private void ButtonStart_Click(object sender, EventArgs e)
		{
			SetState(false, true, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(129896));
			SendCommand(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(129912));
		}
		private void ButtonRecord_Click(object sender, EventArgs e)
		{
			SetState(false, false, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130030));
			SendCommand(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130050));
			if (SovaAsm_TR.Active != null)
			{
				SovaAsm_TR.Active.StartRecRD();
			}
		}
		private void ButtonConfirmMode_Click(object sender, EventArgs e)
		{
			// Any answer other than Yes returns with no state change and no command sent.
			if (MessageBox.Show(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130258), nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(129796), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
			{
				return;
			}
			SetState(false, false, nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130470));
			SendCommand(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130486));
		}
		private void ButtonStop_Click(object sender, EventArgs e)
		{
			// Both areas stay disabled while the stop command is sent. Afterwards the modes come
			// back, Service stays off and the status is cleared.
			SetState(false, false);
			SendCommand(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130784));
			SetState(true, false);
			if (SovaAsm_TR.Active != null)
			{
				SovaAsm_TR.Active.StopRecRD();
			}
		}
		private void ButtonService_Click(object sender, EventArgs e)
		{
			new SovaTRServiceForm().ShowDialog();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Start, Record and Confirm are stacked in the mode group, with Stop and Service below it.
		/// Service starts disabled.
		/// </summary>
		private void InitializeComponent()
		{
			groupBoxModes = new GroupBox();
			buttonConfirmMode = new Button();
			buttonRecord = new Button();
			buttonStart = new Button();
			buttonStop = new Button();
			buttonService = new Button();
			labelStatus = new Label();
			groupBoxModes.SuspendLayout();
			SuspendLayout();
			groupBoxModes.Controls.Add(buttonConfirmMode);
			groupBoxModes.Controls.Add(buttonRecord);
			groupBoxModes.Controls.Add(buttonStart);
			groupBoxModes.Location = new Point(3, 3);
			groupBoxModes.Name = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130828);
			groupBoxModes.Size = new Size(80, 108);
			groupBoxModes.TabIndex = 0;
			groupBoxModes.TabStop = false;
			groupBoxModes.Text = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(86804);
			buttonConfirmMode.Location = new Point(6, 77);
			buttonConfirmMode.Name = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130858);
			buttonConfirmMode.Size = new Size(65, 23);
			buttonConfirmMode.TabIndex = 2;
			buttonConfirmMode.Text = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(122652);
			buttonConfirmMode.UseVisualStyleBackColor = true;
			buttonConfirmMode.Click += ButtonConfirmMode_Click;
			buttonRecord.Location = new Point(6, 48);
			buttonRecord.Name = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130888);
			buttonRecord.Size = new Size(65, 23);
			buttonRecord.TabIndex = 1;
			buttonRecord.Text = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130922);
			buttonRecord.UseVisualStyleBackColor = true;
			buttonRecord.Click += ButtonRecord_Click;
			buttonStart.Location = new Point(6, 19);
			buttonStart.Name = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130942);
			buttonStart.Size = new Size(65, 23);
			buttonStart.TabIndex = 0;
			buttonStart.Text = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130972);
			buttonStart.UseVisualStyleBackColor = true;
			buttonStart.Click += ButtonStart_Click;
			buttonStop.Location = new Point(9, 152);
			buttonStop.Name = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(130988);
			buttonStop.Size = new Size(65, 23);
			buttonStop.TabIndex = 1;
			buttonStop.Text = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(131012);
			buttonStop.UseVisualStyleBackColor = true;
			buttonStop.Click += ButtonStop_Click;
			buttonService.Enabled = false;
			buttonService.Location = new Point(9, 198);
			buttonService.Name = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(131024);
			buttonService.Size = new Size(65, 23);
			buttonService.TabIndex = 2;
			buttonService.Text = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(131056);
			buttonService.UseVisualStyleBackColor = true;
			buttonService.Click += ButtonService_Click;
			labelStatus.AutoSize = true;
			labelStatus.Font = new Font(nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(3766), 8.25f, FontStyle.Bold, GraphicsUnit.Point, 204);
			labelStatus.Location = new Point(11, 114);
			labelStatus.Name = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(131072);
			labelStatus.Size = new Size(15, 13);
			labelStatus.TabIndex = 3;
			labelStatus.Text = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(3960);
			labelStatus.TextAlign = ContentAlignment.TopCenter;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(labelStatus);
			Controls.Add(buttonService);
			Controls.Add(buttonStop);
			Controls.Add(groupBoxModes);
			Name = nQV13SKh5kYeoySBEG.oQEbVKLw2cYnuFfoMU.SDxHI543rQY(131096);
			Size = new Size(87, 228);
			groupBoxModes.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
    }
}
