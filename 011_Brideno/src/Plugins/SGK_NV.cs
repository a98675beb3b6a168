/*
 * Records raw registration data to a file. StartRecord creates a .sds file chosen in a save
 * dialog, or clears PluginManager.SNo4 on cancel. RegDataReceived serializes each record into
 * Write, and StopRecord closes the file.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Brideno.Plugins {
	public class SGK_NV : BasePlugin {
		private int frameCount;
		protected MGK_S_Format format = new MGK_S_Format();
		protected FileStream Stream;
		protected bool Recording;
		
		public override void RegDataReceived(RegData raw) {
			Write(Serializable.Serialize(raw));
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw) {
		}
		
		public override void StartRecord() {
			Recording = true;
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.InitialDirectory = PluginManager.ResultDirectory;
			sfd.Filter = "Файл*.sds | *.sds";
			if (sfd.ShowDialog() == DialogResult.OK) 
				Stream = File.Open(sfd.FileName, FileMode.Create);
			else
				PluginManager.SNo4 = false;
		}
		
		public override void StopRecord() {
			Recording = false;

			// Stream stays null after a cancelled dialog, so this check covers that case.
			if (Stream != null) {
				Stream.Close();
				Stream = null;
			}
		}
	}
}
