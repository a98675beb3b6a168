/*
 * A drop-down of one command's named values with a send button, which passes the chosen name to
 * the command. The command constructor fills the list from the keys of the Values map and
 * preselects the key mapped to DefaultValue. SetValue later reselects a key by its mapped value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Brideno.Plugins.Drameno76;

namespace Brideno.Plugins
{
	public class DramenoM76ValuesCmd_Controlcs: UserControl
	{
		private Brideno.Plugins.Drameno76.Drameno76Command cmdRef;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox valCombo;
		private System.Windows.Forms.Button sendBt;
		private System.Windows.Forms.GroupBox grp;

		public DramenoM76ValuesCmd_Controlcs()
		{
			this.InitializeComponent();
		}
		
		public DramenoM76ValuesCmd_Controlcs(Drameno76Command cmd) {
			this.InitializeComponent();
			this.cmdRef = cmd;
			this.grp.Text = cmd.Name;
			
			if (cmd.Values != null && cmd.Values.Count > 0)
			{
				foreach (var str in cmd.Values.Keys)
				{
					this.valCombo.Items.Add(str);
				}
				// Selects the first key so that something stays selected when no value equals the
				// default. If several keys match, the last one wins.
				this.valCombo.SelectedIndex = 0;
				foreach (var str in cmd.Values.Keys)
				{
					if (cmd.Values[str] == this.cmdRef.DefaultValue)
					{
						this.valCombo.SelectedItem = str;
					}
				}
			}
		}
		
		public void SetValue(int val)
		{
			// Stops at the first key mapped to val. If no key matches, the current selection is
			// kept.
			foreach (String str in valCombo.Items)
			{
				if (this.cmdRef.Values.ContainsKey(str) && this.cmdRef.Values[str] == val)
				{
					this.valCombo.SelectedItem = str;
					return ;
				}
			}
		}
		
		private void sendClick(object sender, EventArgs e)
		{
			// Sends the key text, not its mapped number. The DropDownList style limits the text to
			// the listed keys.
			this.cmdRef.Send(this.valCombo.Text);
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Windows Control Designer generated code
		//Required method for Designer support
		private void InitializeComponent()
		{
			valCombo = new System.Windows.Forms.ComboBox();
			sendBt = new System.Windows.Forms.Button();
			grp = new System.Windows.Forms.GroupBox();
			grp.SuspendLayout();
			SuspendLayout();
			//
			// valCombo
			//
			valCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			valCombo.FormattingEnabled = true;
			valCombo.Location = new Point(6, 22);
			valCombo.Name = "valCombo";
			valCombo.Size = new System.Drawing.Size(75, 21);
			valCombo.TabIndex = 1;
			//
			// sendBt
			//
			sendBt.Location = new Point(6, 49);
			sendBt.Name = "sendBt";
			sendBt.Size = new System.Drawing.Size(75, 23);
			sendBt.TabIndex = 2;
			sendBt.Text = "Отправить";
			sendBt.UseVisualStyleBackColor = true;
			sendBt.Click += sendClick;
			//
			// grp
			//
			grp.Controls.Add(sendBt);
			grp.Controls.Add(valCombo);
			grp.Location = new Point(3, 3);
			grp.Name = "grp";
			grp.Size = new System.Drawing.Size(120, 76);
			grp.TabIndex = 3;
			grp.TabStop = false;
			grp.Text = "";
			//
			// DramenoM76ValuesCmd_Control
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(grp);
			this.Name = "DramenoM76ValuesCmd_Control";
			this.Size = new System.Drawing.Size(126, 83);
			grp.ResumeLayout(false);
			ResumeLayout(false);
		}
		#endregion
	}
}
