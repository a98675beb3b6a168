namespace Brideno.Registrators.Horiz
{
    /// <summary>
    /// Sector and cluster layout of one volume, filled in by its users; sizes are in sectors.
    /// </summary>
    public class _FATFS
    {
        public ushort s_size;
        public byte c_size;
        public ushort r_size;
        public byte n_fats;
        public uint sects_fat;
        public uint fat_base;
        public uint dirbase;
        public uint database;
        public uint partition_begin;
        public uint total_sectors;

        public uint GetDirAddress()
        {
            return this.Get_LBA_Address(this.dirbase);
        }

        /// <summary>
        /// Преобразование реального номера кластера для внутреннего представления файловой системы
        /// </summary>
        /// <param name="lcluster_number">Реальный адрес кластера</param>
        /// <returns>Адрес в структуре файловой системы</returns>
        public uint Get_LBA_Address(uint lcluster_number)
        {
            return this.database + (lcluster_number - this.dirbase) * this.c_size;
        }
    }
}
