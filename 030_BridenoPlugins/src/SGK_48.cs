/*
 * Serializes well-logging data into bytes: a text header with well and device details, and
 * fixed-size binary frames of 32-bit integers per data record. The header is code page 1251 text
 * ended by two zero bytes. StatusChNum returns 129, the same index GetFrame writes last in each
 * frame.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Brideno.Registration;

namespace Brideno.Plugins
{
    public class SGK_48 : BaseGKS
    {
        public override int StatusChNum
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 129;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] GetHeader()
        {
            StringBuilder stringBuilder = new StringBuilder();
            WellInfo ourWellInfo = WellInfo.CurrentWellInfo;
            Encoding encoding = Encoding.GetEncoding(1251);
            // Each header line is a label looked up by numeric key followed by a field of the
            // current well info.
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55682) + ourWellInfo.Mest);
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55714) + ourWellInfo.Fld);
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55734) + ourWellInfo.Kust);
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55748) + ourWellInfo.Well);
            // This label line gets no value appended.
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55770));
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55802) + base.Planshet.PriborNumber.Default);
            // Date and time are taken at the moment of the call, in the current culture's short
            // formats.
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55832) + DateTime.Now.ToShortDateString());
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55862) + DateTime.Now.ToShortTimeString());
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55894) + ourWellInfo.Operator);
            stringBuilder.AppendLine(HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(55916) + ourWellInfo.Description);
            MemoryStream memoryStream = new MemoryStream();
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            binaryWriter.Write(encoding.GetBytes(stringBuilder.ToString()));
            // Two zero bytes mark the end of the text block.
            binaryWriter.Write((byte)0);
            binaryWriter.Write((byte)0);
            return memoryStream.ToArray();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override byte[] GetFrame(RegData rd)
        {
            MemoryStream memoryStream;
            BinaryWriter binaryWriter;

            memoryStream = new MemoryStream();
            binaryWriter = new BinaryWriter(memoryStream);

            binaryWriter.Write((int)rd.DepthCM);

            // A constant zero fills the second 4-byte slot.
            binaryWriter.Write((int)0);

            // Channels 0 to 128 are each written as a 4-byte int.
            for (int i = 0; i < 129; i++)
            {
                binaryWriter.Write((int)rd.DataB[i]);
            }

            // DataB must hold at least 130 entries. Each frame is 2 + 129 + 1 = 132 ints, or 528
            // bytes.
            binaryWriter.Write((int)rd.DataB[129]);

            return memoryStream.ToArray();
        }
	}
}
