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
		private List<PFT_CLB_Frame> _Frames;
		public static string Ext => ".PFT_90_CLB";

		public string ChPref { get; set; }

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
			double[] array = new double[RadCount];
			double num = 0.0;
			if (data.Chanels.ContainsKey(TempCh))
			{
				num = data.Chanels[TempCh];
			}
			for (int i = 0; i < RadCount; i++)
			{
				// Channels are named with ChPref plus a 1-based index. A missing channel stays 0,
				// which lowers the average.
				string text = ChPref + (i + 1);
				if (data.Chanels.ContainsKey(text))
				{
					array[i] = data.Chanels[text];
				}
			}
			_Frames.Add(new PFT_CLB_Frame(array, num));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public void SaveAvgFrame(decimal CurT, decimal CurR)
		{
			// If Frames is empty, 0/0 leaves every average as NaN.
			double[] array = new double[RadCount];
			double num = 0.0;
			int num2 = default;
			for (num2 = 0; num2 < Frames.Count; num2++)
			{
				for (int i = 0; i < RadCount; i++)
				{
					array[i] += Frames[num2].R[i];
				}
				num += Frames[num2].T;
			}
			for (num2 = 0; num2 < RadCount; num2++)
			{
				array[num2] /= Frames.Count;
			}
			num /= Frames.Count;
			if (!ResTemp.ContainsKey(CurT))
			{
				ResTemp.Add(CurT, num);
			}
			else
			{
				ResTemp[CurT] = num;
			}
			// ResRads[CurT] exists only after Reset with CurT in Temps. Any other temperature
			// throws KeyNotFoundException.
			if (!ResRads[CurT].ContainsKey(CurR))
			{
				ResRads[CurT].Add(CurR, array);
			}
			else
			{
				ResRads[CurT][CurR] = array;
			}
			// Frames are cleared so the next point starts its own average.
			_Frames.Clear();
		}

		public bool Complited
		{
			[MethodImpl(MethodImplOptions.NoInlining)]

			get
			{
				decimal[] temps = Temps;
				foreach (decimal num in temps)
				{
					decimal[] rads = Rads;
					foreach (decimal r in rads)
					{
						if (!IsComplited(num, r))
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
				if (ResRads.ContainsKey(t) && ResTemp.ContainsKey(t))
				{
					return ResRads[t].ContainsKey(r);
				}
				return false;
			}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public void Reset()
		{
			// Reset creates an empty inner dictionary per temperature. SaveAvgFrame and
			// ReadFromFile rely on it.
			ResRads.Clear();
			ResTemp.Clear();
			decimal[] rads = Temps;
			foreach (decimal num2 in rads)
			{
				ResRads.Add(num2, new Dictionary<decimal, double[]>());
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public void SaveToFile(string fileName)
		{
			StringBuilder stringBuilder = new StringBuilder();
			decimal[] temps = Temps;
			foreach (decimal num in temps)
			{
				// Each temperature block is written as a T= and a TE= header line, then a line per reference
				// level followed by a line of RadCount "$nC=*value*;" entries. ResTemp must hold
				// every temperature, or a KeyNotFoundException is thrown.
				stringBuilder.AppendLine("T=*" + num);
				stringBuilder.AppendLine("TE=*" + ResTemp[num]);
				decimal[] rads = Rads;
				foreach (decimal num2 in rads)
				{
						stringBuilder.AppendLine("R=*" + num2);
						for (int k = 0; k < RadCount; k++)
						{
							// Values are rounded to 8 decimals and written in the current
							// culture's number format.
							stringBuilder.Append("$" + (k + 1) + "C=*" + Math.Round(ResRads[num][num2][k], 8) + "*;");
						}
						stringBuilder.AppendLine();
					}
				}
			System.IO.File.WriteAllText(fileName, stringBuilder.ToString());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public void ReadFromFile(string fileName)
		{
			// Data missing from the file stays absent after the read, so Complited stays false.
			Reset();
			decimal key = default;
			decimal key2 = default;
			string[] array = System.IO.File.ReadAllLines(fileName);
			for (int i = 0; i < array.Length; i++)
			{
				string text = array[i];
				decimal num = default;
				double num3 = 0.0;
				if (text.StartsWith("T=*"))
				{
					string[] array2 = text.Split('=');
					if (array2.Length == 2 && decimal.TryParse(StringExtentions.NormDecimal(array2[1].Trim('*')), out num))
					{
						key = num;
					}
				}
				if (text.StartsWith("TE=*"))
				{
					string[] array3 = text.Split('=');
					if (array3.Length == 2 && double.TryParse(StringExtentions.NormDecimal(array3[1].Trim('*')), out num3) && Temps.ToList().Contains(key))
					{
						if (!ResTemp.ContainsKey(key))
						{
							ResTemp.Add(key, num3);
						}
						else
						{
							ResTemp[key] = num3;
						}
					}
				}
				if (text.StartsWith("R=*"))
				{
					string[] array4 = text.Split('=');
					if (array4.Length == 2 && decimal.TryParse(StringExtentions.NormDecimal(array4[1].Trim('*')), out num))
					{
						key2 = num;
					}
				}
				// Each value line goes under the most recent T and R keys read above it. Lines
				// before any header use the default keys.
				if (text.StartsWith("$") && ResRads.ContainsKey(key))
				{
					string[] array5 = text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
					List<double> list = new List<double>();
					for (int num4 = 0; num4 < array5.Length; num4++)
					{
						string[] array6 = array5[num4].Split('=');
						if (array6.Length == 2 && double.TryParse(StringExtentions.NormDecimal(array6[1].Trim('*')), out num3))
						{
							list.Add(num3);
						}
					}
					// A line that does not hold exactly RadCount parsable values is skipped as a
					// whole.
					if (list.Count == RadCount)
					{
						if (!ResRads[key].ContainsKey(key2))
						{
							ResRads[key].Add(key2, list.ToArray());
						}
						else
						{
							ResRads[key][key2] = list.ToArray();
						}
					}
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		private TempInterval GetTempInterval(double t)
		{
			double num4 = double.NaN;
			decimal num = default(decimal);
			decimal num2 = default(decimal);
			decimal num3 = default(decimal);
			// Both ends of the calibrated temperature range must be present in ResTemp, and Temps
			// needs at least two entries, because neighbours of the ends are read.
			double num5 = ResTemp[Temps[0]];
			double num6 = ResTemp[Temps[Temps.Length - 1]];
			if (!(t > num5))
			{
				// At or below the first measured temperature, K is the distance below it as a
				// fraction of the first step. T1 = TRef = Temps[0], so the result is R(T0) -
				// K*(R(T1') - R(T0)), which extrapolates downward.
				num4 = (num5 - t) / (ResTemp[Temps[1]] - num5);
				num = Temps[0];
				num2 = Temps[1];
				num3 = Temps[0];
			}
			else if (t < num6)
			{
				for (int i = 0; i < Temps.Length - 1; i++)
				{
					if (t >= ResTemp[Temps[i]] && t < ResTemp[Temps[i + 1]])
					{
						// K is the share of the step still left before the upper point. Example:
						// measured 19.8 at 20 and 40.1 at 40, with t = 30, gives K = 10.1/20.3 ≈
						// 0.4975, and the value is R40 - K*(R40 - R20).
						num4 = (ResTemp[Temps[i + 1]] - t) / (ResTemp[Temps[i + 1]] - ResTemp[Temps[i]]);
						num = Temps[i + 1];
						num2 = Temps[i + 1];
						num3 = Temps[i];
						break;
					}
				}
			}
			else
			{
				num4 = (t - num6) / (num6 - ResTemp[Temps[Temps.Length - 2]]);
				// The sign is flipped so that the shared formula R(T1) - K*(R(T2) - R(TRef)) adds
				// the slope of the last step above the top point.
				num4 = -num4;
				num = Temps[Temps.Length - 1];
				num2 = Temps[Temps.Length - 1];
				num3 = Temps[Temps.Length - 2];
			}
			return new TempInterval
			{
				K = num4,
				T1 = num,
				T2 = num2,
				TRef = num3
			};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]

		public double[] Calc(double[] r, double t)
		{
				// This returns null until every Temps×Rads cell is filled, or when the temperature
				// interval cannot be formed.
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
				double num = double.NaN;
				if (Complited)
				{
					double[] array = new double[Rads.Length];
					for (int i = 0; i < array.Length; i++)
					{
						decimal key = Rads[i];
						// This blends the stored reading for each reference level to the measured
						// temperature, using the interval from GetTempInterval.
						array[i] = ResRads[data.T1][key][CurR] - data.K * (ResRads[data.T2][key][CurR] - ResRads[data.TRef][key][CurR]);
					}
					// The reference levels are taken as evenly spaced. With the defaults, (140 -
					// 50)/9 = 10 per step.
					double num3 = (double)(Rads[Rads.Length - 1] - Rads[0]) / (Rads.Length - 1);
					if (!(value < array[0]))
					{
						// Readings fall as the level rises, so array[0] is the largest. At or
						// above it, the result extrapolates below the first level using the first
						// step.
						num = (double)Rads[0] - num3 * (value - array[0]) / (array[0] - array[1]);
					}
					else if (!(value > array[array.Length - 1]))
					{
						num = (double)Rads[Rads.Length - 1] + num3 * ((array[array.Length - 1] - value) / (array[array.Length - 2] - array[array.Length - 1]));
					}
					else
					{
						for (int k = 0; k < array.Length; k++)
						{
							// array[k+1] on the last pass is only reached if no earlier level
							// matched, so the readings must be strictly decreasing with level.
							if (value < array[k] && value >= array[k + 1])
							{
								num = (double)Rads[k + 1] - num3 * (value - array[k + 1]) / (array[k] - array[k + 1]);
							}
						}
					}
				}
				return num;
			}

		private class TempInterval
		{
			public double K { get; set; }

			public decimal T1 { get; set; }

			public decimal T2 { get; set; }

			public decimal TRef { get; set; }

			/// <summary>
			/// Zero keys mark an unset interval, so a temperature of 0 cannot be used as a
			/// calibration point.
			/// </summary>
			public bool OK => !double.IsNaN(K) && T1 != decimal.Zero && T2 != decimal.Zero && TRef != decimal.Zero;
		}
	}
}
