/*
 * Acts as a plugin that works on stored intervals. RedrawFromInterval loads the records for a
 * depth, unpacks each into named ushort arrays and hands them to ProcessIntervalRecord. That
 * method builds a temperature caption for the session, splits the Data18 entries into Ed5 to Ed8
 * and scales values over the ElectricalValue range. During registration it clears the work folders
 * at start, sums input 11 per raw sample, and at stop asks satForm to run its field calculation.
 */
using Brideno;
using Brideno.Calculations;
using Brideno.Core;
using Brideno.Document;
using Brideno.Forms;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Brideno.Plugins
{
	public class SAT : BasePlugin
	{
		/// <summary>
		/// StopRegistring calls into this form, so it must be set before a run ends.
		/// </summary>
		private SAT_Form satForm;

		private int cycleNumber;

		/// <summary>
		/// An empty or null load returns before a progress bar is created, so each Create is paired
		/// with a Finish.
		/// </summary>
		public override void RedrawFromInterval(RecSession s, long depth)
		{
			List<LineRegData> lineRegDatas = s.OneStepData.LoadInterval(depth);
			if (lineRegDatas == null || lineRegDatas.Count == 0)
			{
				return;
			}
			Progressor.Create("Loading", lineRegDatas.Count);
			foreach (LineRegData lineRegDatum in lineRegDatas)
			{
				Dictionary<string, ushort[]> strs = lineRegDatum.Unpack();
				this.ProcessIntervalRecord(strs);
				Progressor.Step();
			}
			Progressor.Finish();
		}

		private void ProcessIntervalRecord(Dictionary<string, ushort[]> a)
		{
			RegData regDatum = new RegData()
			{
				Time = a["Time"]
			};
			string newValue = "";
			string[] fileNames = Directory.GetFiles(this.recSession.Plt.ToString(), "MT_SAT*");
			for (int i = 0; i < (int)fileNames.Length; i++)
			{
				string pClass = fileNames[i];
				if (pClass.Length > 0)
				{
					newValue = newValue.Replace(pClass, "MT SAT");
				}
			}
			string key = "Data11";
			ushort[] item = a[key];
			// The Data11 words are read as signed 16-bit values, so 65535 counts as -1. A missing
			// key throws, and an empty array makes Min and Max throw.
			short minTemperature = (
				from u in (IEnumerable<ushort>)item
				select (short)u).Min();
			key = "Data11";
			ushort[] uArray = a[key];
			short maxTemperature = (
				from u in (IEnumerable<ushort>)uArray
				select (short)u).Max();
			// The temperature part reads "min/max°C", for example "-1/23°C".
			object[] objArray = new object[] { newValue.Replace("PC", "MT SAT"), "время: ", this.recSession.OneStepData.SessionDate, " ч.Температура: ", minTemperature + "/" + maxTemperature + "°C" };
			this.recSession.SAT_Point = string.Concat(objArray);
			// Elements 1 to 4 of Data18 become the single-element entries Ed5 to Ed8, each only if
			// the array is long enough; element 0 is not copied, and Data18 is removed afterwards.
			// Add throws if an Ed key already exists.
			key = "Data18";
			if (a.ContainsKey(key) && a[key].Length >= 2)
			{
				a.Add("Ed5", new ushort[] { a[key][1] });
			}
			key = "Data18";
			if (a.ContainsKey(key) && a[key].Length >= 3)
			{
				a.Add("Ed6", new ushort[] { a[key][2] });
			}
			key = "Data18";
			if (a.ContainsKey(key) && a[key].Length >= 4)
			{
				a.Add("Ed7", new ushort[] { a[key][3] });
			}
			key = "Data18";
			if (a.ContainsKey(key) && a[key].Length >= 5)
			{
				a.Add("Ed8", new ushort[] { a[key][4] });
			}
			a.Remove("Data18");
			// ElectricalValue is read as "low-high"; when the string is 3 characters or fewer the
			// low bound is 0, but high is still parsed. The array starts as zeros, so each entry
			// becomes low + 0 * (high - low) / 16777215, which is low.
			int[] numArray = new int[this.recSession.Plt.CompiledVector.Count];
			for (int j = 0; j < this.recSession.Plt.CompiledVector.Count; j++)
			{
				int[] numArray1 = numArray;
				int num4 = j;
				int rawValue = numArray1[num4];
				int[] numArray2 = numArray;
				int num6 = j;
				string electricalValue = this.recSession.Plt.Electrical.MeasuredValue.ElectricalValue;
				int lowBound = (electricalValue.Length > 3 ? Convert.ToInt32(electricalValue.Split(new char[] { '-' })[0]) : 0);
				numArray2[num6] = (int)((float)lowBound + (float)rawValue * ((float)(Convert.ToInt32(this.recSession.Plt.Electrical.MeasuredValue.ElectricalValue.Split(new char[] { '-' })[1]) - Convert.ToInt32(this.recSession.Plt.Electrical.MeasuredValue.ElectricalValue.Split(new char[] { '-' })[0]))) / 16777215f);
				OneStepTime oneStepTime = this.recSession.OneStepTime;
				oneStepTime.ControlSummPPG11Value = oneStepTime.ControlSummPPG11Value + (float)Convert.ToInt32(numArray[j]);
				// An entry equal to the record's offset value is run through the same scaling a
				// second time.
				if (new MeasuredData().GetDom(regDatum).OffsetValue == numArray[j])
				{
					int[] numArray3 = numArray;
					int num8 = j;
					int matchedValue = numArray3[num8];
					int[] numArray4 = numArray;
					int num10 = j;
					string item1 = this.recSession.Plt.Electrical.MeasuredValue.ElectricalValue;
					int matchedLowBound = (item1.Length > 3 ? Convert.ToInt32(item1.Split(new char[] { '-' })[0]) : 0);
					numArray4[num10] = (int)((float)matchedLowBound + (float)matchedValue * ((float)(Convert.ToInt32(this.recSession.Plt.Electrical.MeasuredValue.ElectricalValue.Split(new char[] { '-' })[1]) - Convert.ToInt32(this.recSession.Plt.Electrical.MeasuredValue.ElectricalValue.Split(new char[] { '-' })[0]))) / 16777215f);
				}
			}
		}

		public override bool WorkInInterval
		{
			get
			{
				return true;
			}
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
		}

		/// <summary>
		/// ResetAlarms is a private static method found by reflection, so renaming it makes
		/// GetMethod return null and Invoke throw. Both work folders are then deleted recursively.
		/// </summary>
		public override void StartRegistring()
		{
			typeof(SAT_Form).GetMethod("ResetAlarms", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
			if (Directory.Exists(BridenoProcesses.WorkDir + Const.FS + "Seconds"))
			{
				Directory.Delete(BridenoProcesses.WorkDir + Const.FS + "Seconds", true);
			}
			if (Directory.Exists(BridenoProcesses.WorkDir + Const.FS + "Seconds2"))
			{
				Directory.Delete(BridenoProcesses.WorkDir + Const.FS + "Seconds2", true);
			}
			this.cycleNumber = 0;
		}

		/// <summary>
		/// Adds input 11 of every raw sample to the running count.
		/// </summary>
		public override void RegDataReceived(RegData raw)
		{
			OneStepTime oneStepTime = this.recSession.OneStepTime;
			oneStepTime.ControlSummPPG11Count = oneStepTime.ControlSummPPG11Count + (int)raw.Values[11];
		}

		public override void StopRegistring()
		{
			this.satForm.DoField_Calc();
		}

		public SAT()
		{
		}
	}
}
