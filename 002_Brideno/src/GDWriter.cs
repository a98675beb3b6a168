using System.Text;
using System.IO;

namespace Brideno
{
    /// <summary>
    /// Класс для записи файлов GDF
    /// <remarks>
    /// Для начала записи нового файла нужно создать экземпляр класса,
    /// Сконфигурировать заголовок (задав список параметров),
    /// Заполнив сценарии
    /// и записать данные
    /// </remarks>
    /// </summary>
    public class GDWriter : GDF
    {
        Stream Stream;

        public GDWriter()
        {
            // Depth is always channel 0, as a float at offset 0. GDFReader looks for it by this
            // name.
            Header.AddChanel("depth", GDFDataType.FLOAT, 0);
        }

        #region Write Frame
        /// <summary>
        /// Записывает одну запись данных
        /// </summary>
        /// <param name="data"></param>
        public void WriteFrame(byte[] data)
        {
            // The frame must be exactly the current header DataSize. Channels added after
            // WriteHeader make later frames fail this check.
            if (data.Length != Header.DataSize)
                throw new GDFException("Не совпадает размер данных");
            if (Stream == null)
                throw new GDFException("Файл не открыт");
            Stream.Write(data, 0, data.Length);
        }
        #endregion
        #region Close
        /// <summary>
        /// Закрывает файл GDF для записи
        /// </summary>
        public void Close()
        {
            if (Stream != null)
            {
                Stream.Flush();
                Stream.Close();
            }
        }
        #endregion
        #region WriteheaderFile
        /// <summary>
        /// Открывает GDF-файл с именем fileName для записи и записывает заголовок
        /// </summary>
        /// <param name="fileName">имя файла</param>
        public void WriteHeader(string fileName)
        {
            // FileMode.Create overwrites an existing file. The header must be final here, so
            // MakeScripts and all AddChanel calls come first.
            Stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            byte[] data = Header.GetBytes();
            Stream.Write(data, 0, data.Length);
        }
        #endregion
        #region Write GDF
        /// <summary>
        /// Записывает GDF-файл с именем fileName
        /// </summary>
        /// <param name="fileName">имя файла</param>
        public void Write(string fileName)
        {
            WriteHeader(fileName);
            foreach (byte[] d in Data)
                Stream.Write(d, 0, d.Length);
            Close();
        }
        #endregion
    }




}
