/*
 * Builds and applies a multi-channel calibration table keyed by reference temperature and
 * reference level. Raw frames are collected with AddFrame, and SaveAvgFrame averages them into
 * ResTemp and ResRads for the current temperature and level. Reset must run before SaveAvgFrame
 * because it creates the per-temperature dictionaries that the averages are written into;
 * ReadFromFile calls Reset itself. SaveToFile and ReadFromFile store the table as text. Once
 * Complited is true, Calc interpolates each channel across temperature and then across reference
 * levels, giving one value per channel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

using Brideno;

namespace Brideno.Plugins
{
  public partial class PFT_90_CLB
	{
		/// <summary>
		/// Frames gathered since the last SaveAvgFrame, which averages and then clears them.
		/// </summary>
		private List<PFT_CLB_Frame> _Frames;
		public static string Ext => ".PFT_90_CLB";

		/// <summary>
		/// The RadCount reading channels are named ChPref followed by a 1-based index, so prefix P
		/// gives P1 to P{RadCount}.
		/// </summary>
		public string ChPref { get; set; }

		/// <summary>
		/// Key of the temperature channel in each registered frame; if the channel is absent the
		/// frame's temperature is 0.
		/// </summary>
		public string TempCh { get; set; }

		public List<PFT_CLB_Frame> Frames
		{
			get
			{
				return _Frames;
			}
			set
			{
				_Frames = value;
			}
		}

		public decimal[] Temps
		{
			get
			{
				return _Temps;
			}
			set
			{
				_Temps = value;
			}
		}

		public decimal[] Rads
		{
			get
			{
				return _Rads;
			}
			set
			{
				_Rads = value;
			}
		}

		public int RadCount
		{
			get
			{
				return _RadCount;
			}
			set
			{
				_RadCount = value;
			}
		}

		/// <summary>
		/// Maps each reference temperature key to the average temperature actually measured while
		/// that point was recorded.
		/// </summary>
		public Dictionary<decimal, double> ResTemp
		{
			get
			{
				return _ResTemp;
			}
			set
			{
				_ResTemp = value;
			}
		}

		/// <summary>
		/// Temperature key, then reference level, then the averaged readings, RadCount values long.
		/// </summary>
		public Dictionary<decimal, Dictionary<decimal, double[]>> ResRads
		{
			get
			{
				return _ResRads;
			}
			set
			{
				_ResRads = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public static PFT_90_CLB GetDefaultCLB()
		{
			// Five reference temperatures and ten evenly spaced reference levels, 10 apart.
			return new PFT_90_CLB(new decimal[5]
			{
				20m,
				40m,
				60m,
				80m,
				100m
			}, new decimal[10]
			{
				50m,
				60m,
				70m,
				80m,
				90m,
				100m,
				110m,
				120m,
				130m,
				140m
			}, 60);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public void AddFrame(RegistredData data)
		{
			// Channels missing from the data leave their slot at 0, so every frame has exactly
			// RadCount readings.
			double[] array = new double[RadCount];
			double temperature = 0.0;
			if (data.Chanels.ContainsKey(TempCh))
			{
				temperature = data.Chanels[TempCh];
			}
			for (int i = 0; i < RadCount; i++)
			{
				string text = ChPref + (i + 1);
				if (data.Chanels.ContainsKey(text))
				{
					array[i] = data.Chanels[text];
				}
			}
			_Frames.Add(new PFT_CLB_Frame(array, temperature));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public void SaveAvgFrame(decimal CurT, decimal CurR)
		{
			// With no frames the divisions below are 0.0 / 0, and every stored value becomes NaN.
			double[] array = new double[RadCount];
			double temperature = 0.0;
			int index = default;
			for (index = 0; index < Frames.Count; index++)
			{
				for (int i = 0; i < RadCount; i++)
				{
					array[i] += Frames[index].R[i];
				}
				temperature += Frames[index].T;
			}
			for (index = 0; index < RadCount; index++)
			{
				array[index] /= Frames.Count;
			}
			temperature /= Frames.Count;
			if (!ResTemp.ContainsKey(CurT))
			{
				ResTemp.Add(CurT, temperature);
			}
			else
			{
				ResTemp[CurT] = temperature;
			}
			// ResRads[CurT] exists only for temperatures that Reset created, so any other CurT
			// throws KeyNotFoundException.
			if (!ResRads[CurT].ContainsKey(CurR))
			{
				ResRads[CurT].Add(CurR, array);
			}
			else
			{
				ResRads[CurT][CurR] = array;
			}
			// Clearing starts the next point with an empty frame list.
			_Frames.Clear();
		}

		public bool Complited
		{
			[MethodImpl(MethodImplOptions.NoInlining)]

			get
			{
				// True only if every Temps × Rads pair has a stored result; with empty Temps or
				// Rads it is true.
				decimal[] temps = Temps;
				foreach (decimal t in temps)
				{
					decimal[] rads = Rads;
					foreach (decimal r in rads)
					{
						if (!IsComplited(t, r))
						{
							return false;
						}
					}
				}
				return true;
			}
		}

		private decimal[] _Temps;

		private int _RadCount;

		private decimal[] _Rads;

		private Dictionary<decimal, double> _ResTemp;

		private Dictionary<decimal, Dictionary<decimal, double[]>> _ResRads;

		[MethodImpl(MethodImplOptions.NoInlining)]

		public bool IsComplited(decimal t, decimal r)
		{
				// A point counts only if both its measured temperature and its readings for r are
				// present.
				if (ResRads.ContainsKey(t) && ResTemp.ContainsKey(t))
				{
					return ResRads[t].ContainsKey(r);
				}
				return false;
			}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public void Reset()
		{
			// ResTemp is left empty; only the per-temperature reading dictionaries are created.
			ResRads.Clear();
			ResTemp.Clear();
			decimal[] rads = Temps;
			foreach (decimal t in rads)
			{
				ResRads.Add(t, new Dictionary<decimal, double[]>());
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public void SaveToFile(string fileName)
		{
			StringBuilder stringBuilder = new StringBuilder();
			decimal[] temps = Temps;
			foreach (decimal t in temps)
			{
				// Each temperature block is written as a T= and a TE= header line, then a line per reference
				// level followed by a line of RadCount "$nC=*value*;" entries. ResTemp must hold
				// every temperature, or a KeyNotFoundException is thrown.
				stringBuilder.AppendLine("T=*" + t);
				stringBuilder.AppendLine("TE=*" + ResTemp[t]);
				decimal[] rads = Rads;
				foreach (decimal r in rads)
				{
						stringBuilder.AppendLine("R=*" + r);
						for (int k = 0; k < RadCount; k++)
						{
							// Readings are rounded to 8 decimal places, so a reload can differ
							// slightly from the values in memory.
							stringBuilder.Append("$" + (k + 1) + "C=*" + Math.Round(ResRads[t][r][k], 8) + "*;");
						}
						stringBuilder.AppendLine();
					}
				}
			System.IO.File.WriteAllText(fileName, stringBuilder.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public void ReadFromFile(string fileName)
		{
			// tempKey and radKey persist across lines, so each TE and $ line applies to the most
			// recent T and R lines before it.
			Reset();
			decimal tempKey = default;
			decimal radKey = default;
			string[] array = System.IO.File.ReadAllLines(fileName);
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				decimal decimalValue = default;
				double doubleValue = 0.0;
				if (text.StartsWith("T=*"))
				{
					string[] parts = text.Split('=');
					if (parts.Length == 2 && decimal.TryParse(StringExtentions.NormDecimal(parts[1].Trim('*')), out decimalValue))
					{
						tempKey = decimalValue;
					}
				}
				if (text.StartsWith("TE=*"))
				{
					string[] parts = text.Split('=');
					// Measured temperatures are kept only for temperatures listed in Temps.
					if (parts.Length == 2 && double.TryParse(StringExtentions.NormDecimal(parts[1].Trim('*')), out doubleValue) && Temps.ToList().Contains(tempKey))
					{
						if (!ResTemp.ContainsKey(tempKey))
						{
							ResTemp.Add(tempKey, doubleValue);
						}
						else
						{
							ResTemp[tempKey] = doubleValue;
						}
					}
				}
				if (text.StartsWith("R=*"))
				{
					string[] parts = text.Split('=');
					if (parts.Length == 2 && decimal.TryParse(StringExtentions.NormDecimal(parts[1].Trim('*')), out decimalValue))
					{
						radKey = decimalValue;
					}
				}
				// After Reset, ResRads holds only the Temps keys, so readings under other
				// temperatures are skipped.
				if (text.StartsWith("$") && ResRads.ContainsKey(tempKey))
				{
					string[] entries = text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
					List<double> list = new List<double>();
					for (int j = 0; j < entries.Length; j++)
					{
						string[] parts = entries[j].Split('=');
						if (parts.Length == 2 && double.TryParse(StringExtentions.NormDecimal(parts[1].Trim('*')), out doubleValue))
						{
							list.Add(doubleValue);
						}
					}
					// A readings line with fewer or more than RadCount parsed values is dropped.
					if (list.Count == RadCount)
					{
						if (!ResRads[tempKey].ContainsKey(radKey))
						{
							ResRads[tempKey].Add(radKey, list.ToArray());
						}
						else
						{
							ResRads[tempKey][radKey] = list.ToArray();
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		private TempInterval GetTempInterval(double t)
		{
			double k = double.NaN;
			decimal t1 = default(decimal);
			decimal t2 = default(decimal);
			decimal tRef = default(decimal);
			// ResTemp must be ascending across Temps, and Temps must hold at least two entries.
			double firstMeasured = ResTemp[Temps[0]];
			double lastMeasured = ResTemp[Temps[Temps.Length - 1]];
			if (!(t > firstMeasured))
			{
				// At or below the first point, K ≥ 0 extrapolates downward. For measured values of
				// 20 and 40 and t = 10, K = (20-10)/(40-20) = 0.5, so CalcRad uses R20 -
				// 0.5*(R40-R20).
				k = (firstMeasured - t) / (ResTemp[Temps[1]] - firstMeasured);
				t1 = Temps[0];
				t2 = Temps[1];
				tRef = Temps[0];
			}
			else if (t < lastMeasured)
			{
				for (int i = 0; i < Temps.Length - 1; i++)
				{
					if (t >= ResTemp[Temps[i]] && t < ResTemp[Temps[i + 1]])
					{
						// K runs from 1 at the lower point to 0 at the upper point. For measured
						// values of 40 and 60 and t = 45, K = 0.75, giving R60 - 0.75*(R60-R40).
						k = (ResTemp[Temps[i + 1]] - t) / (ResTemp[Temps[i + 1]] - ResTemp[Temps[i]]);
						t1 = Temps[i + 1];
						t2 = Temps[i + 1];
						tRef = Temps[i];
						break;
					}
				}
			}
			else
			{
				// Negating K makes CalcRad add the last slope, R_last + |K|*(R_last - R_prev),
				// which extrapolates above the top point.
				k = (t - lastMeasured) / (lastMeasured - ResTemp[Temps[Temps.Length - 2]]);
				k = -k;
				t1 = Temps[Temps.Length - 1];
				t2 = Temps[Temps.Length - 1];
				tRef = Temps[Temps.Length - 2];
			}
			return new TempInterval
			{
				K = k,
				T1 = t1,
				T2 = t2,
				TRef = tRef
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public double[] Calc(double[] r, double t)
		{
				// Returns null if the table is incomplete or no temperature interval matched; r
				// must hold at least RadCount values.
				if (Complited)
				{
					double[] array = new double[RadCount];
					TempInterval interval = GetTempInterval(t);
					if (interval.OK)
					{
						for (int i = 0; i < RadCount; i++)
						{
							array[i] = CalcRad(r[i], i, interval);
						}
						return array;
					}
				}
				return null;
			}

		[MethodImpl(MethodImplOptions.NoInlining)]

		private double CalcRad(double value, int CurR, TempInterval data)
		{
				double rad = double.NaN;
				if (Complited)
				{
					double[] array = new double[Rads.Length];
					for (int i = 0; i < array.Length; i++)
					{
						decimal key = Rads[i];
						// Expected reading of channel CurR at each reference level, at the
						// measured temperature, using the formula chosen by GetTempInterval.
						array[i] = ResRads[data.T1][key][CurR] - data.K * (ResRads[data.T2][key][CurR] - ResRads[data.TRef][key][CurR]);
					}
					// The mean level spacing is used for every interval; the default levels give
					// (140-50)/9 = 10.
					double radStep = (double)(Rads[Rads.Length - 1] - Rads[0]) / (Rads.Length - 1);
					if (!(value < array[0]))
					{
						// Readings are taken to fall as the level rises, so a value at or above
						// the first reading extrapolates below Rads[0].
						rad = (double)Rads[0] - radStep * (value - array[0]) / (array[0] - array[1]);
					}
					else if (!(value > array[array.Length - 1]))
					{
						// A value at or below the last reading extrapolates beyond the highest
						// level.
						rad = (double)Rads[Rads.Length - 1] + radStep * ((array[array.Length - 1] - value) / (array[array.Length - 2] - array[array.Length - 1]));
					}
					else
					{
						for (int k = 0; k < array.Length; k++)
						{
							if (value < array[k] && value >= array[k + 1])
							{
								// Linear interpolation between neighbouring levels: with readings
								// of 2.0 at 50 and 1.0 at 60, a value of 1.5 gives 60 - 10*0.5/1.0
								// = 55.
								rad = (double)Rads[k + 1] - radStep * (value - array[k + 1]) / (array[k] - array[k + 1]);
							}
						}
					}
				}
				return rad;
			}

		private class TempInterval
		{
			public double K { get; set; }

			public decimal T1 { get; set; }

			public decimal T2 { get; set; }

			public decimal TRef { get; set; }

			/// <summary>
			/// OK is false when K stayed NaN or when any chosen temperature key equals zero.
			/// </summary>
			public bool OK => !double.IsNaN(K) && T1 != decimal.Zero && T2 != decimal.Zero && TRef != decimal.Zero;
		}
	}
}
