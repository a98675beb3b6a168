/*
 * Hosts a panel for connecting to a depth-reading registrator, showing its readings and sending it
 * a new depth. One registrator is shared through a static field by every instance of the control.
 * It is created and connected in the constructor, replaced by the connect button and closed by the
 * disconnect button. Its events toggle the buttons and the data panel and keep the latest reading.
 * The host can pull that reading into its own record with UpdateData.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Telbetec.Controls;

namespace Brideno.Plugins;

public class VulcanDepthControl : UserControl
{
	private PriborConfig priborConfig;

	/// <summary>
	/// Static, so every instance of the control talks to the same device connection.
	/// </summary>
	private static VulcanRegistrator registrator;

	private RegData lastRegData;

	private System.ComponentModel.IContainer components;

	private Button connectButton;

	private Button disconnectButton;

	private RegDataInfoControl regDataInfoControl;

	private Button setDepthButton;

	private Panel dataPanel;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public VulcanDepthControl()
	{
		priborConfig = new PriborConfig();
		InitializeComponent();
		// Set before CreateRegistrator, because Connect receives this config.
		priborConfig.V3DriverB = "VulcanDepth";
		// Must follow InitializeComponent, which creates the info control.
		regDataInfoControl.groupBox.Text = "Подключиться";
		CreateRegistrator();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void CreateRegistrator()
	{
		// A registrator that is no longer connected is discarded so that a fresh one is created
		// and connected below.
		if (registrator != null && !registrator.Connected)
		{
			registrator = null;
		}
		if (registrator == null)
		{
			registrator = new VulcanRegistrator();
			registrator.TextMessage += Registrator_TextMessage;
			registrator.Connect(priborConfig, null);
		}
		// The UI handlers are hooked only once a connection succeeds. On failure the buttons keep
		// their current state.
		if (registrator.Connected)
		{
			registrator.Disconnected += Registrator_Disconnected;
			registrator.TestDataReceived += RegistratorDataReceived;
			connectButton.Enabled = false;
			disconnectButton.Enabled = true;
			dataPanel.Visible = true;
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void connectButton_Click(object sender, EventArgs e)
	{
		if (registrator != null)
		{
			// Once closed, the registrator is expected to report not connected, so
			// CreateRegistrator replaces it with a new one.
			registrator.Close(null);
		}
		CreateRegistrator();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Registrator_TextMessage(object sender, Brideno.TextMessageEventArgs e)
	{
		// Only error-level messages reach the user. Other levels are dropped.
		if (e.Icon == Brideno.NotifyIconType.Error)
		{
			MessageBox.Show(e.Message, e.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void Registrator_Disconnected(object sender, EventArgs e)
	{
		connectButton.Enabled = true;
		disconnectButton.Enabled = false;
		dataPanel.Visible = false;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void RegistratorDataReceived(object sender, DataReceiveEventArgs e)
	{
		lastRegData = (RegData)e.Data;
		regDataInfoControl.SetData((RegData)e.Data);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public void UpdateData(RegData rd)
	{
		// Leaves rd unchanged when there is no connection or no reading has arrived yet.
		if (registrator == null || !registrator.Connected || lastRegData == null)
		{
			return;
		}
		rd.DepthCM = lastRegData.DepthCM;
		rd.Mark = lastRegData.Mark;
		rd.Nabeg = lastRegData.Nabeg;
		rd.Speed = lastRegData.Speed;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void disconnectButton_Click(object sender, EventArgs e)
	{
		if (registrator != null)
		{
			registrator.Close(null);
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void setDepthButton_Click(object sender, EventArgs e)
	{
		using SetDepthDlg setDepthDlg = new SetDepthDlg();
		if (setDepthDlg.ShowDialog() == DialogResult.OK)
		{
			decimal selectedDepth = setDepthDlg.SelectedDepth;
			// If the connection dropped while the dialog was open, the chosen depth is silently
			// discarded.
			if (registrator != null && registrator.Connected)
			{
				RegCommandType cmdType;
				// The dialog's unit flag picks the command. The value is passed as a
				// single-element argument array.
				if (!setDepthDlg.DepthByMM)
				{
					cmdType = RegCommandType.SetDepth;
				}
				else
				{
					cmdType = RegCommandType.SetDepthMM;
				}
				RegCommand cmd = new RegCommand(cmdType, new decimal[1] { selectedDepth });
				registrator.PerformComand(cmd, null);
			}
		}
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The data panel starts hidden and is shown only after a successful connect.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	private void InitializeComponent()
	{
		connectButton = new System.Windows.Forms.Button();
		disconnectButton = new System.Windows.Forms.Button();
		regDataInfoControl = new Telbetec.Controls.RegDataInfoControl();
		setDepthButton = new System.Windows.Forms.Button();
		dataPanel = new System.Windows.Forms.Panel();
		dataPanel.SuspendLayout();
		SuspendLayout();
		connectButton.Location = new System.Drawing.Point(29, 13);
		this.connectButton.Name = "button1";
		connectButton.Size = new System.Drawing.Size(119, 23);
		connectButton.TabIndex = 0;
		connectButton.Text = "button1";
		connectButton.UseVisualStyleBackColor = true;
		connectButton.Click += new System.EventHandler(connectButton_Click);
		disconnectButton.Enabled = false;
		disconnectButton.Location = new System.Drawing.Point(29, 42);
		this.disconnectButton.Name = "button2";
		disconnectButton.Size = new System.Drawing.Size(119, 23);
		disconnectButton.TabIndex = 0;
		disconnectButton.Text = "button2";
		disconnectButton.UseVisualStyleBackColor = true;
		disconnectButton.Click += new System.EventHandler(disconnectButton_Click);
		regDataInfoControl.Location = new System.Drawing.Point(5, 2);
		this.regDataInfoControl.Name = "regDataInfoControl1";
		regDataInfoControl.Size = new System.Drawing.Size(174, 184);
		regDataInfoControl.TabIndex = 1;
		setDepthButton.Location = new System.Drawing.Point(29, 192);
		this.setDepthButton.Name = "button3";
		setDepthButton.Size = new System.Drawing.Size(135, 28);
		setDepthButton.TabIndex = 2;
		setDepthButton.Text = "Уст. глубину";
		setDepthButton.UseVisualStyleBackColor = true;
		setDepthButton.Click += new System.EventHandler(setDepthButton_Click);
		dataPanel.Controls.Add(setDepthButton);
		dataPanel.Controls.Add(regDataInfoControl);
		dataPanel.Location = new System.Drawing.Point(0, 71);
		this.dataPanel.Name = "panel1";
		dataPanel.Size = new System.Drawing.Size(187, 234);
		dataPanel.TabIndex = 3;
		dataPanel.Visible = false;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.Controls.Add(dataPanel);
		base.Controls.Add(disconnectButton);
		base.Controls.Add(connectButton);
		this.Name = "VulcanDepthControl";
		base.Size = new System.Drawing.Size(189, 327);
		dataPanel.ResumeLayout(performLayout: false);
		ResumeLayout(performLayout: false);
	}
}
