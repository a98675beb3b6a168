using System.Linq;
using System.IO;

namespace Brideno
{

    public class PhysHrzFlashReader : HrzFlashReader
    {
        MtPhysDataReader _reader = null;

        public override long Size
        {
            get { return _reader.ToTalSize; }
        }

        public override string ToString()
        {

            if (_reader != null)
            {
                return "Phys:" + _reader.DriveName;
            }
            return base.ToString();
        }

    #region HrzFlashReader members

        public override void Close()
        {
            if (_reader != null)
                _reader.Close();
        }

        public override byte[] Read(long adr, int size)
        {
            int numBytes;
            long blockStartAdr, adrInBlock;
            byte[] fullBlockData;

            byte[] result;
            if (_reader == null)
            { return null; }

            // Get the blocks of data
            if (adr % 1024 + size <= 1024)
            {
                numBytes = 1024;
            }
            else
            {
                numBytes = (int)(adr % 1024) + size;
            }

            // round address to block boundary
            blockStartAdr = (adr / 1024) * 1024;
            // get offset of actual start of data in block
            adrInBlock = adr - blockStartAdr;
            fullBlockData = (byte[])_reader.ReadData(blockStartAdr, numBytes);

            // check for null (indicates failed read)
            if (fullBlockData == null)
            {
                return null;
            }

            // Requests are read from the rounded-down block start (at least one whole block) and the
            // requested slice copied out, starting at the offset inside that block. For example, adr 1500 and size 100
            // reads block 1024..2047 and returns bytes 476..575 of it.
            if (size < numBytes)
            {
                result = new byte[size];
                for (int j = 0; j < size; j++)
                {
                    result[j] = fullBlockData[j + adrInBlock];
                }

                return result;
            }

            // Requests of 1024 bytes or more starting on a block boundary return the buffer as read,
            // since it begins at adr and holds exactly size bytes.
            return fullBlockData;
        }
    #endregion
    }

    public class FileFlashReader : HrzFlashReader
    {
        string fileName;
        BinaryReader fileReader;

        public override long Size
        {
            get { return fileReader.BaseStream.Length; }
        }

        public override string ToString()
        {
            if (fileName != null)
            {
                string s = Path.GetFileName(fileName);                
                // Path.GetFileName can return null, so an empty name is returned instead.
                return ((s == null) ? "" : s);
            }
            return base.ToString();
        }
        
    #region HrzFlashReader members

        public FileFlashReader(string fileName)
        {
            this.fileName = fileName;
            this.fileReader = new BinaryReader(File.OpenRead(fileName));
        }

        public override void Close()
        {
            if (fileReader != null)
                fileReader.BaseStream.Close();
        }

        public override byte[] Read(long adr, int size)
        {            
            if (fileReader != null)
            {
                // Setting Position and then reading means each call seeks on its own; a read near
                // the end returns fewer than size bytes, and an empty array past the end.
                fileReader.BaseStream.Position = adr;
                return fileReader.ReadBytes(size);
            }
 
            return null;
        }
        #endregion
    }
}
