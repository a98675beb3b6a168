/*
 * Drives a fixed set of four sub-readers for one flash-reading device. IsClb serialises each
 * record's DataB to bytes and offers them to the readers in turn. A record that any reader claims
 * counts as calibration, and ISData treats every other record as data. Readers with loaded flash
 * supply splash text and channel values. LoadClb applies constants only from readers that hold
 * both flash and calibration data. The inherited calibration hooks are left empty.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

namespace Brideno.Plugins;

public class Drameno_38K : DramenoFlashBase
{
	private Drameno38Reader[] _readers;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void StartRegistring()
	{
		// The base start runs first, and then each reader adds one line to the error-detection
		// report.
		base.StartRegistring();
		StringBuilder stringBuilder = new StringBuilder();
		Drameno38Reader[] readers = _readers;
		for (int i = 0; i < readers.Length; i++)
		{
			Drameno38Reader drameno38Reader = readers[i];
			stringBuilder.AppendLine(drameno38Reader.Report());
		}
		SentTextMessage("Отчет об обнаружении ошибок", stringBuilder.ToString(), NotifyIconType.Info);
	}

	public override string SplashMessage
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			string text = "";
			Drameno38Reader[] readers = _readers;
			foreach (Drameno38Reader drameno38Reader in readers)
			{
				if (drameno38Reader.FlashLoaded)
				{
					// Entries are joined with no separator, and readers without loaded flash add
					// nothing, so the result is empty when none has loaded.
					text = text + "Подгрузка " + drameno38Reader.Name + " № " + drameno38Reader.Num;
				}
			}
			return text;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void ChannelsCalculated(RegistredData data, RegData raw)
	{
		Drameno38Reader[] readers = _readers;
		foreach (Drameno38Reader drameno38Reader in readers)
		{
			if (drameno38Reader.FlashLoaded)
			{
				// Sets the channel named by the reader's NumCh to its NunInt value.
				data.Chanels.Set(drameno38Reader.NumCh, drameno38Reader.NunInt);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void SetNumToDataB(RegData raw)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void ReadClbData(BinaryReader br, ConstantsCollection col)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void LoadClb()
	{
		Drameno38Reader[] readers = _readers;
		foreach (Drameno38Reader drameno38Reader in readers)
		{
			// Both flags are required, so a reader with calibration but no flash is skipped.
			if (drameno38Reader.FlashLoaded && drameno38Reader.MetrLoaded)
			{
				drameno38Reader.SetConsts();
			}
		}
	}

	public override string DevName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return "";
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void FillClb(ushort[] d)
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override bool ISData(RegData rd)
	{
		return !IsClb(rd);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override bool IsClb(RegData rd)
	{
		MemoryStream memoryStream = new MemoryStream();
		// The record is written out to a byte array so that each reader can test the raw layout.
		rd.DataB.FastWrite(new BinaryWriter(memoryStream));
		byte[] buf = memoryStream.ToArray();
		Drameno38Reader[] readers = _readers;
		// The first reader to claim the buffer ends the search, so readers later in the array
		// never see it.
		foreach (Drameno38Reader drameno38Reader in readers)
		{
			if (drameno38Reader.IsFlash(buf))
			{
				return true;
			}
			// The metrology check runs only when the flash check fails for the same reader.
			if (drameno38Reader.ISMetr(buf))
			{
				return true;
			}
		}
		return false;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Drameno_38K()
	{
		// Array order sets the matching priority in IsClb.
		_readers = new Drameno38Reader[4]
		{
			new Drameno38_GKT2(),
			new Drameno38_TP(),
			new Drameno38_MR(),
			new Drameno38_MR04()
		};
	}
}
