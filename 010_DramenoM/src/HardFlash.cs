/*
 * Parses a device description block. It reads fixed fields (length, type, serial string, date,
 * name, two codes, sizes), then 8-byte mnemonic entries up to the declared length, and up to two
 * length-prefixed byte blocks stored after it. The object also holds runtime state filled in
 * elsewhere, such as address, command descriptions, partial-buffer and frame-rate counters and the
 * last command status. SavePlt turns the mnemonics into a Planshet file.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace DramenoM
{
    public class HardFlash
    {
        public void SavePlt(string path,string perf)
        {
            Planshet pl = new Planshet();
            int indx = 1;
            // Each mnemonic becomes a curve whose expression is perf plus the lowercased mnemonic,
            // plus a channel named kb1, kb2 and so on in list order; RecPoint is divided by 1000.
            foreach (HardFlashMnemInfo nfo in Mnems)
            {
                LineCurve line = new LineCurve()
                {
                    Name=nfo.Mnem,
                    Mnemonic=nfo.Mnem,
                    RecordPoint=(decimal)nfo.RecPoint/1000,
                    Expression=perf+nfo.Mnem.ToLower()
                };
                pl.Curves.Add(line);
                pl.Channels.Add(new ChanelInfo(line.Expression, "kb" + indx++));
            }
            pl.Roads.AddRoad(8);
            // Saved as Name plus ".planshet" in the given folder.
            pl.Save(Path.Combine(path, Name + ".planshet"));
        }

        public override string ToString()
        {
            return string.Format("{0}\r\n№ {1}\r\n{2}-{3}-{4}\r\nТип: {5} Адрес: {6}",
                Name,DeviceNumber,Day.ToString("00"),Month.ToString("00"),Year,DeviceType,Adress
                );
        }

        public static string ReadStr(BinaryReader br, int size)
        {            
            // Advances size bytes (fewer at stream end) and trims only trailing NULs.
            return Encoding.ASCII.GetString(br.ReadBytes(size)).TrimEnd('\0');            
        }

        public HardFlash(byte[] arr)
        {
            MemoryStream ms = new MemoryStream(arr);
            BinaryReader br = new BinaryReader(ms);
            HardLength = br.ReadUInt16();
            DeviceType = br.ReadUInt16();
            DeviceNumber = ReadStr(br, 12);
            Day = br.ReadByte();
            Month = br.ReadByte();
            Year = br.ReadUInt16();
            Name = ReadStr(br, 16);
            Code = ReadStr(br, 6);
            DecNumber = ReadStr(br, 6);
            br.ReadBytes(28);
            LenMM = br.ReadUInt16();
            TechSize = br.ReadUInt16();
            DataDize = br.ReadUInt32();
            byte hz = br.ReadByte();

            List<HardFlashMnemInfo> mnems = new List<HardFlashMnemInfo>();
            // The fixed fields end at offset 85; entries are read while a whole 8-byte entry still
            // fits before HardLength, and invalid ones are consumed but dropped.
            while (ms.Position <= HardLength-8)
            {
                HardFlashMnemInfo mi = new HardFlashMnemInfo(br);
                if (mi.Valid)
                    mnems.Add(mi);
            }

            Mnems = mnems.ToArray();

            // A block may follow HardLength whose first word is its own length, prefix included,
            // since reading restarts at HardLength; it is kept only if it fits inside the array.
            if (HardLength < ms.Length - 3)
            {
                ms.Position = HardLength;
                int active_dt = br.ReadUInt16();

                if (HardLength + active_dt < ms.Length)
                {                    
                    ms.Position = HardLength;
                    PrmFlash = br.ReadBytes(active_dt);
                }

                // Example: HardLength 200 and active_dt 50 put PrmFlash at bytes 200 to 249 and
                // the second block's length word at 250.
                int active_end = active_dt + HardLength;

                if (HardLength < active_end - 3 && active_end < ms.Length - 3)
                {
                    ms.Position = active_end;
                    int rec_dt = br.ReadUInt16();
                    // ClbFlash likewise includes its length word and is kept only when it ends
                    // before the array does.
                    if (HardLength + active_dt + rec_dt < ms.Length)
                    {
                        ms.Position = active_end;
                        ClbFlash = br.ReadBytes(rec_dt);
                    }
                    
                }

            }
        }

        public int Adress { get; set; }
        public int HardLength { get; set; }
        public int DeviceType { get; set; }
        public string DeviceNumber { get; set; }

        public int Day { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string DecNumber
        {
            get; set;
        }

        public int LenMM { get; set; }
        public int TechSize { get; set; }
        public uint DataDize { get; set; }
        
        public HardFlashMnemInfo[] Mnems { get; set; }

        public ushort[] PartialBuffer { get; set; }

        public int PartialBufferIndex { get; set; }

        public bool PartialBufferStarted { get; set; }

        public List<int> PartsReceived { get; set; }

        public Brideno.Plugins.FpsStat FpsStat { get; } = new Brideno.Plugins.FpsStat();

        public int FrameCountPerBlock { get; set; }

        public int FrameCounter { get; set; }

        public double FramesPerSecond { get; set; }

        public DramenoCmdDesc[] Commands { get; set; }

        public byte[] PrmFlash { get; set; }
        public byte[] ClbFlash { get; set; }

        public int LastComandCode { get; set; }
        public int LastComandState { get; set; }


    }
}
