/*
 * Reads MIR recording files made of 512-byte sectors, each holding a BCD timestamp and twelve
 * 40-byte packets. Load walks the sectors, stamps each valid packet with its sector's time and
 * raises PacketLoaded. When CollectPackets is set, Load also writes the packets in blocks of
 * PacketArraySize to a temporary file. Each block gets a RecordIndexer holding its file offset and
 * a weak reference to its packets, and GetPaket maps a global index onto a block. CheckFile reads
 * the same layout only to report bad sectors, bad packets, repeated counters and packets per hour.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Diagnostics;

namespace Brideno.MIR
{
    public class MirWithComm
    {
        public const int SectorSize = 512;

        /// <summary>
        /// Holds the distinct serial numbers of valid packets in dated sectors, in first-seen
        /// order; Load appends to it without clearing.
        /// </summary>
        public List<int> Serrials = new List<int>();
        /// <summary>
        /// Counts only collected packets, so it stays zero when CollectPackets is false.
        /// </summary>
        public int PacketCount;

        /// <summary>
        /// Bytes 0–5 hold the timestamp, and the packets start at byte 32; 32 + 12*40 = 512, which
        /// fills the sector exactly.
        /// </summary>
        private class Sector
        {
            byte[] TimeData;
            const int PocketCount = 12;
            const int PocketSize = 40;
            public MIRPacket[] Pockets = new MIRPacket[PocketCount];
            public Sector(byte[] data)
            {
                TimeData = new byte[6];
                for (int i = 0; i < TimeData.Length; i++)
                {
                    byte b = data[i];
                    // Each byte holds two BCD digits, so 0x59 becomes 5*10 + 9 = 59.
                    TimeData[i] = (byte)(((b >> 4) * 10) + (b & 0xf));
                }
                for (int i = 0; i < PocketCount; i++)
                {
                    byte[] s = new byte[PocketSize];
                    for (int j = 0; j < PocketSize; j++)
                    {
                        s[j] = data[32 + PocketSize * i + j];
                    }
                    Pockets[i] = new MIRPacket(s);
                }
            }

            /// <summary>
            /// Returns the day, month and four-digit year as the digits DDMMYYYY, read as a float.
            /// </summary>
            public float GetDate()
            {
                byte year = TimeData[4];
                byte month = TimeData[5];
                byte day = TimeData[2];
                return float.Parse(string.Format("{0:D2}{1:D2}{2:D2}", day, month, year + 2000));
            }

            /// <summary>
            /// The offset is added to the seconds without carrying into minutes. With hour 9,
            /// minute 5 and second 7, the result is 90507.
            /// </summary>
            public float GetTime(byte secOffset)
            {
                byte sec = (byte)(TimeData[3] + secOffset);
                byte min = TimeData[0];
                byte h = TimeData[1];
                return float.Parse(string.Format("{0:D2}{1:D2}{2:D2}", h, min, sec));
                //                                    часы   минуты секунды
            }

            /// <summary>
            /// The byte order is minute, hour, day, second, year, month. Out-of-range fields return
            /// null, and the month limit is PocketCount, which is 12. A month or day of zero makes
            /// the DateTime constructor throw; that exception is caught and also yields null.
            /// </summary>
            public DateTime? DateTime
            {
                get
                {
                    byte year = TimeData[4];
                    byte month = TimeData[5];
                    byte day = TimeData[2];
                    byte sec = TimeData[3];
                    byte min = TimeData[0];
                    byte h = TimeData[1];
                    DateTime? result = null;
                    try
                    {
                        if ((month > PocketCount) || (day > 31) || (h > 23) || (min > 59) || (sec > 59)) return null;
                        else result = new DateTime(2000 + year, month, day, h, min, sec, 0);
                    }
                    catch
                    {

                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Maps each block number to its RecordIndexer, numbered from 0 in load order.
        /// </summary>
        Dictionary<int, RecordIndexer> _Data = new Dictionary<int, RecordIndexer>();
        Dictionary<int, RecordIndexer> Data { get { return _Data; } set { _Data = value; } }

        /// <summary>
        /// With PacketArraySize 1000, index 2500 reads block 2 at position 500. Indexes outside
        /// 0..PacketCount-1 return null before any block is looked up.
        /// </summary>
        public MIRPacket GetPaket(int index)
        {
            int dicInd = index / RecordIndexer.PacketArraySize;
            int packetInd = index % RecordIndexer.PacketArraySize;
            if ((index >= 0) && (index < PacketCount)) return Data[dicInd].GetData()[packetInd];
            return null;
        }

        /// <summary>
        /// Names the temporary file of serialized packets; tempBr reads it back for each
        /// RecordIndexer, and the finalizer deletes it.
        /// </summary>
        string tempFileName;
        FileStream tempFs;
        BinaryReader tempBr;
        bool _CollectPackets = true;
        public bool CollectPackets
        {
            get { return _CollectPackets; }
            set { _CollectPackets = value; }
        }

        /// <summary>
        /// Closes the temporary stream and deletes its file; any failure here is swallowed.
        /// </summary>
        ~MirWithComm()
        {
            try
            {
                if (File.Exists(tempFileName))
                {
                    if (tempFs != null) tempFs.Close();
                    File.Delete(tempFileName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Skips invalid packet slots and every packet in a sector whose timestamp is not a valid
        /// date.
        /// </summary>
        public void Load(string fileName)
        {
            tempFileName = Path.GetTempFileName();
            tempFs = new FileStream(tempFileName, FileMode.Create);
            tempBr = new BinaryReader(tempFs);

            PacketCount = 0;
            int PacketDictCounter = 0;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                BinaryReader br = new BinaryReader(fs);
                bool ProgressUsing = Progress.Show("Чтение файла MIR", false, false);
                try
                {
                    GlobalUI.UI.DoEvents();
                    // Seconds are counted from 1 January of the year in which Load runs.
                    var refDate = new DateTime(DateTime.Now.Year, 1, 1, 0, 0, 0);
                    List<MIRPacket> packetsForSave = new List<MIRPacket>();
                    // A short final sector is ignored.
                    while (fs.Position < fs.Length)
                    {
                        float percent = (fs.Position / (float)fs.Length) * 100;
                        Progress.SetValue((int)percent);
                        // Cancelling stops reading. The partly filled last block is still
                        // written below, so counted packets can be fetched by GetPaket.
                        if (Progress.Canceling) break;
                        var byteSector = br.ReadBytes(SectorSize);
                        if (byteSector.Length < SectorSize) break;
                        Sector sector = new Sector(byteSector);
                        foreach (MIRPacket p in sector.Pockets)
                        {
                            if (p.CommState != CommState.Invalid)
                            {
                                if (sector.DateTime != null)
                                {
                                    if (!Serrials.Contains(p.SerialNum))
                                        Serrials.Add(p.SerialNum);

                                    p.date = sector.GetDate();
                                    // SecCount is added as a seconds offset to the sector's time.
                                    p.time = sector.GetTime((byte)p.SecCount);
                                    var diff = sector.DateTime.Value - refDate;
                                    int sec = (int)diff.TotalSeconds;
                                    p.DateTime = sector.DateTime.Value;
                                    // For example, a sector 3600 s after the reference with
                                    // SecCount 4 gives 3604.
                                    p.SecondsFromStart = sec + p.SecCount;

                                    if (CollectPackets)
                                    {
                                        packetsForSave.Add(p);
                                        // A full block is appended to the temporary file and
                                        // indexed by the offset where it starts.
                                        if (packetsForSave.Count == RecordIndexer.PacketArraySize)
                                        {
                                            // The file length before writing is the offset at
                                            // which this block begins.
                                            long adr = tempFs.Length;
                                            for (int i = 0; i < RecordIndexer.PacketArraySize; i++)
                                            {
                                                packetsForSave[i].Serrialize(tempFs);
                                            }
                                            // The indexer also gets the in-memory array, so reads
                                            // come from memory until that array is collected.
                                            Data.Add(PacketDictCounter, new RecordIndexer((uint)adr,tempBr,packetsForSave.ToArray()));
                                            packetsForSave.Clear();
                                            PacketDictCounter++;
                                        }

                                        PacketCount++;
                                    }

                                    // Fires for every valid dated packet, even when CollectPackets
                                    // is false.
                                    if (PacketLoaded != null) PacketLoaded(this, new MirPacketLoadedEventArgs(p, (int)percent));
                                }
                            }
                        }
                    }
                    // Writes the final partial block so its packets remain reachable through
                    // GetPaket.
                    if (packetsForSave.Count>0)
                    {
                        long adr = tempFs.Length;
                        for (int i = 0; i < packetsForSave.Count; i++)
                        {
                            packetsForSave[i].Serrialize(tempFs);
                        }
                        Data.Add(PacketDictCounter, new RecordIndexer((uint)adr, tempBr, packetsForSave.ToArray()));
                    }
                }
                finally
                {
                    if (ProgressUsing)
                        Progress.Close();
                }
            }
        }

        /// <summary>
        /// Carries the packet and the read progress in percent.
        /// </summary>
        public class MirPacketLoadedEventArgs : EventArgs
        {
            MIRPacket _Packet;
            public MirPacketLoadedEventArgs(MIRPacket p, int percent)
            {
                Packet = p;
                Percent = percent;
            }
            public MIRPacket Packet
            {
                get { return _Packet; }
                set { _Packet = value; }
            }
            int _Percent;
            public int Percent
            {
                get { return _Percent; }
                set { _Percent = value; }
            }
        }

        /// <summary>
        /// Writes a report named RegPaths.App plus the file name plus "_report.txt" in code page
        /// 1251, then starts a process with that file as its file name. Sectors without a valid
        /// date are only counted; their packets are not examined.
        /// </summary>
        public static void CheckFile(string fileName)
        {
            bool ProgressUsing = Progress.Show("Чтение MIR", false, false);
            string fileOut = RegPaths.App + Path.GetFileName(fileName) + "_report.txt";
            StringBuilder sb = new StringBuilder();
            try
            {
                using (StreamWriter sw = new StreamWriter(fileOut, false, Encoding.GetEncoding(1251)))
                {
                    using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        BinaryReader br = new BinaryReader(fs);
                        DateTime? lastGoodDate = null;
                        bool first = true;
                        int packetCount = 0;
                        List<int> serr = new List<int>();
                        int CountErrorSector = 0;
                        int CountErrorPacket = 0;
                        int CountErrorCounter = 0;
                        int lastCounter = 0;
                        int AllSectors = 0;
                        DateTime? lastDate = null;
                        DateTime? firstDate = null;

                        while (fs.Length > fs.Position)
                        {
                            Progress.SetValue(fs.Position, fs.Length);
                            var byteSector = br.ReadBytes(SectorSize);
                            if (byteSector.Length < SectorSize) break;
                            Sector sector = new Sector(byteSector);
                            AllSectors++;

                            DateTime? sdt = sector.DateTime;
                            if (sdt == null) CountErrorSector++;
                            // The first dated sector seeds the hourly grouping.
                            if (sdt != null && lastGoodDate == null) lastGoodDate = sdt;

                            if (sdt != null && lastGoodDate != null)
                            {
                                if (lastDate == null) lastDate = sdt;
                                if (firstDate == null) firstDate = sdt;

                                if (sdt < firstDate) firstDate = sdt;
                                if (sdt > lastDate) lastDate = sdt;

                                foreach (MIRPacket p in sector.Pockets)
                                {
                                    if (p.CommState != CommState.Invalid)
                                    {
                                        if (!serr.Contains(p.SerialNum)) 
                                            serr.Add(p.SerialNum);
                                    }
                                    else CountErrorPacket++;
                                    // Compares each packet's counter with the previous packet's,
                                    // valid or not and across sector borders; lastCounter starts
                                    // at 0.
                                    if (p.Counter == lastCounter) CountErrorCounter++;
                                    lastCounter = p.Counter;
                                }
                                // Counts all twelve slots, including invalid ones.
                                packetCount += sector.Pockets.Length;
                                
                                // A line is written for the first dated sector and again whenever
                                // a sector is at least an hour after the last reported one. Each
                                // line shows that sector's time and the slots counted since the
                                // previous line, this sector included.
                                if ((first) || ((sdt.Value - lastGoodDate.Value).TotalHours >= 1d))
                                {
                                    sb.AppendLine(StringExtentions.GetDateString(sdt.Value, false) + " " + packetCount.ToString());
                                    packetCount = 0;
                                    lastGoodDate = sdt;
                                    first = false;
                                }
                            }
                        }
                        sw.WriteLine(StringExtentions.GetDateString(false));
                        sw.WriteLine(Path.GetFileName(fileName));
                        // If no sector had a valid date, the dates are written as "-".
                        // An empty file gives a percentage of zero.
                        sw.WriteLine("Начало: " + (firstDate.HasValue ? StringExtentions.GetDateString(firstDate.Value, false) : "-"));
                        sw.WriteLine("Конец: " + (lastDate.HasValue ? StringExtentions.GetDateString(lastDate.Value, false) : "-"));
                        // The percentage uses integer division, so 3 bad sectors out of 40 gives
                        // 7.
                        sw.WriteLine("Нечитаемых секторов: " + CountErrorSector.ToString() + " (" + (AllSectors > 0 ? ((100 * CountErrorSector) / AllSectors) : 0).ToString() + " %)");
                        sw.WriteLine("Нечитаемых пакетов: " + CountErrorPacket.ToString());
                        sw.WriteLine("Одинаковых счётчиков: " + CountErrorCounter.ToString());
                        sw.Write("Номера: ");
                        foreach (int s in serr)
                        {
                            sw.Write(s.ToString() + " ");
                        }
                        sw.WriteLine();
                        sw.WriteLine();
                        sw.Write(sb.ToString());
                    }
                }
                Process aProc = new Process();
                aProc.StartInfo.FileName = fileOut;
                aProc.Start();
            }
            finally
            {
                if (ProgressUsing)
                    Progress.Close();
            }
        }

        /// <summary>
        /// Keeps one block's file offset so its packets can be dropped from memory and read back on
        /// demand.
        /// </summary>
        public class RecordIndexer
        {
            /// <summary>
            /// Static and shared by all indexers, it holds strong references to the last 100
            /// re-read arrays so they survive collection.
            /// </summary>
            static List<MIRPacket[]> Buffer = new List<MIRPacket[]>();
            const int BufferSize = 100;
            BinaryReader BR;
            WeakReference WeekData;

            uint _Adress;
            public uint Adress
            {
                get { return _Adress; }
                set { _Adress = value; }
            }
            public static int PacketArraySize = 1000;

            public RecordIndexer(uint adr, BinaryReader br, MIRPacket[] data)
            {
                BR = br;
                _Adress = adr;
                WeekData = new WeakReference(data);
            }

            public MIRPacket[] GetData()
            {
                MIRPacket[] toReturn;
                if (WeekData.IsAlive)
                {
                    toReturn = WeekData.Target as MIRPacket[];
                    if (toReturn != null) return toReturn;
                }

                // Reached only when the weak reference no longer holds the array, so the block is
                // re-read from the temporary file.
                BR.BaseStream.Seek(Adress, SeekOrigin.Begin);
                toReturn = new MIRPacket[PacketArraySize];
                // Stops at the end of the file, so a short final block leaves its trailing slots
                // null; GetPaket does not reach them because it checks PacketCount.
                for (int i = 0; i < PacketArraySize; i++)
                {
                    toReturn[i] = MIRPacket.Deserialize_(BR.BaseStream);
                    if (BR.BaseStream.Position == BR.BaseStream.Length) break;
                }
                Buffer.Add(toReturn);
                // Drops the oldest array once more than 100 are held.
                if (Buffer.Count > BufferSize) Buffer.RemoveAt(0);
                WeekData.Target = toReturn;
                return toReturn;
            }            
        }

        public event EventHandler<MirPacketLoadedEventArgs> PacketLoaded;
    }

    public class PacketCollection : List<MIRPacket>
    {

    }
}
