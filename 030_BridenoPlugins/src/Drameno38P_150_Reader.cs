using Brideno.Plugins;
using Brideno.Registration;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins;

/// <summary>
/// Single-channel reader whose metrology block is identified by a type nibble and a text tag.
/// </summary>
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
		// The low four bits of the byte just before StartOffset must equal 3 to mark a metrology
		// block.
		if ((buf[StartOffset - 1] & 0xF) != 3)
		{
			return false;
		}
		if (ReadString(buf, 6, 4) != "П150")
		{
			return false;
		}
		// Keeps the whole buffer so SetConsts can read it later; SetConsts assumes this has
		// already run.
		DataMetr = buf;
		MetrLoaded = true;
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void SetConsts(ConstantsCollection col)
	{
		// Four floats at offsets 44, 48, 52 and 56, then nine doubles from 60 in 8-byte steps,
		// ending at 132.
		float num11 = ReadSingleKoef(DataMetr, 44);
		float num12 = ReadSingleKoef(DataMetr, 48);
		float num13 = ReadSingleKoef(DataMetr, 52);
		float num14 = ReadSingleKoef(DataMetr, 56);
		int num = 60;
		double num2 = ReadDoubleKoef(DataMetr, num);
		double num3 = ReadDoubleKoef(DataMetr, num + 8);
		double num4 = ReadDoubleKoef(DataMetr, num + 16);
		double num5 = ReadDoubleKoef(DataMetr, num + 24);
		double num6 = ReadDoubleKoef(DataMetr, num + 32);
		double num7 = ReadDoubleKoef(DataMetr, num + 40);
		double num8 = ReadDoubleKoef(DataMetr, num + 48);
		double num9 = ReadDoubleKoef(DataMetr, num + 56);
		double num10 = ReadDoubleKoef(DataMetr, num + 64);
		SetCnt(col, "hvDrift_Name", new string[1] { "drift_Q_A_f" }, new double[1] { num11 });
		SetCnt(col, "Const_Name", new string[3] { "C1", "C2", "C3" }, new double[3] { num12, num13, num14 });
		SetCnt(col, "hvCalib_Name", new string[9] { "K1", "B1", "B2", "B3", "A1", "A2", "A3", "Uk", "Eo" },
			new double[9] { num2, num3, num4, num5, num6, num7, num8, num9, num10 });
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Drameno38P_150_Reader()
	{
	}
}
