/*
 * Reads and writes one curve record in a fixed-layout binary format, holding its strings, color,
 * line width and grid settings in public fields. Read and Write handle the fields in the same
 * order and skip the same gap bytes, so a record that is read and then written keeps every field
 * at the same offset. Strings use the 256-byte short-string layout of ReadShortString and
 * WriteShortString. The ed_izm slot may also hold acoustic data, which chitaemEdIzm detects and
 * keeps in AkkParams.
 */
using System.IO;
using System.Drawing;
using System;
using System.Text;

namespace Brideno
{
    public class OldCurve
    {
        public byte number;
        public string name, ed_izm, beg_del, cena_del, krat, point_rec, const_f, const_f1, expression, expression_vs;
        public byte number_way;
        public Color color;
        public byte width;
        public byte zavis;
        public bool calib;
        public byte nomer_way;
        public float b_way;
        public float width_way;
        public int color_way;
        public bool space;
        public bool grid_goriz_check;
        public float grid_goriz_step;
        public byte grid_goriz_width;
        public int grid_goriz_color;
        public bool grid_vert_check;
        public float grid_vert_step;
        public byte grid_vert_width;
        public int grid_vert_color;
        byte imya0;
        public AcousticParams AkkParams;
        /// <summary>
        /// Shared by the static string helpers but only set in the constructor, so at least one
        /// OldCurve must be constructed before ReadShortString or WriteShortString is called.
        /// </summary>
        static Encoding enc;

        public OldCurve()
        {
            enc = Encoding.GetEncoding(1251);
        }

        public void Read(Stream s)
        {
            BinaryReader br = new BinaryReader(s);
            number = br.ReadByte();
            name = ReadShortString(br);
            ed_izm = chitaemEdIzm(br);
            beg_del = ReadShortString(br);
            cena_del = ReadShortString(br);
            krat = ReadShortString(br);
            point_rec = ReadShortString(br);
            number_way = br.ReadByte();
            // The color takes 6 bytes, and only bytes 2, 3 and 4 are used, as red, green and blue;
            // alpha is forced to 255.
            byte[] b = br.ReadBytes(6);
            color = Color.FromArgb(255, b[2], b[3], b[4]);
            width = br.ReadByte();
            const_f = ReadShortString(br);
            const_f1 = ReadShortString(br);
            expression = ReadShortString(br);
            expression_vs = ReadShortString(br);
            zavis = br.ReadByte();
            calib = br.ReadBoolean();
            nomer_way = br.ReadByte();
            b_way = br.ReadSingle();
            width_way = br.ReadSingle();
            color_way = br.ReadInt32();
            space = br.ReadBoolean();
            grid_goriz_check = br.ReadBoolean();
            // Each Seek here skips gap bytes that Write also skips, keeping the following numbers
            // at the offsets the format expects.
            s.Seek(2, SeekOrigin.Current);
            grid_goriz_step = br.ReadSingle();
            grid_goriz_width = br.ReadByte();
            s.Seek(3, SeekOrigin.Current);
            grid_goriz_color = br.ReadInt32();
            grid_vert_check = br.ReadBoolean();
            s.Seek(3, SeekOrigin.Current);
            grid_vert_step = br.ReadSingle();
            grid_vert_width = br.ReadByte();
            s.Seek(3, SeekOrigin.Current);
            grid_vert_color = br.ReadInt32();
            // Kept only so Write can put the same byte back.
            imya0 = br.ReadByte();
            s.Seek(3, SeekOrigin.Current);
        }

        public void Write(Stream s)
        {
            BinaryWriter bw = new BinaryWriter(s);
            bw.Write(number);
            WriteShortString(name, bw);
            // When acoustic data was found on read, its own bytes are written in place of the
            // plain 256-byte short string.
            if (AkkParams != null) bw.Write(AkkParams.GetBytes(ed_izm));
            else WriteShortString(ed_izm, bw);
            WriteShortString(beg_del, bw);
            WriteShortString(cena_del, bw);
            WriteShortString(krat, bw);
            WriteShortString(point_rec, bw);
            bw.Write(number_way);
            // Skips the first 2 of the 6 color bytes, then writes R, G, B and a zero byte, so the
            // color block keeps the 6-byte width that Read consumes.
            s.Seek(2, SeekOrigin.Current);
            bw.Write(color.R);
            bw.Write(color.G);
            bw.Write(color.B);
            bw.Write((byte)0);
            bw.Write(width);
            WriteShortString(const_f, bw);
            WriteShortString(const_f1, bw);
            WriteShortString(expression, bw);
            WriteShortString(expression_vs, bw);
            bw.Write(zavis);
            bw.Write(calib);
            bw.Write(nomer_way);
            bw.Write(b_way);
            bw.Write(width_way);
            bw.Write(color_way);
            bw.Write(space);
            bw.Write(grid_goriz_check);
            s.Seek(2, SeekOrigin.Current);
            bw.Write(grid_goriz_step);
            bw.Write(grid_goriz_width);
            s.Seek(3, SeekOrigin.Current);
            bw.Write(grid_goriz_color);
            bw.Write(grid_vert_check);
            s.Seek(3, SeekOrigin.Current);
            bw.Write(grid_vert_step);
            bw.Write(grid_vert_width);
            s.Seek(3, SeekOrigin.Current);
            bw.Write(grid_vert_color);
            bw.Write(imya0);
            // Explicit zero bytes stand in for the 3 bytes that Read skips after imya0.
            bw.Write(new byte[3]);
        }

        string chitaemEdIzm(BinaryReader br)
        {
            // Reads the whole 256-byte short-string slot for AcousticParams, then seeks back so
            // the same bytes are also read as an ordinary string; AkkParams stays null when no
            // acoustic data is present.
            byte[] bb = br.ReadBytes(256);
            AkkParams = new AcousticParams(bb);
            if (!AkkParams.AkkDataPresent)
            {
                AkkParams = null;
            }
            br.BaseStream.Seek(-256, SeekOrigin.Current);

            return ReadShortString(br);
        }

        public static void WriteShortString(string str, BinaryWriter bw)
        {
            byte l;
            // The check is on character count, and each length must fit the one-byte prefix.
            if (str.Length > 255) throw new ArgumentException();
            else l = (byte)str.Length;
            bw.Write(l);
            byte[] b = enc.GetBytes(str); //bytearray to write
            bw.Write(b);
            // Pads the slot to 256 bytes: for "abc" that is 1 length byte, 3 text bytes and 252
            // zeros.
            bw.Write(new byte[255 - b.Length]);
        }

        public static string ReadShortString(BinaryReader br)
        {
            byte x = br.ReadByte();
            byte[] b = br.ReadBytes(x);
            // Skips the unused rest of the 255-byte text area, so the stream ends up 256 bytes
            // further on whatever the length.
            br.ReadBytes(255 - x);
            return enc.GetString(b);
        }
    }
}
