/*
 * Shows gain and threshold track controls for a VulcanRegistrator and writes edited values back
 * into its PriborConfig. The reg constructor numbers the gain tracks and then the threshold tracks
 * with consecutive Tag values. c_ValueChanged and SetValues both route by that number, so the
 * order in which InitializeComponent adds tracks decides which array slot each one edits. Dispose
 * detaches the handlers the constructor attached.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Controls.Registrators
{
	public class SidePanelV3GainPorogControl : UserControl
	{
		/// <summary>
		/// Only the second constructor sets this; Dispose checks it for null before detaching
		/// handlers.
		/// </summary>
		VulcanRegistrator reg;
		IContainer components;
		TableLayoutPanel mainTableLayoutPanel;
		GroupBox gainGroupBox;
		GroupBox porogGroupBox;
		TableLayoutPanel gainTableLayoutPanel;
		V3GainPorogTrackControl btoTrack1;
		V3GainPorogTrackControl btoTrack2;
		V3GainPorogTrackControl bkfgTrack1;
		V3GainPorogTrackControl bkfgTrack2;
		V3GainPorogTrackControl bkTrack1;
		V3GainPorogTrackControl bkTrack2;
		TableLayoutPanel bdTableLayoutPanel;
		V3GainPorogTrackControl bdTrack1;
		V3GainPorogTrackControl bdTrack2;
		V3GainPorogTrackControl bd2Track;
		
		public SidePanelV3GainPorogControl()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// The foreach casts need every child of both group boxes to be a V3GainPorogTrackControl.
		/// With 12 gain tracks, gain tags run 0 to 11 and threshold tags run 12 to 17.
		/// </summary>
		public SidePanelV3GainPorogControl(VulcanRegistrator reg) : this()
		{
			this.reg = reg;
			reg.CommandChanged += new EventHandler<RegCmdEventArgs>(reg_CommandChanged);
			{
				int n=0;
				foreach (V3GainPorogTrackControl c in gainGroupBox.Controls)
				{
					c.Tag = n++;
					c.ValueChanged+=new EventHandler(c_ValueChanged);
				}
				foreach (V3GainPorogTrackControl c in porogGroupBox.Controls)
				{
					c.Tag = n++;
					c.ValueChanged+=new EventHandler(c_ValueChanged);
					c.Type = GainPorogType.Porog;
				}
			}
		}

		void reg_CommandChanged(object sender, RegCmdEventArgs e)
		{
			switch (e.Cmd)
			{
				case RegCommandType.Config:
					break;
			}
		}

		/// <summary>
		/// Returns the first track whose Tag converts to the given number, or null when no track
		/// matches.
		/// </summary>
		V3GainPorogTrackControl FindTrackByTag(Control.ControlCollection coll, int tag)
		{
			return coll.Cast<Control>()
				.Where(c => c is V3GainPorogTrackControl)
				.Select(c => c as V3GainPorogTrackControl)
				.FirstOrDefault(trk => Convert.ToInt32(trk.Tag) == tag);
		}
		
		/// <summary>
		/// Arrays of the wrong length are ignored without error. Threshold i is looked up by tag
		/// i+GAIN_PART_COUNT, so it only finds a track when that count equals the number of gain
		/// tracks the constructor tagged.
		/// </summary>
		public void SetValues(float[] gain, float[] porog)
		{
			if (gain.Length!=cUtils.GAIN_PART_COUNT)
				return;
			if (porog.Length!=cUtils.THRESH_PART_COUNT)
				return;
			for (int i=0; i<cUtils.GAIN_PART_COUNT; i++)
			{
				// The search runs over the gain group's Controls collection and a missing tag is
				// skipped.
				var trk = FindTrackByTag(gainGroupBox.Controls, i);
				if (trk!=null)
					trk.Value = (double)gain[i];
			}
			for (int i=0; i<cUtils.THRESH_PART_COUNT; i++)
			{
				var trk = FindTrackByTag(porogGroupBox.Controls, i+cUtils.GAIN_PART_COUNT);
				if (trk!=null)
					trk.Value = (double)porog[i];
			}
		}
		
		public void SetTracksVisibility(PriborConfig cfg)
		{
			// All nine named tracks share this one flag, which is true only when BDGain returns
			// non-null for the device type.
			bool bdv3v4 = PriborConfig.BDGain(cfg.Gain.PriborType)!=null;
			btoTrack1.Visible = btoTrack2.Visible = // BTO
			bkfgTrack1.Visible = bkfgTrack2.Visible = // Bkfg
			bkTrack1.Visible = bkTrack2.Visible = // BK
			bdTrack1.Visible = bdTrack2.Visible = // BD
			bd2Track.Visible = bdv3v4;
			
			btoTrack1.Value = btoTrack2.Value = cfg.Gain.BTO[0];
			bkfgTrack1.Value = bkfgTrack2.Value = cfg.Gain.Bkfg;
			bkTrack1.Value = bkTrack2.Value = cfg.Gain.BK;
			bdTrack1.Value = bdTrack2.Value = cfg.Gain.BD[0];
			bd2Track.Value = cfg.Gain.BD2;

			// Controls indexes follow insertion order, so threshold k hides tracks k and k+3 when
			// its value is negative; for example, Porog[1] = -1 hides porogTrack2 and porogTrack5.
			porogGroupBox.Controls[0].Visible = porogGroupBox.Controls[3].Visible = cfg.Thresh.Porog[0]>=0;
			porogGroupBox.Controls[1].Visible = porogGroupBox.Controls[4].Visible = cfg.Thresh.Porog[1]>=0;
			porogGroupBox.Controls[2].Visible = porogGroupBox.Controls[5].Visible = cfg.Thresh.Porog[2]>=0;
		}

		void c_ValueChanged(object sender, EventArgs e)
		{
			var trk = sender as V3GainPorogTrackControl;
			int tag = Convert.ToInt32(trk.Tag);
			// Tags below 12 index Gains directly; for example, tag 14 writes Porogs[2].
			if (tag<12)
				reg.PriborConfig.Gain.Gains[tag] = (float)trk.Value;
			else
				reg.PriborConfig.Thresh.Porogs[tag-12] = (float)trk.Value;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (reg!=null)
				{
					// A new delegate removes the old one because delegates with the same target
					// and method compare equal.
					reg.CommandChanged -= new EventHandler<RegCmdEventArgs>(reg_CommandChanged);
					{
						int n=0;
						foreach (V3GainPorogTrackControl c in gainGroupBox.Controls)
						{
							c.Tag = n++;
							c.ValueChanged-=new EventHandler(c_ValueChanged);
						}
						foreach (V3GainPorogTrackControl c in porogGroupBox.Controls)
						{
							c.Tag = n++;
							c.ValueChanged-=new EventHandler(c_ValueChanged);
						}
					}

				}
				if (components!=null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates 12 gain and 6 threshold tracks in loops, then the fixed BTO, Bkfg, BK and BD
		/// rows, applying resources by control name.
		/// </summary>
		void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(SidePanelV3GainPorogControl));
			mainTableLayoutPanel = new TableLayoutPanel();
			gainGroupBox = new GroupBox();
			porogGroupBox = new GroupBox();
			gainTableLayoutPanel = new TableLayoutPanel();
			btoTrack1 = new V3GainPorogTrackControl();
			btoTrack2 = new V3GainPorogTrackControl();
			bkfgTrack1 = new V3GainPorogTrackControl();
			bkfgTrack2 = new V3GainPorogTrackControl();
			bkTrack1 = new V3GainPorogTrackControl();
			bkTrack2 = new V3GainPorogTrackControl();
			bdTableLayoutPanel = new TableLayoutPanel();
			bdTrack1 = new V3GainPorogTrackControl();
			bdTrack2 = new V3GainPorogTrackControl();
			bd2Track = new V3GainPorogTrackControl();
			var gainTracks = new V3GainPorogTrackControl[12];
			for (int i=0; i<gainTracks.Length; i++)
				gainTracks[i] = new V3GainPorogTrackControl();
			var porogTracks = new V3GainPorogTrackControl[6];
			for (int i=0; i<porogTracks.Length; i++)
				porogTracks[i] = new V3GainPorogTrackControl();
			mainTableLayoutPanel.SuspendLayout();
			gainGroupBox.SuspendLayout();
			porogGroupBox.SuspendLayout();
			gainTableLayoutPanel.SuspendLayout();
			bdTableLayoutPanel.SuspendLayout();
			SuspendLayout();
			// 
			// mainTableLayoutPanel
			// 
			resources.ApplyResources(mainTableLayoutPanel, "mainTableLayoutPanel");
			mainTableLayoutPanel.Controls.Add(gainGroupBox, 0, 0);
			mainTableLayoutPanel.Controls.Add(porogGroupBox, 0, 1);
			mainTableLayoutPanel.Controls.Add(gainTableLayoutPanel, 0, 2);
			mainTableLayoutPanel.Controls.Add(bdTableLayoutPanel, 0, 3);
			mainTableLayoutPanel.Name = "mainTableLayoutPanel";
			// 
			// gainGroupBox
			// 
			resources.ApplyResources(gainGroupBox, "gainGroupBox");
			for (int i=0; i<gainTracks.Length; i++)
			{
				resources.ApplyResources(gainTracks[i], "gainTrack"+(i+1));
				gainTracks[i].Name = "gainTrack"+(i+1);
				gainTracks[i].TabIndex = i;
				gainGroupBox.Controls.Add(gainTracks[i]);
			}
			gainGroupBox.Name = "gainGroupBox";
			gainGroupBox.TabIndex = 0;
			gainGroupBox.TabStop = false;
			// 
			// porogGroupBox
			// 
			resources.ApplyResources(porogGroupBox, "porogGroupBox");
			for (int i=0; i<porogTracks.Length; i++)
			{
				resources.ApplyResources(porogTracks[i], "porogTrack"+(i+1));
				porogTracks[i].Name = "porogTrack"+(i+1);
				porogTracks[i].TabIndex = i;
				porogGroupBox.Controls.Add(porogTracks[i]);
			}
			porogGroupBox.Name = "porogGroupBox";
			porogGroupBox.TabIndex = 1;
			porogGroupBox.TabStop = false;
			// 
			// gainTableLayoutPanel
			// 
			resources.ApplyResources(gainTableLayoutPanel, "gainTableLayoutPanel");
			gainTableLayoutPanel.Controls.Add(btoTrack1, 0, 0);
			gainTableLayoutPanel.Controls.Add(btoTrack2, 1, 0);
			gainTableLayoutPanel.Controls.Add(bkfgTrack1, 0, 1);
			gainTableLayoutPanel.Controls.Add(bkfgTrack2, 1, 1);
			gainTableLayoutPanel.Controls.Add(bkTrack1, 0, 2);
			gainTableLayoutPanel.Controls.Add(bkTrack2, 1, 2);
			gainTableLayoutPanel.Name = "gainTableLayoutPanel";
			gainTableLayoutPanel.TabIndex = 2;
			// 
			// btoTrack1
			// 
			resources.ApplyResources(btoTrack1, "btoTrack1");
			btoTrack1.Name = "btoTrack1";
			btoTrack1.TabIndex = 0;
			// 
			// btoTrack2
			// 
			resources.ApplyResources(btoTrack2, "btoTrack2");
			btoTrack2.Name = "btoTrack2";
			btoTrack2.TabIndex = 1;
			// 
			// bkfgTrack1
			// 
			resources.ApplyResources(bkfgTrack1, "bkfgTrack1");
			bkfgTrack1.Name = "bkfgTrack1";
			bkfgTrack1.TabIndex = 2;
			// 
			// bkfgTrack2
			// 
			resources.ApplyResources(bkfgTrack2, "bkfgTrack2");
			bkfgTrack2.Name = "bkfgTrack2";
			bkfgTrack2.TabIndex = 3;
			// 
			// bkTrack1
			// 
			resources.ApplyResources(bkTrack1, "bkTrack1");
			bkTrack1.Name = "bkTrack1";
			bkTrack1.TabIndex = 4;
			// 
			// bkTrack2
			// 
			resources.ApplyResources(bkTrack2, "bkTrack2");
			bkTrack2.Name = "bkTrack2";
			bkTrack2.TabIndex = 5;
			// 
			// bdTableLayoutPanel
			// 
			resources.ApplyResources(bdTableLayoutPanel, "bdTableLayoutPanel");
			bdTableLayoutPanel.Controls.Add(bdTrack1, 0, 0);
			bdTableLayoutPanel.Controls.Add(bdTrack2, 1, 0);
			bdTableLayoutPanel.Controls.Add(bd2Track, 2, 0);
			bdTableLayoutPanel.Name = "bdTableLayoutPanel";
			bdTableLayoutPanel.TabIndex = 3;
			// 
			// bdTrack1
			// 
			resources.ApplyResources(bdTrack1, "bdTrack1");
			bdTrack1.Name = "bdTrack1";
			bdTrack1.TabIndex = 0;
			// 
			// bdTrack2
			// 
			resources.ApplyResources(bdTrack2, "bdTrack2");
			bdTrack2.Name = "bdTrack2";
			bdTrack2.TabIndex = 1;
			// 
			// bd2Track
			// 
			resources.ApplyResources(bd2Track, "bd2Track");
			bd2Track.Name = "bd2Track";
			bd2Track.TabIndex = 2;
			// 
			// SidePanelV3GainPorogControl
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(mainTableLayoutPanel);
			Name = "SidePanelV3GainPorogControl";
			mainTableLayoutPanel.ResumeLayout(false);
			gainGroupBox.ResumeLayout(false);
			porogGroupBox.ResumeLayout(false);
			gainTableLayoutPanel.ResumeLayout(false);
			bdTableLayoutPanel.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
