/*
 * Decodes two 56-point spectra from words 1–64 of a raw frame, skipping every ninth word, and
 * sends fixed parameters when a registrator connects; background data is returned empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brideno;
using Brideno.WinForms;

namespace Brideno.Plugins
{
	public class IGN42 : IgnBase
	{
		public override void RegistratorConnected()
		{
			base.RegistratorConnected();
			// Runs after base handling, and only while connected.
			if (Registrator.CurrentConnected)
			{
				Registrator.SendParam(8360m, 178m, 8360m);
			}
		}

		public override int[] Offsets => new int[1];

		public override int SpecSize => 56;

		protected override int SumStart => 7;

		protected override int SumEnd => 54;

		protected override z30z60 GetSpecs(RegData raw, int offset)
		{
			unchecked
			{
				List<int> list = new List<int>();
				// Skipping i = 0, 9, ..., 63 drops 8 of 64 words, leaving 56 words split into 112
				// bytes, low byte first.
				for (int i = 0; i < 64; i++)
				{
					if (i % 9 != 0)
					{
						list.Add(raw.DataB[i + 1] & 0xFF);
						list.Add((raw.DataB[i + 1] >> 8) & 0xFF);
					}
				}
				if (list.Count / 2 != SpecSize)
				{
					throw new Exception("количество IEM не совпадает с размером спектра");
				}
				float[] z30Spectrum = new float[SpecSize];
				float[] z60Spectrum = new float[SpecSize];
				for (int j = 0; j < SpecSize; j++)
				{
					// Bytes 0–55 become z60 and bytes 56–111 become z30.
					z30Spectrum[j] = list[j + SpecSize];
					z60Spectrum[j] = list[j];
				}
				return new z30z60
				{
					z30 = z30Spectrum,
					z60 = z60Spectrum,
					Z30Source = z30Spectrum.Select((float f) => (int)f).ToArray(),
					Z60Source = z60Spectrum.Select((float f) => (int)f).ToArray(),
				};
			}
		}

		protected override fonData GetFonData(RegData raw, int offset)
		{
			return new fonData();
		}
	}
}
