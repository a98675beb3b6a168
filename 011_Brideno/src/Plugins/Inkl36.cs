/*
 * Runs registration for the "inkl36" product. On start it loads that product's calibration table
 * and three coefficients. For each received frame it reinterprets the raw words as signed, zeroes
 * them against the calibration table, and stores absolute values rounded to two decimals. An
 * echoed query command of 300 or 301 puts the coefficients back to their defaults.
 */
using Brideno.DataLoad;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using GarteDex;
using ecCmdIds = GarteDex.CmdIds;

namespace Brideno.Plugins
{
	public class Inkl36 : BasePlugin
	{
		private string productInfo;

		private Dictionary<string, double> calibs;

		private double koef1;

		private double koef2;

		private double deviation;

		/// <summary>
		/// Any exception is swallowed, so productInfo and calibs keep their previous values if
		/// loading fails.
		/// </summary>
		private void LoadCalibration()
		{
			try
			{
				string str = "inkl36";
				this.productInfo = MachDB.GetProductInfo(str);
				PrmReader prmReader = new PrmReader(str);
				prmReader.ReadParams();
				this.calibs = prmReader.GetCalibs();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// A stored value is used only if it is greater than zero, and it is then also written into
		/// calibs under the same name. Zero or a negative value gives defaultValue, so a negative
		/// deviation cannot be loaded.
		/// </summary>
		private double ReadProperty(string name, double defaultValue)
		{
			double propertyValue;
			if (!(MachDB.Singelton.GetPropertyFloat(name) > 0))
			{
				propertyValue = defaultValue;
			}
			else
			{
				double value = MachDB.Singelton.GetPropertyFloat(name);
				this.calibs[name] = value;
				propertyValue = value;
			}
			return propertyValue;
		}

		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			OnlineControl curve = new OnlineControl(plt, cfg)
			{
				AllowCorrection = false
			};
			base.AttachControl(curve);
		}

		public override void StartRegistring()
		{
			base.StartRegistring();
			// Runs before the ReadProperty calls because they write into calibs.
			this.LoadCalibration();
			this.koef1 = this.ReadProperty("Inkl_Koef_1", 1.001);
			this.koef2 = this.ReadProperty("Inkl_Koef_2", 20);
			this.deviation = this.ReadProperty("Inkl_Deviation", 0);
			base.OnlinePriborConfig.GasName = "СН4";
		}

		public override void RegDataReceived(RegData raw)
		{
			// The raw words are reinterpreted, not converted, so 65535 becomes -1. Only the first
			// eight results are made absolute and rounded, for example -3.456 to 3.46.
			List<short> values = raw.OriginalData.Select((ushort v) => (short)v).ToList();
			IList<double> nums = this.calibs.ZeroChannels(values);
			raw.Temp1 = 0;
			raw.Temp2 = 0;
			for (int j = 0; j < 8; j++)
			{
				nums[j] = Math.Round(Math.Abs(nums[j]), 2);
			}
			raw.SetYparam(nums);
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			AdditionalQueryResultParser additionalQueryResultParser = new AdditionalQueryResultParser(base.OnlinePriborConfig);
			if (additionalQueryResultParser.Parse())
			{
				base.SetStatus(PriborStatus.Registring, "Ок");
				if (additionalQueryResultParser.Reg[0].QueryEchoCommand == 300)
				{
					this.koef1 = 1.001;
					this.koef2 = 20;
					this.deviation = 0;
					return;
				}
				if (additionalQueryResultParser.Reg[0].QueryEchoCommand == 301)
				{
					this.koef1 = 1.001;
					this.koef2 = 20;
					this.deviation = 0;
				}
			}
		}

		private double CalcConcentration(double value, double pressure)
		{
			// For value 250 and koef1 1.001 this gives 2.5025, before the deviation and pressure
			// terms are added and the sum is rounded to three decimals.
			value = value / 100 * this.koef1;
			pressure = RegHelper.GetHydrocarbonCorrection(value, "propane", "IntInter", "Metan") * (pressure * 0.1 + 9.8) / base.OnlinePriborConfig.Params.Pressure;
			return RegHelper.StripZero(RegHelper.RoundNumToString(value + this.deviation + pressure, "0.000"), "0.000");
		}
	}
}
