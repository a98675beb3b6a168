/*
 * Test actions that read recorded or calibration files chosen through open-file dialogs, or
 * settings held in memory, and turn them into text reports or loaded objects. The backup import
 * deserializes records one after another and passes each record's frame words to the checksum
 * report builder. That builder keeps the last time mark in the shared static BaselineValue, so
 * entries are compared with the previous call's value. Other actions load driver and calibration
 * files, rename the current planshet's curves, and dump every registrator setting to a text file.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Brideno;
using Brideno.Plugins;
using Brideno.Registrators.Horiz;
using Brideno.Registration;
using Keys = System.Windows.Forms.Keys;
using KeyEventArgs = System.Windows.Forms.KeyEventArgs;
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;
using MdiLayout = System.Windows.Forms.MdiLayout;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using DialogResult = System.Windows.Forms.DialogResult;


namespace Registration3 {
	public abstract partial class TestActions {
		/// <summary>
		/// Formats one 80-word frame starting at offset as one report line. Words 1 and 2 form the
		/// time mark as its low and high 16 bits. Words 0–77 are summed and the sum is truncated to
		/// 16 bits, then compared with word 78; for example, a sum of 70000 becomes 4464.
		/// </summary>
		static void BuildChecksumReport(object data, int offset, object report, int index) {
			int tmark;
			int checksum;
			string checksumState;
			string values;
			tmark = ((int)((char[])data)[1 + offset]);
			tmark |= ((int)((char[])data)[2 + offset]) << 16;
			values = " : ";
			for (int j = 0; j < 80; j++) {
				values = string.Concat(values, " ", ((ushort)((char[])data)[j + offset]).ToString());
			}
			checksum = 0;
			for (int i = 0; i < 78; i++) {
				checksum = checksum + ((char[])data)[i + offset];
			}
			checksum = (ushort)checksum;
			if (checksum != ((char[])data)[78 + offset]) {
				checksumState = "Checksum error";
			} else {
				checksumState = "Checksum OK";
			}
			// A jump of more than one from the previous time mark inserts a blank line, so gaps
			// between marks stand out in the report.
			if (tmark - BaselineValue > 1) {
				((StringBuilder)report).AppendLine();
			}
			if (tmark == BaselineValue) {
				((StringBuilder)report).AppendLine("No variations detected within a frame session!!!");
			}
			((StringBuilder)report).AppendLine(("Change at i " + index.ToString() + " Frame " + (offset / 128).ToString() + " : " + checksumState + " : " + tmark.ToString() + " : " + values));
			// Saving the mark makes the next call compare against this frame.
			BaselineValue = tmark;
		}

		static void ImportRegistrationBackup() {
			FileStream stream = null;
			RegData regData;
			try {
				var dialog = new System.Windows.Forms.OpenFileDialog();
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					stream = File.OpenRead(dialog.FileName);
					StringBuilder report = new StringBuilder();
					// Records are read until the end of the stream; a partial trailing record is
					// left to Deserialize to handle.
					while (stream.Position < stream.Length) {
						regData = RegData.Deserialize(stream);
						ushort[] frames = (ushort[])GetRegDataB(regData);
						// The loop runs once, so only the frame at offset 0 of each record is
						// reported.
						for (int i = 0; i < 1; i++) {
							BuildChecksumReport(frames, i * 80, report, GetRegDataCounter(regData));
						}
					}
					// The report is written only once, after all records have been read.
					File.WriteAllText((RegPaths.BackUpPath + @"\ChangesAnalysis.txt"), report.ToString());
				}
			}
			finally {
				if (stream != null)
					stream.Close();
			}
		}

		static void LoadCalibrationFile() {
			using (var dialog = new System.Windows.Forms.OpenFileDialog()) {
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
					var calibrationData = new MemoryStream();
					BinaryWriter writer = new BinaryWriter(calibrationData);
					using (FileStream input = (FileStream)File.OpenRead(dialog.FileName))
					using (BinaryReader reader = new BinaryReader(input)) {
						// The first 4 bytes are skipped, and each following 16-bit word is passed
						// through SwapBytes before being written to the memory stream.
						input.Position = 4;
						while (input.Position < input.Length) {
							writer.Write(SwapBytes(reader.ReadUInt16()));
						}
						// The stream is rewound so that AKSCalibration reads it from the
						// beginning.
						calibrationData.Position = 0;
					}
					new AKSCalibration(calibrationData);
				}
			}
		}

		static void LoadDriverConfigs(
			object driverName) {
			string[] driverFiles;
			// Every *.V3 file in the drivers folder is loaded, in the order GetFiles returns them;
			// the driverName argument is not read.
			driverFiles = (string[])GetFiles(RegPaths.DriversPath, "*.V3");
			for (int i = 0; i < driverFiles.Length; i++) {
				LoadPriborConfig(driverFiles[i]);
			}
		}

		static void ApplyCurveSettings() {
			var curves = Planshet.CurrentPlanshet.Curves;
			string prefix;
			using (GetStringDlg stringDialog = new GetStringDlg()) {
				if (stringDialog.ShowDialog() == DialogResult.OK) {
					foreach (Curve curve in curves) {
						// The prefix comes from the dialog text, trimmed and then normalized.
						prefix = (string)NormalizeName(((string)GetSelectedString(stringDialog)).Trim());
						// With prefix "A" and the name "GR", the new name is "A_CurveHGR".
						SetCurveName(curve, string.Concat(prefix, "_CurveH", GetCurveName(curve)));
						SetCurveMnemonic(curve, string.Concat(prefix, "_CurveL", GetCurveMnemonic(curve)));
					}
				}
			}
		}

		static double ConvertDoubleViaStream(double value) {
			if (double.IsNaN(value))
				return double.NaN;
			// The cast truncates toward zero. The int's four bytes are then read back as a float,
			// which reinterprets the bits instead of converting the number: 1065353216
			// (0x3F800000) gives 1.0.
			int intValue = (int)value;

			MemoryStream buffer = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(buffer);
			BinaryReader reader = new BinaryReader(buffer);
			writer.Write(intValue);
			buffer.Seek(0, SeekOrigin.Begin);
			return reader.ReadSingle();
		}

		static void ExportDeviceSettings() {
			StringBuilder report;
			report = new StringBuilder();
			foreach (var settings in HorizRegistrator.GetAllSettings()) {
				report.AppendLine((string)GetDeviceHeader(settings));
				report.AppendLine(string.Format("DeviceType->Name:{0}", settings.DeviceTypeName));
				report.AppendLine("DeviceType->Serial_Num:" + settings.DeviceTypeSerialNum);
				report.AppendLine(string.Format("FrameSize-> {0}", settings.FrameSize));
				report.AppendLine("Receive Info->");
				foreach (ReceiveInfo info in (List<ReceiveInfo>)GetReceiveInfoCollection(settings)) {
					// The length is printed as four hex digits after the "0x" prefix.
					report.AppendLine(string.Format("tm = {0}; len=0x{1:X}; typ={2}; seq = {3}; ADR_Sw = {4}; CRC = {5}; sq = {6}; st = {7}; SN_Swap = {8} SN_Sw = {9}", GetReceiveTime(info), ((uint)GetReceiveLength(info)).ToString("X4"), GetReceiveType(info), GetReceiveSequence(info),
						GetReceiveAddressSwap(info), GetReceiveCrc(info), GetReceiveSq(info), GetReceiveState(info), info.SN_Swap, GetReceiveSerialSwap(info)));
				}
				report.AppendLine("ID name-> " + settings.IdName);
				report.AppendLine("Device-> ID:" + settings.Adress);
				report.AppendLine("ID frames->" + settings.ID);
				report.AppendLine("DeviceType->Code:" + settings.DeviceTypeCode);
				report.AppendLine();
			}
			// The file is written in code page 1251 and replaces any earlier AllDevices.txt.
			File.WriteAllText(RegPaths.RecordedDataPath + @"\AllDevices.txt", report.ToString(), Encoding.GetEncoding(1251));
		}
	}
}
