using System.IO;

namespace PrivaVio
{
    /// <summary>
    /// The tool's status block (block 0 of its memory, registration type 200): little-endian words in
    /// the order they are listed; a block that ends early leaves the rest 0.
    /// </summary>
    public class PDI
    {
        public PDI(byte[] data)
        {
            var r = new BinaryReader(new MemoryStream(data ?? new byte[0]));
            TeletypeVersion = Next(r);
            TeletypeType = Next(r);
            TeletypeSubtype = Next(r);
            NumberError = Next(r);
            VerSoft = Next(r);
            BitStart = Next(r);
            FreeMemDflt = Next(r);
            LoggerRegEvents = Next(r);
            TempLowWarning = Next(r);
            TempHighWarning = Next(r);
            VoltLowWarning = Next(r);
            VoltHighWarning = Next(r);
            GravityMax = Next(r);
            GravityZero = Next(r);
            SelectedCurveType = Next(r);
            SelectedCurveNum = Next(r);
            SummaryMemory = Next(r);
            Status = Next(r);
            ErrorBlocks = Next(r);
            LightOn = Next(r);
            Countdown = Next(r);
            Joystick = Next(r);
            Oz = Next(r);
            cs = Next(r);
            k = Next(r);
            Strain = Next(r);
            Temperature = Next(r);
            Voltage = Next(r);
            TurboMode = Next(r);
            ReglamentReadingsMemoryFull = Next(r);
            ServiceReadingsMemoryFull = Next(r);
            EventReadingsMemoryFull = Next(r);
            SunTempKoef = Next(r);
            SunNoPres_Umin = Next(r);
            SunNoPres_Umax = Next(r);
            SunWithPres_Umin = Next(r);
            SunWithPres_Umax = Next(r);
            Tekull = Next(r);
        }

        static int Next(BinaryReader r)
        {
            return r.BaseStream.Position + 2 <= r.BaseStream.Length ? r.ReadUInt16() : 0;
        }

        public int TeletypeVersion { get; }
        public int TeletypeType { get; }
        public int TeletypeSubtype { get; }
        public int NumberError { get; }
        public int VerSoft { get; }
        public int BitStart { get; }
        public int FreeMemDflt { get; }
        public int LoggerRegEvents { get; }
        public int TempLowWarning { get; }
        public int TempHighWarning { get; }
        public int VoltLowWarning { get; }
        public int VoltHighWarning { get; }
        public int GravityMax { get; }
        public int GravityZero { get; }
        public int SelectedCurveType { get; }
        public int SelectedCurveNum { get; }
        public int SummaryMemory { get; }
        public int Status { get; }
        public int ErrorBlocks { get; }
        public int LightOn { get; }
        public int Countdown { get; }
        public int Joystick { get; }
        public int Oz { get; }
        public int cs { get; }
        public int k { get; }
        public int Strain { get; }
        public int Temperature { get; }
        public int Voltage { get; }
        public int TurboMode { get; }
        public int ReglamentReadingsMemoryFull { get; }
        public int ServiceReadingsMemoryFull { get; }
        public int EventReadingsMemoryFull { get; }
        public int SunTempKoef { get; }
        public int SunNoPres_Umin { get; }
        public int SunNoPres_Umax { get; }
        public int SunWithPres_Umin { get; }
        public int SunWithPres_Umax { get; }
        public int Tekull { get; }

        public string TeletypeVersionString => TeletypeVersion.ToString();
        public string TeletypeTypeString => TeletypeType.ToString();
        public string TeletypeSubtypeString => TeletypeSubtype.ToString();
    }
}
