/*
 * A plugin that turns raw sensor frames into three angles using calibration constants stored on a
 * line curve. LoadConstants copies that curve's constants into a dictionary with lowercased keys,
 * on Activate and again on StartRegistring. For each frame, RegDataReceived subtracts offsets from
 * the magnetometer and accelerometer readings and applies a temperature correction to the
 * accelerometer axes. It then multiplies both vectors by 3×3 matrices and stores the resulting
 * angles in fields. ChannelsCalculated only copies those fields out, so it reports whatever the
 * last RegDataReceived call computed. Any constant that is missing reads as 0.
 */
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

		/// <summary>
		/// Keys are lowercased on insert in LoadConstants and on lookup in GetConstant, so constant
		/// names match regardless of case.
		/// </summary>
		private Dictionary<string, double> Constants = new Dictionary<string, double>();

		private double x;

		private double y;

		private double z;

		private static string Text(int id)
		{
			return global::HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}

		private void LoadConstants()
		{
			// If no curve has this name, the dictionary is left as it was, and missing values
			// later read as 0. Reloading never clears the dictionary, so entries from an earlier
			// load stay.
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
			this.LoadConstants();
		}

		public override void RegDataReceived(RegData raw)
		{
			// The ushort-to-short cast reads each word as signed, so 65535 becomes -1, which lets
			// raw axis values be negative.
			short[] array = raw.DataB.Select((ushort v) => (short)v).ToArray<short>();
			double magX=array[1];
			double magY=array[2];
			double magZ=array[3];
			double rawTemperature=array[4];
			double accX=array[5];
			double accY=array[6];
			double accZ=array[7];
			_=array[8];
			double accOffsetX = this.GetConstant(Inkl36.Text(64228), 0.0);
			double accOffsetY = this.GetConstant(Inkl36.Text(64238), 0.0);
			double accOffsetZ = this.GetConstant(Inkl36.Text(64248), 0.0);
			double accMatrix11 = this.GetConstant(Inkl36.Text(64258), 0.0);
			double accMatrix12 = this.GetConstant(Inkl36.Text(64268), 0.0);
			double accMatrix13 = this.GetConstant(Inkl36.Text(64278), 0.0);
			double accMatrix21 = this.GetConstant(Inkl36.Text(64288), 0.0);
			double accMatrix22 = this.GetConstant(Inkl36.Text(64298), 0.0);
			double accMatrix23 = this.GetConstant(Inkl36.Text(64308), 0.0);
			double accMatrix31 = this.GetConstant(Inkl36.Text(64318), 0.0);
			double accMatrix32 = this.GetConstant(Inkl36.Text(64328), 0.0);
			double accMatrix33 = this.GetConstant(Inkl36.Text(64338), 0.0);
			// Each breakpoint name is a base string with the index 1 to 5 appended.
			double[] tempBreakpoints = new double[5];
			for (int i = 0; i < 5; i++)
			{
				tempBreakpoints[i] = this.GetConstant(Inkl36.Text(46074) + (i + 1), 0.0);
			}
			double[] accXSlopes = new double[4];
			double[] accYSlopes = new double[4];
			double[] accZSlopes = new double[4];
			for (int i = 0; i < 4; i++)
			{
				accXSlopes[i] = this.GetConstant(Inkl36.Text(64348) + (i + 1), 0.0);
				accYSlopes[i] = this.GetConstant(Inkl36.Text(64358) + (i + 1), 0.0);
				accZSlopes[i] = this.GetConstant(Inkl36.Text(64368) + (i + 1), 0.0);
			}
			double magOffsetX = this.GetConstant(Inkl36.Text(64378), 0.0);
			double magOffsetY = this.GetConstant(Inkl36.Text(64388), 0.0);
			double magOffsetZ = this.GetConstant(Inkl36.Text(64398), 0.0);
			double magMatrix11 = this.GetConstant(Inkl36.Text(64408), 0.0);
			double magMatrix12 = this.GetConstant(Inkl36.Text(64418), 0.0);
			double magMatrix13 = this.GetConstant(Inkl36.Text(64428), 0.0);
			double magMatrix21 = this.GetConstant(Inkl36.Text(64438), 0.0);
			double magMatrix22 = this.GetConstant(Inkl36.Text(64448), 0.0);
			double magMatrix23 = this.GetConstant(Inkl36.Text(64458), 0.0);
			double magMatrix31 = this.GetConstant(Inkl36.Text(64468), 0.0);
			double magMatrix32 = this.GetConstant(Inkl36.Text(64478), 0.0);
			double magMatrix33 = this.GetConstant(Inkl36.Text(64488), 0.0);
			// Offsets are removed before the temperature correction and the matrices, so the
			// matrices act on centred readings.
			magX -= magOffsetX;
			magY -= magOffsetY;
			magZ -= magOffsetZ;
			accX -= accOffsetX;
			accY -= accOffsetY;
			accZ -= accOffsetZ;
			// The raw value is in tenths, so 253 becomes 25.3.
			double temperature = rawTemperature / 10.0;
			// Piecewise-linear temperature correction. Breakpoints are walked from the highest
			// down. Each span above a breakpoint adds its length times that segment's slope. temperature
			// is then clamped to the breakpoint, so lower segments only see their own span. For
			// example, with temperature = 35 and breakpoints at 30 and 20, slope 4 gets 5 and slope 3
			// gets 10.
			for (int i = 1; i < 5; i++)
			{
				// Only breakpoint indices 1 to 4 and slope indices 0 to 3 are read here.
				double aboveBreakpoint = temperature - tempBreakpoints[5 - i];
				if (aboveBreakpoint > 0.0)
				{
					accX += aboveBreakpoint * accXSlopes[4 - i];
					temperature = tempBreakpoints[5 - i];
				}
			}
			// The temperature is reset because the previous loop clamped temperature to a breakpoint.
			temperature = rawTemperature / 10.0;
			for (int i = 1; i < 5; i++)
			{
				double aboveBreakpoint = temperature - tempBreakpoints[5 - i];
				if (aboveBreakpoint > 0.0)
				{
					accY += aboveBreakpoint * accYSlopes[4 - i];
					temperature = tempBreakpoints[5 - i];
				}
			}
			temperature = rawTemperature / 10.0;
			for (int i = 1; i < 5; i++)
			{
				double aboveBreakpoint = temperature - tempBreakpoints[5 - i];
				if (aboveBreakpoint > 0.0)
				{
					accZ += aboveBreakpoint * accZSlopes[4 - i];
					temperature = tempBreakpoints[5 - i];
				}
			}
			// Each output axis j is x·M1j + y·M2j + z·M3j, which treats the reading as a row
			// vector times the matrix. The X and Y results go into temporaries because the Z line
			// still needs the original accX and accY.
			double accXCorrected = accX * accMatrix11 + accY * accMatrix21 + accZ * accMatrix31;
			double accYCorrected = accX * accMatrix12 + accY * accMatrix22 + accZ * accMatrix32;
			accZ = accX * accMatrix13 + accY * accMatrix23 + accZ * accMatrix33;
			accX = accXCorrected;
			accY = accYCorrected;
			// The magnetometer uses the same row-vector product and the same temporary pattern,
			// with its own matrix.
			double magXCorrected = magX * magMatrix11 + magY * magMatrix21 + magZ * magMatrix31;
			double magYCorrected = magX * magMatrix12 + magY * magMatrix22 + magZ * magMatrix32;
			magZ = magX * magMatrix13 + magY * magMatrix23 + magZ * magMatrix33;
			magX = magXCorrected;
			magY = magYCorrected;
			// The x angle comes from the Y and Z acceleration, and the y angle compares the Y–Z
			// magnitude with X. The z angle uses those two angles to rotate the corrected magnetic
			// vector before taking its direction.
			this.x = this.Atan2(accY, accZ);
			this.y = this.Atan2(Math.Sqrt(Math.Pow(accZ, 2.0) + Math.Pow(accY, 2.0)), accX);
			this.z = this.Atan2(magY * Math.Cos(this.x) - magZ * Math.Sin(this.x), magX * Math.Sin(this.y) - (magY * Math.Sin(this.x) + magZ * Math.Cos(this.x)) * Math.Cos(this.y));
			this.GetConstant(Inkl36.Text(64498), 0.0);
		}

		public override void ChannelsCalculated(RegistredData data, RegData raw)
		{
			Utils.Set(data.Chanels, Inkl36.Text(64516), this.x);
			Utils.Set(data.Chanels, Inkl36.Text(64540), this.y);
			Utils.Set(data.Chanels, Inkl36.Text(64564), this.z);
		}

		/// <summary>
		/// The caller's default is returned unchanged when the lowercased name is absent.
		/// </summary>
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
		/// Maps the quadrant by hand so results fall from 0 up to 2π instead of −π to π. For
		/// example, y = −1 and x = 1 gives atan(1) = π/4, and the fourth-quadrant branch returns 2π
		/// − π/4 = 7π/4.
		/// </summary>
		private double Atan2(double y, double x)
		{
			double angle = 0.0;
			if (x != 0.0)
			{
				// The absolute values make angle the reference angle within 0 to π/2, which the
				// branches below shift into the correct quadrant.
				angle = Math.Atan(Math.Abs(y) / Math.Abs(x));
			}
			if (y > 0.0 && x < 0.0)
			{
				angle = 3.141592653589793 - angle;
			}
			if (y < 0.0 && x < 0.0)
			{
				angle += 3.141592653589793;
			}
			if (y < 0.0 && x > 0.0)
			{
				angle = 6.283185307179586 - angle;
			}
			return angle;
		}
	}
}
