/*
 * Specializes the base plugin for processing type M1. It keeps the latest raw packet, and each
 * time registration starts or stops it asks a connected Vulcan registrator for counters and a data
 * block, then appends a short text record to a file. GetSpecs unpacks two 54-value spectra from
 * the packet's bit stream. When IGN43Comp exists, it also passes them to CalcIgn43 together with
 * background data and depth.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using IGN43Lib;
using System.Windows.Forms;
namespace Brideno.Plugins
{
	public class IGN43_M1 : Ign_43
	{
		/// <summary>
		/// Latest packet passed to RegDataReceived, null until one arrives; OnFinishComm reads it
		/// after each command and pause.
		/// </summary>
		private RegData iRawData;
		public IGN43_M1()
		{
			IGN43Comp.CurrentType = IgnProcessingType.M1;
		}
		public override void StartRegistring()
		{
			this.OnFinishComm();
			base.StartRegistring();
			// Set again after the base call so M1 is the type in effect once base startup has run.
			IGN43Comp.CurrentType = IgnProcessingType.M1;
		}
		public override void StopRegistring()
		{
			this.OnFinishComm();
			base.StopRegistring();
		}
		public override void RegDataReceived(RegData raw)
		{
			this.iRawData = raw;
			base.RegDataReceived(raw);
		}
		/// <summary>
		/// Joins two 16-bit words into one unsigned count in twentieths of a second and formats it
		/// as hours, e.g. high 1, low 6464 gives 72000, which is 3600 s and prints "001.00".
		/// </summary>
		private string GetInc(ushort high, ushort low)
		{
			// The uint cast keeps a high word of 0x8000 or more from giving a negative value.
			long ticks = (long)(uint)(high << 16 | low) * 10L * 1000L * 1000L;
			TimeSpan t = new TimeSpan(ticks / 20L);
			double totalHours = t.TotalHours;
			return totalHours.ToString("000.00");
		}
		private void OnFinishComm()
		{
			VulcanRegistrator vulcanRegistrator = Registrator.Current as VulcanRegistrator;
			if (vulcanRegistrator == null)
			{
				return;
			}
			if (!vulcanRegistrator.Connected)
			{
				return;
			}
			// The two wait loops move progress through 0..19 of 20; Close runs only if Show
			// returned true.
			bool progressShown = Progress.Show(Utils.Loc("Opening memory block ", "Открытие блока памяти ", null), false);
			try
			{
				vulcanRegistrator.PerformComand(new RegCommand("GetInc"), null);
				// Ten 200 ms pauses, about 2 s, before the packet is read again.
				for (int i = 0; i < 10; i++)
				{
					Thread.Sleep(200);
					Progress.SetValue((decimal)i, 20m);
				}
				// Block number comes from word 39 of the packet held before GetDataB is sent; it
				// stays 0 if no packet exists yet.
				int blockNumber = 0;
				if (this.iRawData != null)
				{
					blockNumber = (int)this.iRawData.DataB[39];
				}
				vulcanRegistrator.PerformComand(new RegCommand("GetDataB"), null);
				for (int j = 0; j < 10; j++)
				{
					Thread.Sleep(200);
					Progress.SetValue((decimal)(j + 10), 20m);
				}
				if (this.iRawData != null)
				{
					ushort[] array = this.iRawData.DataB;
					string startText = this.GetInc(array[0], array[1]);
					string incText = this.GetInc(array[2], array[3]);
					// E.g. tablet "A", block 3 gives REC_A_b3.txt; appending lets records build up
					// across calls.
					string recordPath = Path.Combine(RegPaths.RecordedDataPath, "REC_" + base.Planshet.Name + "_b" + blockNumber.ToString()) + ".txt";
					string text = StringExtentions.GetDateString(false);
					text = text + "\tName\t" + base.Planshet.Name + "\tblock\t" + blockNumber.ToString();
					text = text + "\r\n" + Utils.Loc("start", "start", null) + "\t" + startText;
					text = text + "\r\n" + Utils.Loc("inc", "inc", null) + "\t" + incText + "\r\n";
					File.AppendAllText(recordPath, text);
				}
			}
			finally
			{
				// Sent even when a command or file write throws.
				vulcanRegistrator.PerformComand(new RegCommand("CifriaInit"), null);
				if (progressShown)
				{
					Progress.Close();
				}
			}
		}
		protected override z30z60 GetSpecs(RegData raw, int offset)
		{
			int[] z30Source = new int[base.SpecSize];
			int[] z60Source = new int[base.SpecSize];
			float[] z30Spectrum = new float[base.SpecSize];
			float[] z60Spectrum = new float[base.SpecSize];
			// Each spectrum takes 16 words (256 bits): 20×5 + 10×6 + 24×4 bits fill indices 0..53.
			Ign_43.Bits z30Bits = new Ign_43.Bits(raw.DataB, offset, 16 + offset);
			Ign_43.Bits z60Bits = new Ign_43.Bits(raw.DataB, 16 + offset, 32 + offset);
			for (int i = 0; i < 20; i++)
			{
				int z30Value = z30Bits.GetVal(5);
				int z60Value = z60Bits.GetVal(5);
				z30Source[i] = z30Value;
				z60Source[i] = z60Value;
				z30Spectrum[i] = (float)z30Value;
				z60Spectrum[i] = (float)z60Value;
			}
			for (int j = 20; j < 30; j++)
			{
				int z30Value = z30Bits.GetVal(6);
				int z60Value = z60Bits.GetVal(6);
				z30Source[j] = z30Value;
				z60Source[j] = z60Value;
				z30Spectrum[j] = (float)z30Value;
				z60Spectrum[j] = (float)z60Value;
			}
			for (int k = 30; k < 54; k++)
			{
				int z30Value = z30Bits.GetVal(4);
				int z60Value = z60Bits.GetVal(4);
				z30Source[k] = z30Value;
				z60Source[k] = z60Value;
				z30Spectrum[k] = (float)z30Value;
				z60Spectrum[k] = (float)z60Value;
			}
			z30z60 z30z = new z30z60
			{
				z30 = z30Spectrum,
				z60 = z60Spectrum,
				Z30Source = z30Source,
				Z60Source = z60Source
			};
			if (IGN43Comp != null)
			{
				fonData fonData = base.GetFonData(raw, offset);
				IGN43InData iGN43InData = new IGN43InData();
				// BZ takes the z60 counts and MZ the z30 counts, each as a new array.
				iGN43InData.BZ = z30z.Z60Source.Select((int f) => f).ToArray<int>();
				iGN43InData.MZ = z30z.Z30Source.Select((int f) => f).ToArray<int>();
				iGN43InData.F1 = fonData.f30;
				iGN43InData.F2 = fonData.f60;
				iGN43InData.Depth = raw.DepthCM;
				IGN43OutData result = IGN43Comp.CalcIgn43(iGN43InData);
				// A null result leaves the previous CompResult in place.
				if (result != null)
				{
					this.CompResult = result;
				}
			}
			return z30z;
		}
	}
}
