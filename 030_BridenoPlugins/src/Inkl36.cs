using System;
using System.Collections.Generic;
using System.Linq;
using Brideno;
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class Inkl36 : BasePlugin
	{
		private string curveName = Inkl36.Text(47334);

		private Dictionary<string, double> Constants = new Dictionary<string, double>();

		private double x;

		private double y;

		private double z;

		private static string Text(int id)
		{
			return global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}

		/// <summary>
		/// Names are lowercased to match GetConstant. If the curve is missing, previously loaded
		/// values are kept.
		/// </summary>
		private void LoadConstants()
		{
			LineCurve lineCurve = this.Planshet.LineCurves.FirstOrDefault((LineCurve m) => m.Name == curveName);
			if (lineCurve == null)
			{
				return;
			}
			foreach (Constant constant in lineCurve.Constants.Collection)
			{
				Utils.Set(this.Constants, constant.Name.ToLower(), constant.Value);
			}
		}

		public override void Activate(string argument, Planshet plt, PriborConfig cfg)
		{
			base.Activate(argument, plt, cfg);
			this.LoadConstants();
		}

		public override void StartRegistring()
		{
			// The constants are reloaded so edits made to the curve after activation take effect
			// for this recording.
			this.LoadConstants();
		}

		public override void RegDataReceived(RegData raw)
		{
			// Each word is reinterpreted as a signed 16-bit value, so words at 0x8000 and above
			// become negative readings.
			short[] array = raw.DataB.Select((ushort v) => (short)v).ToArray<short>();
			double num=array[1];
			double num2=array[2];
			double num3=array[3];
			double num4=array[4];
			double num5=array[5];
			double num6=array[6];
			double num7=array[7];
			_=array[8];
			// A constant missing from the curve reads as 0, so an absent matrix entry or slope
			// drops that term entirely.
			double num8 = this.GetConstant(Inkl36.Text(64228), 0.0);
			double num9 = this.GetConstant(Inkl36.Text(64238), 0.0);
			double num10 = this.GetConstant(Inkl36.Text(64248), 0.0);
			double num11 = this.GetConstant(Inkl36.Text(64258), 0.0);
			double num12 = this.GetConstant(Inkl36.Text(64268), 0.0);
			double num13 = this.GetConstant(Inkl36.Text(64278), 0.0);
			double num14 = this.GetConstant(Inkl36.Text(64288), 0.0);
			double num15 = this.GetConstant(Inkl36.Text(64298), 0.0);
			double num16 = this.GetConstant(Inkl36.Text(64308), 0.0);
			double num17 = this.GetConstant(Inkl36.Text(64318), 0.0);
			double num18 = this.GetConstant(Inkl36.Text(64328), 0.0);
			double num19 = this.GetConstant(Inkl36.Text(64338), 0.0);
			double[] array2 = new double[5];
			for (int i = 0; i < 5; i++)
			{
				array2[i] = this.GetConstant(Inkl36.Text(46074) + (i + 1), 0.0);
			}
			double[] array3 = new double[4];
			double[] array4 = new double[4];
			double[] array5 = new double[4];
			for (int i = 0; i < 4; i++)
			{
				array3[i] = this.GetConstant(Inkl36.Text(64348) + (i + 1), 0.0);
				array4[i] = this.GetConstant(Inkl36.Text(64358) + (i + 1), 0.0);
				array5[i] = this.GetConstant(Inkl36.Text(64368) + (i + 1), 0.0);
			}
			double num20 = this.GetConstant(Inkl36.Text(64378), 0.0);
			double num21 = this.GetConstant(Inkl36.Text(64388), 0.0);
			double num22 = this.GetConstant(Inkl36.Text(64398), 0.0);
			double num23 = this.GetConstant(Inkl36.Text(64408), 0.0);
			double num24 = this.GetConstant(Inkl36.Text(64418), 0.0);
			double num25 = this.GetConstant(Inkl36.Text(64428), 0.0);
			double num26 = this.GetConstant(Inkl36.Text(64438), 0.0);
			double num27 = this.GetConstant(Inkl36.Text(64448), 0.0);
			double num28 = this.GetConstant(Inkl36.Text(64458), 0.0);
			double num29 = this.GetConstant(Inkl36.Text(64468), 0.0);
			double num30 = this.GetConstant(Inkl36.Text(64478), 0.0);
			double num31 = this.GetConstant(Inkl36.Text(64488), 0.0);
			// Offsets are removed before the temperature correction and the matrices, which assume
			// zero-based readings.
			num -= num20;
			num2 -= num21;
			num3 -= num22;
			num5 -= num8;
			num6 -= num9;
			num7 -= num10;
			// The raw temperature word is scaled by 1/10 before it is compared with the
			// breakpoints.
			double num32 = num4 / 10.0;
			// Piecewise-linear temperature correction. Breakpoints are walked from the highest
			// down. Each span above a breakpoint adds its length times that segment's slope. num32
			// is then clamped to the breakpoint, so lower segments only see their own span. For
			// example, with num32 = 35 and breakpoints at 30 and 20, slope 4 gets 5 and slope 3
			// gets 10.
			for (int i = 1; i < 5; i++)
			{
				// Only breakpoint indices 1 to 4 and slope indices 0 to 3 are read here.
				double num33 = num32 - array2[5 - i];
				if (num33 > 0.0)
				{
					num5 += num33 * array3[4 - i];
					num32 = array2[5 - i];
				}
			}
			// The temperature is reset because the previous loop clamped num32 to a breakpoint.
			num32 = num4 / 10.0;
			for (int i = 1; i < 5; i++)
			{
				double num33 = num32 - array2[5 - i];
				if (num33 > 0.0)
				{
					num6 += num33 * array4[4 - i];
					num32 = array2[5 - i];
				}
			}
			num32 = num4 / 10.0;
			for (int i = 1; i < 5; i++)
			{
				double num33 = num32 - array2[5 - i];
				if (num33 > 0.0)
				{
					num7 += num33 * array5[4 - i];
					num32 = array2[5 - i];
				}
			}
			double num34 = num5 * num11 + num6 * num14 + num7 * num17;
			double num35 = num5 * num12 + num6 * num15 + num7 * num18;
			num7 = num5 * num13 + num6 * num16 + num7 * num19;
			num5 = num34;
			num6 = num35;
			double num36 = num * num23 + num2 * num26 + num3 * num29;
			double num37 = num * num24 + num2 * num27 + num3 * num30;
			num3 = num * num25 + num2 * num28 + num3 * num31;
			num = num36;
			num2 = num37;
			this.x = this.Atan2(num6, num7);
			this.y = this.Atan2(Math.Sqrt(Math.Pow(num7, 2.0) + Math.Pow(num6, 2.0)), num5);
			this.z = this.Atan2(num2 * Math.Cos(this.x) - num3 * Math.Sin(this.x), num * Math.Sin(this.y) - (num2 * Math.Sin(this.x) + num3 * Math.Cos(this.x)) * Math.Cos(this.y));
			this.GetConstant(Inkl36.Text(64498), 0.0);
		}

		/// <summary>
		/// Writes the angles computed by the most recent RegDataReceived call.
		/// </summary>
		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			Utils.Set(data.Chanels, Inkl36.Text(64516), this.x);
			Utils.Set(data.Chanels, Inkl36.Text(64540), this.y);
			Utils.Set(data.Chanels, Inkl36.Text(64564), this.z);
		}

		private double GetConstant(string name, double def)
		{
			name = name.ToLower();
			if (this.Constants.ContainsKey(name))
			{
				def = this.Constants[name];
			}
			return def;
		}

		/// <summary>
		/// Returns an angle in radians in [0, 2π) rather than (−π, π]. For example, y = −1, x = 1
		/// gives 2π − π/4 = 7π/4.
		/// </summary>
		private double Atan2(double y, double x)
		{
			double num = 0.0;
			if (x != 0.0)
			{
				num = Math.Atan(Math.Abs(y) / Math.Abs(x));
			}
			if (y > 0.0 && x < 0.0)
			{
				num = 3.141592653589793 - num;
			}
			if (y < 0.0 && x < 0.0)
			{
				num += 3.141592653589793;
			}
			if (y < 0.0 && x > 0.0)
			{
				num = 6.283185307179586 - num;
			}
			return num;
		}
	}
}
