namespace Brideno
{
    /// <summary>
    /// Reads through MtPhysDataReader in whole 1024-byte sectors and trims the result to the
    /// requested bytes.
    /// </summary>
    public class PhysHrzFlashReader : HrzFlashReader
    {
        MtPhysDataReader MtPhysDataReader;

        public override long Size
        {
            get { return MtPhysDataReader.ToTalSize; }
        }

        public override string ToString()
        {
            if (MtPhysDataReader != null)
                return "Диск " + MtPhysDataReader.DriveName;
            return base.ToString();
        }

        public PhysHrzFlashReader(MtPhysDataReader reader) 
        {
            MtPhysDataReader = reader;
        }

        public override void Close()
        {
            if (MtPhysDataReader != null)
                MtPhysDataReader.Close();
        }

        /// <summary>
        /// Example: adr 1500, size 600 gives sector start 1024, offset 476, and 476+600=1076
        /// exceeds 1024, so 2048 bytes are read.
        /// </summary>
        public override byte[] Read(long adr, int size)
        {
            if (MtPhysDataReader != null)
            {
                int RealSize = (size + 1023) / 1024 * 1024;

                // Только по 1024
                if (size < 1024)
                    RealSize = 1024;

                // Начало сектора 
                long RealAdr = (adr / 1024) * 1024;
                // Начальное смещение относительно начала
                long at = adr - RealAdr;

                // Читаемый блок должен покрывать весь запрошенный диапазон
                if (at + size > RealSize)
                    RealSize = (int)((at + size + 1023) / 1024 * 1024);

                // When size is already a multiple of 1024 and fits, the raw block is returned
                // untrimmed.
                byte[] Mass = MtPhysDataReader.ReadData(RealAdr, RealSize);

                // Если добирали до 1024 то вернуть только  aize
                if (Mass != null && size < RealSize)
                {
                    // Copies size bytes starting at offset at inside the sector-aligned block.
                    byte[] Mass1 = new byte[size];
                    for (int i = 0; i < size; i++)
                        Mass1[i] = Mass[(int)(at + i)];

                    return Mass1;
                }

                return Mass;
            }
            // Returns null when no underlying reader was supplied.
            return null;
        }
    }
}
