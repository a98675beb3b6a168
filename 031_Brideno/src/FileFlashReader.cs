/*
 * Serves flash memory contents from a file: the constructor opens the file and keeps it open, Size
 * gives the file length, Read seeks to an absolute offset and returns bytes, and Close releases
 * the stream.
 */
using System.IO;


namespace Brideno
{
    /// <summary>
    /// Читает из файла Flash память 
    /// </summary>
    public class FileFlashReader : HrzFlashReader
    {
        private string SelectedFile;
        private BinaryReader BinaryReader;

        public override long Size
        {
            get { return BinaryReader.BaseStream.Length; }
        }

        public override string ToString()
        {
            // Shows only the file name, without its directory.
            if (SelectedFile != null)
                return Path.GetFileName(SelectedFile);
            return base.ToString();
        }

        public FileFlashReader(string fileName)
        {
            SelectedFile = fileName;
            BinaryReader = new BinaryReader(File.OpenRead(fileName));
        }
        public override void Close()
        {
            if (BinaryReader != null)
                BinaryReader.BaseStream.Close();
        }
 
        public override byte[] Read(long adr, int size)
        {
            if (BinaryReader != null)
            {
                BinaryReader.BaseStream.Position = adr;
                // Near the end of the file this returns fewer than size bytes, and an empty array
                // past the end.
                return BinaryReader.ReadBytes(size);
            }
            return null;
        }
    }
}
