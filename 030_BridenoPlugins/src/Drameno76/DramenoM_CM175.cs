/*
 * Replaces the base channel handling entirely (the base method is not called) with decoding of
 * four big-endian 24-bit values into k_cm_lm1..4.
 */
using Brideno;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Brideno.Plugins.Drameno76
{
	public class DramenoM_CM175 : DramenoM_CM110
	{
		public override void SetChannels(RegData rd, Dictionary<string, double> ch)
		{
			// Разбор отных данных от лимпов
			int offset = KbPlace + 11;
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			for (int n = 0; n < 6; n++)
			{
				int idx = offset + n;
				if (idx < rd.DataB.Length)
					bw.Write(rd.DataB[idx]);
			}
			// Decoding needs exactly 12 bytes in the stream; a shorter frame adds no channels.
			if (ms.Length == 12)
			{
				ms.Position = 0;
				var rdr = new BinaryReader(ms);
				for (int n = 0; n < 4; n++)
				{
					var tmp = rdr.ReadBytes(3);
					var val = tmp[0] << 16 | tmp[1] << 8 | tmp[2];
					ch[$"k_cm_lm{n + 1}"] = val;
				}
			}
		}
	}
}
