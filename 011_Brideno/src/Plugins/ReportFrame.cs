/*
 * Holds one sample of drilling readings at a point in time. GetHeaders and GetValues each return
 * eight strings in matching order, so the header at any index labels the value at the same index
 * in a report row.
 */
using System;

namespace Brideno.Plugins
{
		public class ReportFrame
		{
			private DateTime _timestamp;
			private decimal _depth;
			private decimal _drilPos;
			private decimal _drilSpeed;
			private double _spinSpeed;
			private double _temp;
			private double _noise;
			private bool _drilling;
	
			public static String[] GetHeaders()
			{
				return new string[] {
					"Time",
					"Depth",
					"Drilling Pos",
					"Drill Speed",
					"Spindle Speed",
					"Temperature",
					"Noise",
					"Drilling"
			};
			}
	
			/// <summary>
			/// Leaves every field at its default, so the timestamp is DateTime.MinValue until Time
			/// is set.
			/// </summary>
			public ReportFrame()
			{
			}
	
			public ReportFrame(DateTime time)
			{
				this._timestamp = time;
			}
	
			/// <summary>
			/// The timestamp uses a format string from StringDecoder; every other value uses its
			/// type's default ToString, which for decimal and double follows the current culture.
			/// </summary>
			public String[] GetValues()
			{
				return new string[] {
					this._timestamp.ToString(StringDecoder.Decode("ñ·ðý")), 
					this._depth.ToString(),
					this._drilPos.ToString(),
					this._drilSpeed.ToString(),
					this._spinSpeed.ToString(),
					this._temp.ToString(),
					this._noise.ToString(),
					this._drilling.ToString()
				};
			}
	
			public DateTime Time
			{
				get { return this._timestamp; }
				set { this._timestamp = value; }
			}
	
			public decimal Depth
			{
				get { return this._depth; }
				set { this._depth = value; }
			}
	
			public decimal DrilPos
			{
				get { return this._drilPos; }
				set { this._drilPos = value; }
			}
	
			public decimal DrilSpeed
			{
				get { return this._drilSpeed; }
				set { this._drilSpeed = value; }
			}
	
			public double SpinSpeed
			{
				get { return this._spinSpeed; }
				set { this._spinSpeed = value; }
			}
	
			public double Temp
			{
				get { return this._temp; }
				set { this._temp = value; }
			}
	
			public double Noise
			{
				get { return this._noise; }
				set { this._noise = value; }
			}
	
			public bool Driling
			{
				get { return this._drilling; }
				set { this._drilling = value; }
			}
		}
}
