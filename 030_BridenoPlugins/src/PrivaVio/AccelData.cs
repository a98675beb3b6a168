using System.IO;

namespace PrivaVio
{
	/// <summary>
	/// The accelerometer frame of the tool (BSI address 32, EnergyAutonom.AccelData_BsiAdr): the
	/// current X, Y, Z, the least and greatest of each since the last read, and the sensor's
	/// temperature, little-endian signed words in that order; temperature in tenths of a degree.
	/// </summary>
	public class AccelData
	{
		public AccelData(byte[] data)
		{
			BinaryReader r = new BinaryReader(new MemoryStream(data));
			X = r.ReadInt16();
			Y = r.ReadInt16();
			Z = r.ReadInt16();
			XMin = r.ReadInt16();
			XMax = r.ReadInt16();
			YMin = r.ReadInt16();
			YMax = r.ReadInt16();
			ZMin = r.ReadInt16();
			ZMax = r.ReadInt16();
			Temp = r.ReadInt16() * 0.1m;
		}

		public decimal X { get; set; }
		public decimal Y { get; set; }
		public decimal Z { get; set; }
		public decimal XMin { get; set; }
		public decimal XMax { get; set; }
		public decimal YMin { get; set; }
		public decimal YMax { get; set; }
		public decimal ZMin { get; set; }
		public decimal ZMax { get; set; }
		public decimal Temp { get; set; }

		public override string ToString()
		{
			return $"X={X} Y={Y} Z={Z} T={Temp}";
		}
	}
}
