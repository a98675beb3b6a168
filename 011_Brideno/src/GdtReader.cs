using System;
using System.IO;


namespace Brideno
{

    // Класс для чтения файлов в формате GDT.
    public class GDTReader:Brideno.GDT 
    {
        /// <summary>
        /// _params and _dataSize back Params and DataSize. Both public getters return defaults
        /// instead of these fields.
        /// </summary>
        GDT.GDTParams _params;
        int _dataSize;
        int _dataCount;
        // Имя файла для чтения параметров.
        string _paramFileName;
        // Имя файла для чтения данных.
        string _dataFileName;

        /// <summary>
        /// _dataReader reads from _dataStream, so both share one position in the data file.
        /// </summary>
        FileStream _dataStream;
        BinaryReader _dataReader;

        // Информация о записи.
        public GDT.GDTInfo Info;
        public string FileName{get{ return null;}}
        // Объём данных в кадре записи.
        public int DataSize{get{ return 0;}}
        // Количество кадров в записи.
        public int DataCount{get{ return 0;}}
        // Тип записи.
        public string Type{get{ return null;}}
        // Параметры записи.
        public GDT.GDTParams Params{get{ return default(GDT.GDTParams);}}

        // Открыть файл
        public GDTReader(string fileName) {}

        // A - scan
        public short[] ReadAcWave() {return null;}

        // Прочитать данные из файла.
        public byte[] GetData(int index) {return null;}

        public byte[] GetSwapedUint16Data() {return null;}

        public byte[] GetFloatData(byte[] nullValueBytes) {return null;}

        /// <summary>
        /// The depth argument is not used here, and the method always returns null.
        /// </summary>
        public byte[] GetDataForGDF(double Depth) {return null;}

        public byte[] GetDataForLIS(double Depth, float nullValue) {return null;}

        public ushort GetUInt16() {return 0;}

        public void OpenArray() {}

        /// <summary>
        /// Always returns 0 for any depth.
        /// </summary>
        public float GetData(double depth) {return 0;}


        public void CloseArray() {}
    }
}
