/*
 * Hosts two track controls and two rows of command buttons, and keeps the track values in step
 * with the registrator command bus. The constructor subscribes to global registrator commands and
 * seeds the tracks from a connected VulcanRegistrator and the saved NoiseGain. Scrolling a track
 * broadcasts a SetParam command with this control as sender, so its own handler ignores the echo.
 * SetParam commands from other senders move the matching track.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Controls.Registrators;

namespace Brideno.Plugins {
    public class TSM_2_120_Gains_Control : UserControl {

        private IContainer components;
        private GroupBox groupBoxGains;
        private FlowLayoutPanel flowLayoutPanelTracks;
        private V3GainPorogTrackControl gainTrack;
        private V3GainPorogTrackControl porogTrack;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private FlowLayoutPanel flowLayoutPanelNoise;
        private Button noiseButton1;
        private Button noiseButton2;
        private Button noiseButton3;
        private FlowLayoutPanel flowLayoutPanelFull;
        private Button fullButton1;
        private Button fullButton2;
        private Button fullButton3;
        private FlowLayoutPanel flowLayoutPanelMain;

        public TSM_2_120_Gains_Control() {
            InitializeComponent();

            // The handler receives commands from every sender, including this control's own
            // broadcasts.
            Registrator.GlobalRegComand += R_GlobalRegComand;

            // Without a connected VulcanRegistrator the tracks keep the designer value 5.
            if (!this.IsDisposed && Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator) {
                VulcanRegistrator registrator = Registrator.Current as VulcanRegistrator;
                gainTrack.Value = registrator.CurrentGain[1];
                porogTrack.Value = TSM_2_120.Config.NoiseGain;
            }

            porogTrack.TrackName = Utils.Loc("_G_GET_POROG", "Porog", null);
            gainTrack.TrackName = Utils.Loc("_G_GETMGAIN", "Gain", null);
        }

        private void R_GlobalRegComand(object sender, Brideno.RegCmdEventArgs e) {

			//this global event -> inner work

			if (this.IsDisposed) return;
			// Skips commands sent by Track_ScrollRaised here, so a scroll is not written back into
			// the track.
			if (sender == this) return;
			if (e.Command.CommandType != Brideno.RegCommandType.SetParam) return;

			// Expects {number, value}, e.g. {4, 12.5} sets porogTrack to 12.5; shorter arrays and
			// numbers other than 2 or 4 are ignored.
			decimal[] inputData = e.Command.Param as decimal[];
			if (inputData == null) return;
			if (inputData.Length < 2) return;

			int param = (int)inputData[0];
			decimal value = inputData[1];

			if (param == 2) {
				gainTrack.Value = (double)value;
			}
			else if (param == 4) {
				porogTrack.Value = (double)value;
			}
		}

		private void porogTrack_Load(object sender, EventArgs e)
		{

		}

		private void gainTrack_Load(object sender, EventArgs e)
		{
			
		}
		/// <summary>
		/// porogTrack stays visible in both modes; only the gain track and the button rows switch.
		/// </summary>
		public void SetFullMode()
		{
			flowLayoutPanelNoise.Visible = false;
			gainTrack.Visible = true;
			flowLayoutPanelFull.Visible = true;
		}
		public void SetNoiseMode()
		{
			flowLayoutPanelNoise.Visible = true;
			gainTrack.Visible = false;
			flowLayoutPanelFull.Visible = false;
		}

		private void Track_MouseUpRaised(object sender, EventArgs e)
		{
			
		}

		private void Track_ValueChanged(object sender, EventArgs e)
		{
			
		}

		private void Track_ScrollRaised(object sender, EventArgs e)
		{
			Brideno.Controls.Registrators.V3GainPorogTrackControl gainPorogTrackControl = sender as Brideno.Controls.Registrators.V3GainPorogTrackControl;
			if (this.IsDisposed) { return; }
			if (gainPorogTrackControl == null) { return; }
			// The payload {GainPorogNumber, Value} is the shape R_GlobalRegComand parses.
			Brideno.Registrator.SendRegComand(new RegCommand(RegCommandType.SetParam, new decimal[]
			{
				gainPorogTrackControl.GainPorogNumber,
				(decimal)gainPorogTrackControl.Value
			}), this);
			// Only the number-4 track is persisted, and the constructor reads it back on the next
			// start.
			if (gainPorogTrackControl.GainPorogNumber != 4) { return; }
            TSM_2_120.Config.NoiseGain = gainPorogTrackControl.Value;
            TSM_2_120.Config.Save();
		}

		private void CommandButton_Click(object sender, EventArgs e)
		{
			if (this.IsDisposed)
			{
				return;
			}
			if (!(sender is Button))
			{
				return;
			}
			// The button's Tag string is the command text, and a button without a string Tag sends
			// nothing.
			string text = (sender as Button).Tag as string;
			if (text != null)
            {
                Brideno.Registrator.SendRegComand(new RegCommand(text), null);
            }
		}

        protected override void Dispose(bool disposing) {
            if (disposing) { if (components != null) { components.Dispose(); } }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The GainPorogNumber values 2 and 4 set here are the numbers sent on scroll and matched
        /// on receive.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TSM_2_120_Gains_Control));
            this.groupBoxGains = new GroupBox();
            this.flowLayoutPanelTracks = new FlowLayoutPanel();
            this.gainTrack = new V3GainPorogTrackControl();
            this.porogTrack = new V3GainPorogTrackControl();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.flowLayoutPanelNoise = new FlowLayoutPanel();
            this.noiseButton1 = new Button();
            this.noiseButton2 = new Button();
            this.noiseButton3 = new Button();
            this.flowLayoutPanelFull = new FlowLayoutPanel();
            this.fullButton1 = new Button();
            this.fullButton2 = new Button();
            this.fullButton3 = new Button();
            this.flowLayoutPanelMain = new FlowLayoutPanel();
            this.groupBoxGains.SuspendLayout();
            this.flowLayoutPanelTracks.SuspendLayout();
            this.flowLayoutPanelButtons.SuspendLayout();
            this.flowLayoutPanelNoise.SuspendLayout();
            this.flowLayoutPanelFull.SuspendLayout();
            this.flowLayoutPanelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxGains
            // 
            resources.ApplyResources(this.groupBoxGains, "groupBoxGains");
            this.groupBoxGains.Controls.Add(this.flowLayoutPanelTracks);
            this.groupBoxGains.MinimumSize = new Size(60, 0);
            this.groupBoxGains.Name = "groupBoxGains";
            this.groupBoxGains.TabStop = false;
            // 
            // flowLayoutPanelTracks
            // 
            resources.ApplyResources(this.flowLayoutPanelTracks, "flowLayoutPanelTracks");
            this.flowLayoutPanelTracks.Controls.Add(this.gainTrack);
            this.flowLayoutPanelTracks.Controls.Add(this.porogTrack);
            this.flowLayoutPanelTracks.Name = "flowLayoutPanelTracks";
            // 
            // gainTrack
            // 
            this.gainTrack.GainPorogNumber = 2;
            resources.ApplyResources(this.gainTrack, "gainTrack");
            this.gainTrack.Name = "gainTrack";
            this.gainTrack.TrackName = "Gain";
            this.gainTrack.Type = GainPorogType.Gain;
            this.gainTrack.Value = 5D;
            this.gainTrack.ValueChanged += new EventHandler<EventArgs>(this.Track_ValueChanged);
            this.gainTrack.MouseUpRaised += new EventHandler<EventArgs>(this.Track_MouseUpRaised);
            this.gainTrack.ScrollRaised += new EventHandler<EventArgs>(this.Track_ScrollRaised);
            this.gainTrack.Load += new EventHandler(this.gainTrack_Load);
            // 
            // porogTrack
            // 
            this.porogTrack.GainPorogNumber = 4;
            resources.ApplyResources(this.porogTrack, "porogTrack");
            this.porogTrack.Name = "porogTrack";
            this.porogTrack.TrackName = "Porog";
            this.porogTrack.Type = GainPorogType.Gain;
            this.porogTrack.Value = 5D;
            this.porogTrack.ValueChanged += new EventHandler<EventArgs>(this.Track_ValueChanged);
            this.porogTrack.MouseUpRaised += new EventHandler<EventArgs>(this.Track_MouseUpRaised);
            this.porogTrack.ScrollRaised += new EventHandler<EventArgs>(this.Track_ScrollRaised);
            this.porogTrack.Load += new EventHandler(this.porogTrack_Load);
            // 
            // flowLayoutPanelButtons
            // 
            resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
            this.flowLayoutPanelButtons.Controls.Add(this.flowLayoutPanelNoise);
            this.flowLayoutPanelButtons.Controls.Add(this.flowLayoutPanelFull);
            this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
            // 
            // flowLayoutPanelNoise
            // 
            resources.ApplyResources(this.flowLayoutPanelNoise, "flowLayoutPanelNoise");
            this.flowLayoutPanelNoise.Controls.Add(this.noiseButton1);
            this.flowLayoutPanelNoise.Controls.Add(this.noiseButton2);
            this.flowLayoutPanelNoise.Controls.Add(this.noiseButton3);
            this.flowLayoutPanelNoise.Name = "flowLayoutPanelNoise";
            // 
            // noiseButton1
            // 
            resources.ApplyResources(this.noiseButton1, "noiseButton1");
            this.noiseButton1.Name = "noiseButton1";
            this.noiseButton1.Tag = "noise_cmd_1";
            this.noiseButton1.UseVisualStyleBackColor = true;
            this.noiseButton1.Click += new EventHandler(this.CommandButton_Click);
            // 
            // noiseButton2
            // 
            resources.ApplyResources(this.noiseButton2, "noiseButton2");
            this.noiseButton2.Name = "noiseButton2";
            this.noiseButton2.Tag = "noise_cmd_2";
            this.noiseButton2.UseVisualStyleBackColor = true;
            this.noiseButton2.Click += new EventHandler(this.CommandButton_Click);
            // 
            // noiseButton3
            // 
            resources.ApplyResources(this.noiseButton3, "noiseButton3");
            this.noiseButton3.Name = "noiseButton3";
            this.noiseButton3.Tag = "noise_cmd_3";
            this.noiseButton3.UseVisualStyleBackColor = true;
            this.noiseButton3.Click += new EventHandler(this.CommandButton_Click);
            // 
            // flowLayoutPanelFull
            // 
            resources.ApplyResources(this.flowLayoutPanelFull, "flowLayoutPanelFull");
            this.flowLayoutPanelFull.Controls.Add(this.fullButton1);
            this.flowLayoutPanelFull.Controls.Add(this.fullButton2);
            this.flowLayoutPanelFull.Controls.Add(this.fullButton3);
            this.flowLayoutPanelFull.Name = "flowLayoutPanelFull";
            // 
            // fullButton1
            // 
            resources.ApplyResources(this.fullButton1, "fullButton1");
            this.fullButton1.Name = "fullButton1";
            this.fullButton1.Tag = "full_cmd_1";
            this.fullButton1.UseVisualStyleBackColor = true;
            this.fullButton1.Click += new EventHandler(this.CommandButton_Click);
            // 
            // fullButton2
            // 
            resources.ApplyResources(this.fullButton2, "fullButton2");
            this.fullButton2.Name = "fullButton2";
            this.fullButton2.Tag = "full_cmd_2";
            this.fullButton2.UseVisualStyleBackColor = true;
            this.fullButton2.Click += new EventHandler(this.CommandButton_Click);
            // 
            // fullButton3
            // 
            resources.ApplyResources(this.fullButton3, "fullButton3");
            this.fullButton3.Name = "fullButton3";
            this.fullButton3.Tag = "full_cmd_3";
            this.fullButton3.UseVisualStyleBackColor = true;
            this.fullButton3.Click += new EventHandler(this.CommandButton_Click);
            // 
            // flowLayoutPanelMain
            // 
            resources.ApplyResources(this.flowLayoutPanelMain, "flowLayoutPanelMain");
            this.flowLayoutPanelMain.Controls.Add(this.groupBoxGains);
            this.flowLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons);
            this.flowLayoutPanelMain.Name = "flowLayoutPanelMain";
            // 
            // TSM_2_120_Gains_Control
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanelMain);
            this.Name = "TSM_2_120_Gains_Control";
            this.groupBoxGains.ResumeLayout(false);
            this.groupBoxGains.PerformLayout();
            this.flowLayoutPanelTracks.ResumeLayout(false);
            this.flowLayoutPanelButtons.ResumeLayout(false);
            this.flowLayoutPanelButtons.PerformLayout();
            this.flowLayoutPanelNoise.ResumeLayout(false);
            this.flowLayoutPanelFull.ResumeLayout(false);
            this.flowLayoutPanelMain.ResumeLayout(false);
            this.flowLayoutPanelMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
