/*
 * Wraps one OneStepRecord as a COM-visible IDataFrame. Callers read time, depth, speed, the mark
 * flag and named curve, spectrum and acoustic wave data through a fixed interface. Each member
 * reads the wrapped record when it is called, so replacing the record via Data changes what every
 * later call returns.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;

namespace Brideno
{
	[ComVisible(true)]
	public class DataFrame:IDataFrame
	{
		private OneStepRecord myFrame;

		public DataFrame(OneStepRecord data)
		{
			myFrame = data;
		}

		public double Time
		{
			get
			{
				// Returns the raw tick count as a double, not seconds or a date.
				return myFrame.Time.Ticks;
			}
		}

		public double TrueDepth
		{
			get
			{
				return myFrame.TrueDepth;
			}
		}

		public double GetValue(string curveName)
		{
			var response = myFrame.CurvesData[curveName];
			return Convert.ToDouble(response);
		}

		public float[] GetSpectr(string spName)
		{
			return myFrame.FloatArray[spName];
		}

		public ushort[] GetAc(string waveName)
		{
			return myFrame.AcData[waveName];
		}

		public OneStepRecord Data
		{
			get { return myFrame; }
			set { myFrame = value; }
		}


		#region Implementation of IDataFrame

		public double Speed
		{
			get
			{
				return myFrame.Speed;
			}
		}

		public bool MMPresent
		{
			get
			{
				return myFrame.MM.MMPresent;
			}
		}

		#endregion
	}

	[ComVisible(true)]
	public interface IDataFrame
	{
		double Time { get; } //Momental time
		double TrueDepth { get; } //Глубина
		double GetValue(string curveName);
		float[] GetSpectr(string spName);
		ushort[] GetAc(string waveName);
		double Speed { get; } //Скорость
		bool MMPresent { get; } //Присутствует метка
	}
}
