/*
 * Recognises one device variant's calibration record in a raw byte buffer and copies its
 * coefficients into a constants collection. ISMetr checks a type nibble and a four-character
 * marker. On a match it keeps the buffer in DataMetr and sets MetrLoaded, so SetConsts depends on
 * a prior successful ISMetr. SetConsts reads four floats and nine doubles at fixed offsets and
 * files them under three named groups.
 */
using Brideno.Plugins;
using Brideno.Registration;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins;

public class Drameno38P_150_Reader : Drameno38Reader
{
	public override string NumCh
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return "1";
		}
	}

	public override string Name
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return "КЕДР-38-П-150";
		}
	}

	public override string Reg3Name
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return "Подключение кедр-38-П-150";
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override bool ISMetr(byte[] buf)
	{
		// The low four bits of the byte just before StartOffset must equal 3; for example 0x23
		// passes and 0x24 fails.
		if ((buf[StartOffset - 1] & 0xF) != 3)
		{
			return false;
		}
		if (ReadString(buf, 6, 4) != "П150")
		{
			return false;
		}
		DataMetr = buf;
		MetrLoaded = true;
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SetConsts(ConstantsCollection col)
	{
		// The float offsets step by 4 and end at 60, where the double block starts.
		float driftQA = ReadSingleKoef(DataMetr, 44);
		float c1 = ReadSingleKoef(DataMetr, 48);
		float c2 = ReadSingleKoef(DataMetr, 52);
		float c3 = ReadSingleKoef(DataMetr, 56);
		int hvCalibOffset = 60;
		// The nine doubles step by 8 from 60, so the last one starts at 124.
		double k1 = ReadDoubleKoef(DataMetr, hvCalibOffset);
		double b1 = ReadDoubleKoef(DataMetr, hvCalibOffset + 8);
		double b2 = ReadDoubleKoef(DataMetr, hvCalibOffset + 16);
		double b3 = ReadDoubleKoef(DataMetr, hvCalibOffset + 24);
		double a1 = ReadDoubleKoef(DataMetr, hvCalibOffset + 32);
		double a2 = ReadDoubleKoef(DataMetr, hvCalibOffset + 40);
		double a3 = ReadDoubleKoef(DataMetr, hvCalibOffset + 48);
		double uk = ReadDoubleKoef(DataMetr, hvCalibOffset + 56);
		double eo = ReadDoubleKoef(DataMetr, hvCalibOffset + 64);
		// Each float is widened to double in the array initialisers.
		SetCnt(col, "hvDrift_Name", new string[1] { "drift_Q_A_f" }, new double[1] { driftQA });
		SetCnt(col, "Const_Name", new string[3] { "C1", "C2", "C3" }, new double[3] { c1, c2, c3 });
		SetCnt(col, "hvCalib_Name", new string[9] { "K1", "B1", "B2", "B3", "A1", "A2", "A3", "Uk", "Eo" },
			new double[9] { k1, b1, b2, b3, a1, a2, a3, uk, eo });
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Drameno38P_150_Reader()
	{
	}
}
