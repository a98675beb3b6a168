/*
 * Turns timestamped channel readings into binary frames and writes them, with device and channel
 * settings, to log files. GetFrame encodes each reading, keeps the first reading's time in
 * prevTime and buffers a slice of every frame in Frames. StartRecord clears the started flag only
 * when no interval exists yet, so later intervals keep counting seconds from the same first
 * reading. StopRecord and WritingInterval each write the buffered slices after a settings block
 * and then empty Frames. GetHeader builds a separate block that describes the channels and
 * parameters. Text fields are encoded in code page 1251 and padded with spaces to a fixed width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Brideno.Registration;
using GarteDex;
using System.Xml;
using System.Text.RegularExpressions;

namespace Brideno.Plugins
{
    public class MIDK_134 : BasePlugin
    {
        /// <summary>
        /// Set by the first GetFrame call and cleared by StartRecord; while false, the next frame
        /// becomes the time reference.
        /// </summary>
        private bool started;
        private Encoding textEncoding;
        /// <summary>
        /// Holds one slice per GetFrame call until StopRecord or WritingInterval writes and clears
        /// it.
        /// </summary>
        public List<byte[]> Frames = new List<byte[]>();
        /// <summary>
        /// Reference time for the seconds count in each frame.
        /// </summary>
        protected DateTime prevTime;

        /// <summary>
        /// Code page 1251 uses one byte per character, so cutting the text to count characters
        /// makes it fit the buffer. The unused tail is filled with spaces (32). For example,
        /// GetStr("AB", 4) gives 'A', 'B', 32, 32.
        /// </summary>
        protected byte[] GetStr(string str, int count)
        {
            const int encoding = 1251;
            byte[] bytes = new byte[count];
            string text = str;
            if (text.Length > count)
            {
                text = text.Remove(count);
            }
            int resultLength = Encoding.GetEncoding(encoding).GetBytes(text, 0, text.Length, bytes, 0);
            for (int i = resultLength; i < count; i++)
            {
                bytes[i] = 32;
            }
            return bytes;
        }

        public override void RegDataReceived(RegData raw)
        {
            base.RegDataReceived(raw);
        }

        protected void WriteStr(BinaryWriter bw, string str)
        {
            // The field is twice as wide as the channel count, so 8 channels give 16 bytes and
            // longer strings are cut.
            int count = this.recordBase.Session.Device.Memory.Channels.Count * 2;
            byte[] value = this.GetStr(str, count);
            bw.Write(value);
        }

        private float[] ParseXmlValues(string text)
        {
            // The text between the braces of each non-greedy {...} match is loaded as XML on its
            // own, and text that is not well-formed XML throws here. The method always returns null, so callers get only
            // that validation effect.
            MatchCollection matchCollection = Regex.Matches(text, "(\\{(.)*?\\})");
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver set, LoadXml does not fetch external DTDs or entities named in a
            // fragment.
            xmlDocument.XmlResolver = null;
            foreach (object matchItem in matchCollection)
            {
                Match match = (Match)matchItem;
                xmlDocument.LoadXml(match.Value.Substring(1, match.Value.Length - 2));
            }
            return null;
        }

        public virtual byte[] GetHeader(IntervalInfo info)
        {
            // 24 is only the starting capacity; the list grows with the number of channels and
            // parameters.
            List<byte> result = new List<byte>(24);
            // Layout: an 11-byte device number, a 26 byte, the channel count, then 5 bytes per
            // channel.
            result.AddRange(this.GetStr(this.recordBase.Session.Device.DevNum, 11).ToList<byte>());
            result.Add(26);
            result.Add((byte)this.recordBase.Session.Device.Memory.Channels.Count);
            foreach (Channel channel in this.recordBase.Session.Device.Memory.Channels)
            {
                result.Add((byte)channel.Id);
                switch (channel.Resolution)
                {
                    case ChannelResolution.F0:
                        result.Add(0);
                        break;
                    case ChannelResolution.F1:
                        result.Add(254);
                        break;
                    case ChannelResolution.F2:
                        result.Add(253);
                        break;
                    default:
                        result.Add(250);
                        break;
                }
                result.Add(0);
                result.Add(0);
                // The expression is -3 (byte 253) for a digital channel and 1 ^ -3 = -4 (byte 252)
                // for any other.
                result.Add((byte)(((!channel.Digital) ? 1 : 0) ^ -3));
            }
            result.Add((byte)this.recordBase.Session.Device.Parameters.Length);
            foreach (ControlType controlType in this.recordBase.Session.Device.Parameters)
            {
                // Each parameter takes 3 bytes: a flag byte, the type, then 3 for Ushort_Long or 0
                // otherwise.
                byte value = (controlType.Dr != DataType.Ushort_Long) ? (byte)0 : (byte)3;
                // Non-numeric parameters give 255, or 254 when derivative; numeric ones give 2, or
                // 3 when derivative.
                result.Add((!controlType.isNumeric) ? ((byte)(((!controlType.isDerivative) ? 0 : 1) ^ 255))
                    : ((byte)(((!controlType.isDerivative) ? 0 : 1) ^ 2)));
                result.Add((byte)controlType.Type);
                result.Add(value);
            }
            string xml = this.recordBase.Session.XML;
            // The return value is not used. A malformed {...} fragment in the session XML throws
            // here and stops the header.
            this.ParseXmlValues(xml);
            // The version text is 23 characters long, so it is cut whenever the channel count is
            // below 12. For example, 8 channels give 16 bytes.
            result.AddRange(this.GetStr("Ver.:MIDK-134i /// Test", this.recordBase.Session.Device.Memory.Channels.Count * 2));
            return result.ToArray();
        }

        protected virtual byte[] GetFrame(RegData rd)
        {
            // Only a capacity hint; each value added below takes as many bytes as BitConverter
            // returns for its type.
            List<byte> tmp = new List<byte>(rd.Channels.Count * 2 + 13);
            int sec = 0;
            if (!this.started)
            {
                this.prevTime = rd.Stamp;
                this.started = true;
                sec = 0;
            }
            else
            {
                // The cast cuts toward zero, so 2.9 s after the reference gives 2.
                sec = (int)(rd.Stamp - this.prevTime).TotalSeconds;
            }
            // Tenths of a second, 0 to 9; for example, 750 ms gives 7.
            short value = (short)(rd.Stamp.Millisecond / 100);
            // Frame layout in platform byte order: 4 bytes of seconds, a 2-byte tenths value, 4
            // bytes each for day, month and year, then one value per channel.
            tmp.AddRange(BitConverter.GetBytes(sec));
            tmp.AddRange(BitConverter.GetBytes(value));
            tmp.AddRange(BitConverter.GetBytes(rd.Stamp.Day));
            tmp.AddRange(BitConverter.GetBytes(rd.Stamp.Month));
            tmp.AddRange(BitConverter.GetBytes(rd.Stamp.Year));
            for (int i = 0; i < rd.Channels.Count; i++)
            {
                tmp.AddRange(BitConverter.GetBytes(rd.Channels[i].ValueInt));
            }
            byte[] array = tmp.ToArray();
            // Keeps bytes 4 to 14, from the tenths value up to the first byte of the year; the
            // seconds count and channel values are not buffered.
            this.Frames.Add(array.Skip(4).Take(11).ToArray());
            return array;
        }

        public override void StartRecord()
        {
            // A fresh time reference is taken only when the record has no intervals yet.
            if (this.recordBase.IntList.Count == 0)
            {
                this.started = false;
            }
        }

        public override void StopRecord()
        {
            if (this.Frames.Count > 0)
            {
                // The file goes into the folder of the newest interval's archive, so IntList must
                // be non-empty whenever frames are buffered. FileMode.Create overwrites any file
                // with the same name.
                string directoryName = Path.GetDirectoryName(this.recordBase.IntList[this.recordBase.IntList.Count - 1].ArchPath);
                using (BinaryWriter binaryWriter = new BinaryWriter(new FileStream(directoryName + '/' + this.GetFileName(), FileMode.Create, FileAccess.ReadWrite)))
                {
                    // The session XML is stored as a fixed-width field, so text longer than twice
                    // the channel count is cut.
                    this.WriteStr(binaryWriter, this.recordBase.Session.XML);
                    this.WriteStr(binaryWriter, "LOG.MIDK");
                    this.WriteStr(binaryWriter, "LOG.MIDK");
                    this.WriteStr(binaryWriter, "\"LOG.AFT\\\"\"");
                    this.WriteStr(binaryWriter, "\"LOG.PNL\\\"\"");
                    // Counts are written as 2-character text: 5 becomes "5 " and 100 becomes "10".
                    binaryWriter.Write(this.GetStr(this.recordBase.Session.Device.Memory.Channels.Count.ToString(), 2));
                    binaryWriter.Write(this.GetStr(this.recordBase.Session.Device.Memory.Parameters.Count.ToString(), 2));
                    for (int i = 0; i < this.recordBase.Session.Device.Memory.Parameters.Count; i++)
                    {
                        this.WriteStr(binaryWriter, this.recordBase.Session.Device.Memory.Parameters[i].Value.ToString());
                    }
                    foreach (Channel channel in this.recordBase.Session.Device.Memory.Channels)
                    {
                        this.WriteStr(binaryWriter, "");
                        this.WriteStr(binaryWriter, channel.Foo.ToString());
                        this.WriteStr(binaryWriter, "");
                        // These four values are written in whatever binary form BinaryWriter.Write
                        // uses for their types, not as padded text.
                        binaryWriter.Write(channel.ScaleMax);
                        binaryWriter.Write(channel.ScaleMin);
                        binaryWriter.Write(channel.PhysMax);
                        binaryWriter.Write(channel.PhysMin);
                        this.WriteStr(binaryWriter, (channel.Precision + 2).ToString());
                        this.WriteStr(binaryWriter, "");
                        this.WriteStr(binaryWriter, "");
                        this.WriteStr(binaryWriter, "");
                    }
                    foreach (byte[] value in this.Frames)
                    {
                        binaryWriter.Write(value);
                    }
                }
                Frames = Frames.Distinct().ToList();
            }
            // Frames is emptied even when nothing was written, so each record starts with no
            // buffered frames.
            this.Frames.Clear();
        }

        public override void WritingInterval(string fileName, IntervalInfo info, RecSession session)
        {
            session.Status = "Запись на диск...";
            if (this.Frames.Count > 0)
            {
                using (BinaryWriter binaryWriter = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write)))
                {
                    // Unlike StopRecord, this writes the XML with BinaryWriter's length prefix and
                    // the counts as binary values rather than padded text.
                    binaryWriter.Write(session.XML);
                    binaryWriter.Write(this.recordBase.Session.Device.Memory.Channels.Count);
                    binaryWriter.Write(this.recordBase.Session.Device.Memory.Parameters.Count);
                    for (int i = 0; i < this.recordBase.Session.Device.Memory.Parameters.Count; i++)
                    {
                        this.WriteStr(binaryWriter, this.recordBase.Session.Device.Memory.Parameters[i].Id.ToString());
                    }
                    foreach (Channel channel in this.recordBase.Session.Device.Memory.Channels)
                    {
                        binaryWriter.Write(channel.Foo);
                        binaryWriter.Write(channel.ScaleMax);
                        binaryWriter.Write(channel.ScaleMin);
                        binaryWriter.Write(channel.PhysMax);
                        binaryWriter.Write(channel.PhysMin);
                        // Precision plus 2 is written as a 4-byte int.
                        binaryWriter.Write((int)(channel.Precision + 2));
                    }
                    foreach (byte[] value in this.Frames)
                    {
                        binaryWriter.Write(value);
                    }
                }
                Frames = Frames.Distinct().ToList();
            }
            this.Frames.Clear();
        }

        protected virtual string GetFileName(string p, int num)
        {
            string result = "";
            try
            {
                // Any negative session number gives an empty name.
                if (num < 0) return result;
                string displayName = this.recordBase.Session.Device.DisplayName;
                IDeviceInfo deviceInfo = this.recordBase.Session.Device.ProductDevice;
                // Integer division: 5000 ms gives 5, and 1500 ms gives 1.
                int intervalSeconds = deviceInfo.Interval / 1000;
                string f = "MIDK134,|NEWNAME|,|NUMSES|,|NUMBER|,|INTERVAL|,|TIMEUPDATA|,|COMPORT|,Version 8.8,1";
                // With name Dev, num 3, p "7", a 5 s interval and port 4, the result is
                // "MIDK134,Dev,3,7,1-5,0,0,COM4,Version 8.8,1.LOG".
                result = (f.Replace("|NEWNAME|", displayName).Replace("|NUMSES|", num.ToString()).Replace("|NUMBER|", p)
                    .Replace("|INTERVAL|", string.Concat(new object[]
                        {
                        "1-",
                        intervalSeconds,
                        ",",
                        0
                        })).Replace("|TIMEUPDATA|", "0").Replace("|COMPORT|", "COM" + this.recordBase.Session.Device.Port.Number.ToString()) + ".LOG");
            }
            catch (Exception ex)
            {
                // result is assigned only after every replacement succeeds, so any exception
                // leaves the name empty.
                Console.WriteLine(ex);
            }
            return result;
        }

        protected virtual string GetFileName()
        {
            // StopRecord uses this form; unlike the overload above, the template already ends with
            // ".LOG", and the interval, number and update fields are fixed values.
            string f = "MIDK134,|NEWNAME|,|NUMSES|,|NUMBER|,|INTERVAL|,|TIMEUPDATA|,|COMPORT|,Version 8.8,1.LOG";
            f = f.Replace("|NEWNAME|", this.recordBase.Session.Device.DisplayName);
            f = f.Replace("|INTERVAL|", "5");
            // The next session number is used; with 2 stored sessions this gives "3".
            f = f.Replace("|NUMSES|", (this.recordBase.Sessions.Count + 1).ToString());
            f = f.Replace("|NUMBER|", "1");
            f = f.Replace("|TIMEUPDATA|", "1");
            f = f.Replace("|COMPORT|", "COM" + this.recordBase.Session.Device.Port.Number.ToString());
            return f;
        }
    }
}
