/*
 * Turns the frames of one named channel into a text table, one line per frame: the frame's start
 * depth, the value CalculateKoef returns, and the current date. CalculateKoef finds two zero
 * levels, mem0 and mem1, and derives k, ho and the porogs thresholds from them. FormatValue pads
 * each number to a fixed-width column.
 */
using System;
using System.IO;

namespace Brideno
{
	public class GDFReader : GDF
	{
		float[] porogs;
		float k = 0.012207f;
		float ho = 0.0005f;

		public GDFReader(string fileName) : base(fileName)
		{
		}

		/// <summary>
		/// Scans nichs in order and returns the first index whose value is not below a, or
		/// nichs.Length when a is above them all; with nichs {1,3,5} and a = 4 it returns 2.
		/// </summary>
		private int GetHashK(float a)
		{
			int i = 0;
			while ((i < this.nichs.Length) && (a > nichs[i]))
			{ i += 1; }
			return i;
		}

		private float CalculateKoef(byte[] data, GDFChanelInfo chanel)
		{
			float mem1 = 0, mem0 = 0;
			this.porogs = new float[this.nPorogs];
			if (chanel.dimention == 2)
			{
				int pos = 0;
				for (int j = 0; j < this.nNichs; j++)			
				{
					// Each entry is chanel.size bytes with floats at offsets 0 and 4. An exact
					// match with defaultVal makes that nichs value a zero level, and a later match
					// overwrites an earlier one.
					if (BitConverter.ToSingle(data, pos) == chanel.defaultVal)
						mem0 = this.nichs[j];
					else
						if (BitConverter.ToSingle(data, pos + 4) == chanel.defaultVal)
							mem1 = this.nichs[j];
					pos += chanel.size;
				}
				// If no entry matches, both levels stay 0 and this check throws.
				if (mem0 == mem1)
					throw new Exception("Данные испорчены :(\nЗначения уровней нуля по среднему и длинному датчику равны");
				// With mem0 = 2 and mem1 = 6, k = 1.5 and ho = 0.25, and a porogs0 fraction of 0.5
				// maps to a threshold of 4.
				k = mem1 / (mem1 - mem0);
				this.ho = 1/(mem1 - mem0);
				for (int j = 0; j < this.nPorogs; j++)
					this.porogs[j] = mem0 + this.porogs0[j] * (mem1 - mem0);
			}
			else
			{
				mem0 = this.nichs[0];
				mem1 = this.nichs[1];
				if (mem0 == mem1)
					throw new Exception("Данные испорчены :(\nЗначения уровней нуля равны");
				k = mem1 / (mem1 - mem0);
				this.ho = 1 / (mem1 - mem0);
				for (int j = 0; j < this.nPorogs; j++)
				{
					this.porogs[j] = mem0 + this.porogs0[j] * (mem1 - mem0);
				}
			}
			return k;
		}

		public float MaxDepth
        {
			get { return 0; }
		
		}

		public float MinDepth
		{
			get { return 0; }
		}

		public double Step 
		{
			get { return 0; }
		}

		public void WriteGdt(GDFChanelInfo Info, string gdtFileName,  double step)
		{
			StreamWriter sw = new StreamWriter(gdtFileName);
			float depth_val;
			sw.WriteLine("#");
			sw.WriteLine("# Note: Temp and AcC are set in Deg C and G");
			sw.WriteLine("#       Velocities in CM/Sec");
			sw.WriteLine("#       Azimuth and Depths in Deg and Meters");
			foreach (GDFRecord gdfr in this.records)
			{
				if (gdfr.Name == Info.name)
				{
					foreach (Frame f in gdfr.frames)
					{
						depth_val = MathFloat.FromIntToFloat(FromByteArrayToInt(f.header.start, 0));
						sw.Write(this.FormatValue(depth_val.ToString()));
						// This call also rebuilds porogs for each frame; the value it returns is
						// k.
						float vel_val = CalculateKoef(f.data, Info);
                        sw.Write(this.FormatValue(vel_val.ToString()));
						sw.WriteLine(DateTime.UtcNow.ToShortDateString());
					}
					break;
				}
			}
			sw.Close();
		}

		private string FormatValue(string a)
		{
			int numDigits = 34;
			float value;
			if (a == null)
				a = "";
			float.TryParse(a, out value);
			// Smaller values get a narrower column, so "0.5" is padded to 33 characters; a string
			// that does not parse leaves value at 0 and gets 31.
			if (value < 1f)
				numDigits = 33;
			if (value < 0.1)
				numDigits = 32;
			if (value < 0.01)
				numDigits = 31;
			string str = a.Replace(',', '.');
			// Exponent forms are returned without padding: "1.5E-05" becomes "1.5E-005", and any
			// other negative exponent gets a leading "0".
			if (str.Contains("E-0"))
			{
				return str.Insert(str.IndexOf("E-0") + 2, "0");
			}
			if (str.Contains("E-"))
			{
				return "0" + str;
			}
			str = str.PadRight(numDigits, ' ');
			return str;
		}
	}
}
