/*
 * Post-processes received register data for one device type. Words from 0x36 are unpacked by
 * UnpackRaw, offset by the calibration words at 0x32 and 0x33, and stored from index 5000 of a
 * 10000-word array that also holds a copy of the original words. Packets are sorted by the low
 * byte of word 0x27: 0 means data and 1 means calibration. The 32-bit Num is split across words 0
 * and 1.
 */
using System.IO;
using System.Text;
using Brideno;
using Brideno.Registration;
namespace Brideno.Plugins
{
    public class Drameno_AC44 : DramenoFlashBase
	{
		public override int ErrChNum => 29;
		public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
            ushort clbInt1 = raw.DataB[0x32];
            ushort clbAbsRHF = raw.DataB[0x33];
            // Takes 0xFE0 words starting at word 0x36; any position past the end of DataB stays
            // zero.
            ushort[] tmp = new ushort[0xFE0];
			for (int i = 0; i < tmp.Length; i++)
			{
				if (i + 0x36 >= raw.DataB.Length)
				{
					continue;
				}
				tmp[i] = raw.DataB[i + 0x36];
			}
			tmp = UnpackRaw(tmp);
			ushort[] res = new ushort[10000];
			for (int i = 0; i < raw.DataB.Length; i++)
			{
				res[i] = raw.DataB[i];
			}
			// Words in the lower half are offset by word 0x32 and the upper ones by word 0x33; the
			// subtraction wraps in ushort arithmetic.
			for (int i = 0; i < tmp.Length / 2; i++)
			{
				res[i + 5000] = (ushort)(tmp[i] - clbInt1);
			}
			for (int i = tmp.Length / 2 + 1 ; i < tmp.Length; i++)
			{
				res[i + 5000] = (ushort)(tmp[i] - clbAbsRHF);
			}
			raw.DataB = res;
		}
		protected override void SetNumToDataB(RegData raw)
		{
			// The high half goes in word 0 and the low half in word 1; for example, Num 0x12345
			// gives word 0 = 0x1 and word 1 = 0x2345.
			raw.DataB[1] = (ushort)(Num & 0xffff);
			raw.DataB[0] = (ushort)(Num >> 16);
		}
		protected override void ReadClbData(BinaryReader br, ConstantsCollection col)
        {
			Num = br.ReadInt32();
            // These reads only move the reader past three bytes and a 32-byte field; none of the
            // values is stored.
            var a = br.ReadSByte();
            a = br.ReadSByte();
			a = br.ReadSByte();
            Encoding coder = Encoding.Unicode;
            byte[] buffer = br.ReadBytes(32);
            coder.GetString(buffer);
		}
		
		public override string DevName => CoreConstants.Resolve(86082);
		protected override bool ISData(RegData rd)
		{
			return (rd.DataB[0x27] & 0xff) == 0;
		}
		protected override bool IsClb(RegData rd)
		{
			return (rd.DataB[0x27] & 0xff) == 1;
		}
		protected override void FillClb(ushort[] d)
		{
			var writer = new BinaryWriter(new MemoryStream(ClbData));
			// Writes up to 128 words, starting at index 56, as two bytes each into ClbData.
			for (int i = 0; i < 128; i++)
			{
				if (d.Length <= i + 56)
				{
					continue;
				}
				writer.Write(d[i + 56]);
			}
		}
		ushort[] UnpackRaw(ushort[] raw)
		{
			MemoryStream ms = new MemoryStream();
			MemoryStream unpacked = new MemoryStream();
			BinaryReader br = new BinaryReader(unpacked);
			BinaryWriter bw = new BinaryWriter(ms);
			raw.FastWrite(bw);
			// Skips a 4-byte header, then keeps runs of 251 bytes and drops the 4 bytes after each
			// run; for example, 510 bytes keep 251 + 251 = 502.
			ms.Position = 4;
			while (ms.Position < ms.Length)
			{
				for (int j = 0; j < 251; j++)
				{
					unpacked.WriteByte((byte)ms.ReadByte());
					if (ms.Position == ms.Length)
					{
						break;
					}
				}
				for (int i = 0; i < 4; i++)
				{
					ms.ReadByte();
				}
			}
			// An odd trailing byte is lost when the length is halved.
			ushort[] res = new ushort[unpacked.Length / 2];
			unpacked.Position = 0;
			for (int k = 0; k < res.Length; k++)
			{
				res[k] = br.ReadUInt16();
			}
			return res;
		}
	}
}
