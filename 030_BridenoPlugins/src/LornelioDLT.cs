/*
 * Converts raw probe channels into density results during registration. Activate loads the saved
 * parameters and reads the channel prefix and tool number from the plugin arguments.
 * StartRegistring uses the tool number to load a calibration file. ChannelsCalculated then runs
 * the calculation on each new batch of data and writes the results back into the same channel
 * dictionary. The side panel edits the shared parameter object and saves it after every change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LorneLioDlt;
using System.IO;

namespace Brideno.Plugins
{
	public class LornelioDLT : BasePlugin
	{
		private DltCalibration dltCalibration;
		private DLT_Params dltQuery = new DLT_Params();
		private string argument = "";
		private string number = "";

		private string CalibrationFile
		{
			get
			{
				return RegPaths.UserDeviceSettingsPath + Planshet.Name + "_" + "DLT.ecv";
			}
		}

		private void SaveSettings()
		{
			dltQuery.Save(CalibrationFile);
		}

		private void LoadSettings()
		{
			try
			{
				// A missing or unreadable file leaves the current parameters in place, because
				// exceptions are swallowed.
				if (File.Exists(CalibrationFile))
					dltQuery = XmlSerrializedObject.FromFile<DLT_Params>(CalibrationFile);
			}
			catch
			{

			}
		}

		public override object GetSidePanelControl()
		{
			LoadSettings();

			var res = new PropertyGrid();

			res.HelpVisible = true;
			res.ToolbarVisible = false;
			res.Tag = "DLT";
			res.PropertySort = PropertySort.NoSort;

			res.PropertyValueChanged += new PropertyValueChangedEventHandler(PropertyValueChanged);

			res.Width = res.Width * 2;

			res.SelectedObject = dltQuery;

			return res;
		}

		private void PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			SaveSettings();
		}

		public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);

			LoadSettings();

			if (base.ArgParams.ContainsKey("ФайлКалибровки"))
				this.argument = base.ArgParams["ФайлКалибровки"].Trim();

			if (base.ArgParams.ContainsKey("Номер"))
				number = base.ArgParams["Номер"].Trim();
		}

		public override void StartRegistring()
		{
			string numberText = Planshet.PriborNumber.Default;

			if (number != numberText && number.Length > 0)
			{
				numberText = Planshet.PriborNumber.GetNumber(number);
			}

			// Text that is not a number parses to 0, which skips the calibration file. For
			// example, "7" is formatted as "07" and selects "DLT07_Калибровка.ecv" in the
			// constants folder.
			int.TryParse(numberText, out int toolNumber);

			if (toolNumber == 0)
			{
				return;
			}

			numberText = toolNumber.ToString("00");

			string file = Path.Combine(RegPaths.ConstPath, "DLT" + numberText + "_Калибровка.ecv");

			if (File.Exists(file))
			{
				try
				{
					dltCalibration = new DltCalibration(file);
				}
				catch { }
			}
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			if (dltCalibration == null)
			{
				return;
			}

			if (!raw.HasNewData) return;

			var rws = data.Chanels;

			string pfx = "";

			// An argument such as " Tool_ " becomes the prefix "Tool_", which gives channel names
			// like "Tool_DLT_H" and "Tool_DLT_L1".
			if (argument.Trim().Length > 0)
				pfx = argument.Trim().Trim("_".ToCharArray()) + "_";

			string resName = pfx + "DLT_H";
			var probeNamePrefixName = pfx + "DLT_L";

			List<double> probes = new List<double>();

			// Collects up to eight long-probe channels in order and skips any that are absent. At
			// least three must be found, and the short-probe channel must exist, before the
			// calculation runs.
			for (int i = 1; i <= 8; i++)
			{
				string name = probeNamePrefixName + i.ToString();

				if (rws.ContainsKey(name))
				{
					probes.Add(rws[name]);
				}
			}

			if (probes.Count < 3)
			{
				return;
			}

			if (!rws.ContainsKey(resName))
			{
				return;
			}

			var raw_data = new DltData();
			raw_data.BigProbeValues = probes.ToArray();
			raw_data.DensityValue = dltQuery.DensityValue;
			raw_data.SmallProbeValue = rws[resName];

			var result = (DltResult)(new Dlt(dltCalibration, new DltParameters(dltQuery.Power, dltQuery.Method)).Calculate(raw_data));

			Utils.Set(rws, pfx + "DLT_RO", result.Thickness);

			// Writes one output channel per density element, numbered from 1, for example
			// DLT_RO_1.
			for (int j = 0; j < result.Density.Length; j++)
			{
				Utils.Set(rws, pfx + "DLT_RO_"+(j+1), result.Density[j]);
			}
		}
	}
}
