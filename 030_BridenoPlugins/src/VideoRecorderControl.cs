/*
 * Lists the video capture devices in a drop-down and shows a live preview of the chosen one in the
 * picture box. Setting the first item in the constructor triggers the selection handler, which
 * connects the device. The Recording setter saves the frame rate, shows the on-air label and locks
 * the device list and settings while recording.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno;
using VideoCapture;

namespace Brideno.Plugins {

public class VideoRecorderControl : UserControl {

	public VideoRecorderControl() {
		InitializeComponent();
		UIUtils.LoadValue( FrameRate_numericUpDown, "FrameRate" );
		cbVideoSources.Items.AddRange( VideoRecorder.VideoCapture.GetDevices() );
		// With no devices the drop-down stays disabled and nothing connects.
		if( cbVideoSources.Items.Count > 0 ) {
			cbVideoSources.SelectedIndex = 0;
			cbVideoSources.Enabled = true;
		}
	}

	bool connected;

	public bool Connected {
		get {
			return connected;
		}
		set {
			connected = value;
		}
	}

	void btnVideoSource_Click( object sender, EventArgs e ) {
		VideoRecorder.VideoCapture.VideoSourceDialog();
	}

	void btnVideoSourceOptions_Click( object sender, EventArgs e ) {
		VideoRecorder.ShowWncodeOptions();
	}

	bool recording;

	public bool Recording {
		get {
			return recording;
		}
		set {
			// The frame rate is saved on every start and stop, under the same key the constructor
			// loads.
			UIUtils.SaveValue( FrameRate_numericUpDown, "FrameRate" );
			recording = value;
			lOnAir.Visible = value;
			// Settings unlock only when not recording and a device is connected.
			pnControls.Enabled = !value && Connected;
			cbVideoSources.Enabled = !value;
		}
	}

	void lOnAir_Click( object sender, EventArgs e ) {
	}

	void cbVideoSources_SelectedIndexChanged( object sender, EventArgs e ) {
		// Any earlier connection is dropped first, then the preview is attached to pViewer's
		// window handle and size.
		VideoRecorder.VideoCapture.Disconnect();
		Connected = VideoRecorder.VideoCapture.ConnectToWindow( pViewer.Handle.ToInt32(), 0, pViewer.Width, pViewer.Height );
		VideoRecorder.VideoCapture.EnablePreview( true );
		pnControls.Enabled = Connected;
	}

	protected override void Dispose( bool disposing ) {
		if( disposing && ( components != null ) ) {
			components.Dispose();
		}
		base.Dispose( disposing );
	}

	void InitializeComponent() {
		pViewer = new System.Windows.Forms.PictureBox();
		btnVideoSource = new System.Windows.Forms.Button();
		btnVideoSourceOptions = new System.Windows.Forms.Button();
		lOnAir = new System.Windows.Forms.Label();
		FrameRate_numericUpDown = new System.Windows.Forms.NumericUpDown();
		lbFrameRate = new System.Windows.Forms.Label();
		pnControls = new System.Windows.Forms.Panel();
		cbVideoSources = new System.Windows.Forms.ComboBox();
		lbVideoSources = new System.Windows.Forms.Label();
		( (System.ComponentModel.ISupportInitialize)pViewer ).BeginInit();
		( (System.ComponentModel.ISupportInitialize)FrameRate_numericUpDown ).BeginInit();
		pnControls.SuspendLayout();
		SuspendLayout();
		pViewer.Location = new System.Drawing.Point( 3, 3 );
		pViewer.Name = "pViewer";
		pViewer.Size = new System.Drawing.Size( 640, 480 );
		pViewer.TabIndex = 0;
		pViewer.TabStop = false;
		btnVideoSource.Location = new System.Drawing.Point( 6, 4 );
		btnVideoSource.Name = "btnVideoSource";
		btnVideoSource.Size = new System.Drawing.Size( 124, 23 );
		btnVideoSource.TabIndex = 1;
		btnVideoSource.Text = "Obraty videopotik";
		btnVideoSource.UseVisualStyleBackColor = true;
		btnVideoSource.Click += new System.EventHandler( btnVideoSource_Click );
		btnVideoSourceOptions.Location = new System.Drawing.Point( 135, 4 );
		btnVideoSourceOptions.Name = "btnVideoSourceOptions";
		btnVideoSourceOptions.Size = new System.Drawing.Size( 165, 23 );
		btnVideoSourceOptions.TabIndex = 2;
		btnVideoSourceOptions.Text = "ﾐ靹遜窶SｪｸS｣ｸﾐ皋鞘｣ｸﾑ慊愛靹愻";
		btnVideoSourceOptions.UseVisualStyleBackColor = true;
		btnVideoSourceOptions.Click += new System.EventHandler( btnVideoSourceOptions_Click );
		lOnAir.AutoSize = true;
		lOnAir.Font = new System.Drawing.Font( "Arial Black", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 204 );
		lOnAir.ForeColor = System.Drawing.Color.FromArgb( 192, 0, 0 );
		lOnAir.Location = new System.Drawing.Point( 9, 571 );
		lOnAir.Name = "lOnAir";
		lOnAir.Size = new System.Drawing.Size( 133, 20 );
		lOnAir.TabIndex = 3;
		lOnAir.Text = "OﾐSﾐ銤｣ｸﾐ躡ｽﾐ皚ｸ";
		lOnAir.Visible = false;
		lOnAir.Click += new System.EventHandler( lOnAir_Click );
		FrameRate_numericUpDown.Location = new System.Drawing.Point( 382, 7 );
		FrameRate_numericUpDown.Maximum = new decimal( new int[] { 10, 0, 0, 0 } );
		FrameRate_numericUpDown.Minimum = new decimal( new int[] { 1, 0, 0, 0 } );
		FrameRate_numericUpDown.Name = "edFrameRate";
		FrameRate_numericUpDown.Size = new System.Drawing.Size( 51, 20 );
		FrameRate_numericUpDown.TabIndex = 4;
		FrameRate_numericUpDown.Value = new decimal( new int[] { 1, 0, 0, 0 } );
		lbFrameRate.AutoSize = true;
		lbFrameRate.Location = new System.Drawing.Point( 321, 9 );
		lbFrameRate.Name = "lbFrameRate";
		lbFrameRate.Size = new System.Drawing.Size( 55, 13 );
		lbFrameRate.TabIndex = 5;
		lbFrameRate.Text = "Frame Rate";
		pnControls.Controls.Add( btnVideoSource );
		pnControls.Controls.Add( lbFrameRate );
		pnControls.Controls.Add( btnVideoSourceOptions );
		pnControls.Controls.Add( FrameRate_numericUpDown );
		pnControls.Enabled = false;
		pnControls.Location = new System.Drawing.Point( 7, 534 );
		pnControls.Name = "pnControls";
		pnControls.Size = new System.Drawing.Size( 447, 34 );
		pnControls.TabIndex = 6;
		cbVideoSources.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		cbVideoSources.Enabled = false;
		cbVideoSources.FormattingEnabled = true;
		cbVideoSources.Location = new System.Drawing.Point( 12, 507 );
		cbVideoSources.Name = "cbVideoSources";
		cbVideoSources.Size = new System.Drawing.Size( 298, 21 );
		cbVideoSources.TabIndex = 7;
		cbVideoSources.SelectedIndexChanged += new System.EventHandler( cbVideoSources_SelectedIndexChanged );
		lbVideoSources.AutoSize = true;
		lbVideoSources.Location = new System.Drawing.Point( 10, 491 );
		lbVideoSources.Name = "lbVideoSources";
		lbVideoSources.Size = new System.Drawing.Size( 140, 13 );
		lbVideoSources.TabIndex = 8;
		lbVideoSources.Text = "Zapisnyk video";
		AutoScaleDimensions = new System.Drawing.SizeF( 6f, 13f );
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		Controls.Add( lbVideoSources );
		Controls.Add( pnControls );
		Controls.Add( cbVideoSources );
		Controls.Add( lOnAir );
		Controls.Add( pViewer );
		Name = "VideoRecorderControl";
		Size = new System.Drawing.Size( 647, 598 );
		( (System.ComponentModel.ISupportInitialize)pViewer ).EndInit();
		( (System.ComponentModel.ISupportInitialize)FrameRate_numericUpDown ).EndInit();
		pnControls.ResumeLayout( false );
		pnControls.PerformLayout();
		ResumeLayout( false );
		PerformLayout();
	}

	IContainer components;
	PictureBox pViewer;
	Button btnVideoSource;
	Button btnVideoSourceOptions;
	Label lOnAir;
	Label lbFrameRate;
	public NumericUpDown FrameRate_numericUpDown;
	Panel pnControls;
	ComboBox cbVideoSources;
	Label lbVideoSources;
}
}
