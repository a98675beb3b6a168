/*
 * Stores a set of curve records in one binary file, along with the acoustic wave parameters that
 * are packed into a 256-byte block. OldPlanshet creates all its curves up front. SaveToFile and
 * LoadFromFile then pass one shared stream to each curve in index order, so the file is the
 * curves' data laid end to end. Save reuses the file name remembered by the last load or save.
 * AcousticParams turns an interval into channel numbers and stores them after a presence byte at
 * offset 200.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Brideno
{
    public class OldPlanshet
    {

        /// <summary>
        /// Whatever array is assigned here must hold at least curvesCount non-null entries, because
        /// the save and load loops index it up to curvesCount rather than by its length.
        /// </summary>
        private OldCurve[] _Curves;

        public OldCurve[] Curves { get { return this._Curves; } set { _Curves = value; } }

        public string FileName
        {
            get
            {
                return this.FileName1;
            }
            set
            {
                this.FileName1 = value;
            }
        }

        /// <summary>
        /// Reads the expression of the last curve, at index 15. It depends on that curve existing
        /// and having been loaded.
        /// </summary>
        public string PriborName
        {
            get
            {
                return this.Curves[15].expression_vs;
            }
        }

        private string FileName1;

        /// <summary>
        /// Fixed at 16 in the constructor. It sets both the array size and the number of records
        /// read or written per file.
        /// </summary>
        private int curvesCount;

        public OldPlanshet()
        {
            this.curvesCount = 16;
            this.Curves = new OldCurve[this.curvesCount];
            for (int i = 0; i < this.curvesCount; i++)
            {
                this.Curves[i] = new OldCurve();
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file. The name is stored before the stream is
        /// opened, so a failed open still leaves it as the current name.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            this.FileName1 = fileName;
            FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            try
            {
                for (int i = 0; i < this.curvesCount; i++)
                {
                    this.Curves[i].Write(stream);
                }
            }
            finally
            {
                stream.Dispose();
            }
        }

        public void Save()
        {
            // Only a null name is rejected here. An empty name reaches FileStream, which throws.
            if (null == this.FileName)
            {
                throw new InvalidOperationException("Имя файла не определено");
            }
            else
            {
                this.SaveToFile(this.FileName);
            }
        }

        /// <summary>
        /// Each curve reads from where the previous one stopped, so curves must be read in the same
        /// order as they were written. A file that is too short fails partway through, leaving the
        /// earlier curves already overwritten.
        /// </summary>
        public void LoadFromFile(string fileName)
        {
            this.FileName = fileName;
            FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            try
            {
                for (int i = 0; i < this.curvesCount; i++)
                {
                    Curves[i].Read(stream);
                }
            }
            finally
            {
                if (null != stream)
                    stream.Dispose();
            }
        }

    }

    [Serializable]
    public class AcousticParams
    {
        public bool AkkDataPresent;

        private int _WaveStartChannel;

        public int WaveStartChannel
        {
            get
            {
                return this._WaveStartChannel;
            }
            set
            {
                if (this._WaveStartChannel == value)
                    return;
                this._WaveStartChannel = value;
            }
        }

        private int _WaveLengthChannel;

        public int WaveLengthChannel
        {
            get
            {
                return this._WaveLengthChannel;
            }
            set
            {
                if (this._WaveLengthChannel == value)
                    return;
                this._WaveLengthChannel = value;
            }
        }

        private int _Delta;

        public int Delta
        {
            get
            {
                return this._Delta;
            }
            set
            {
                if (this._Delta == value)
                    return;
                this._Delta = value;
            }
        }

        private int _WaveStartMks;

        public int WaveStartMks
        {
            get
            {
                return this._WaveStartMks;
            }
            set
            {
                if (this._WaveStartMks == value)
                    return;
                this._WaveStartMks = value;
            }
        }

        /// <summary>
        /// Integer division by Delta truncates, and a Delta of zero throws. For example, Delta 2,
        /// StartChanel 0, WaveBigin 0 and interval 7..15 give start channel 3 and length 4.
        /// </summary>
        public static AcousticParams FromInterval(Interval i, int Delta, int StartChanel, int WaveBigin)
        {
            return new AcousticParams()
            {
                WaveStartChannel = (short)(StartChanel + (i.Start - WaveBigin) / Delta),
                WaveLengthChannel = (short)((i.End - i.Start) / Delta),
                WaveStartMks = (short)(i.Start),
                Delta = (short)(Delta),
                AkkDataPresent = true
            };
        }

        public AcousticParams()
        {
        }

        /// <summary>
        /// The marker is read at offset 200 and must equal 1. Otherwise AkkDataPresent is set to
        /// false and the four Int16 fields are skipped.
        /// </summary>
        public AcousticParams(byte[] data)
        {
            MemoryStream stream = new MemoryStream(data);
            BinaryReader r = new BinaryReader(stream);
            stream.Seek(200, SeekOrigin.Begin);
            if (r.ReadByte() != 1)
            {
                this.AkkDataPresent = false;
                return;
            }
            this.WaveStartChannel = r.ReadInt16();
            this.WaveLengthChannel = r.ReadInt16();
            this.WaveStartMks = r.ReadInt16();
            this.Delta = r.ReadInt16();
            this.AkkDataPresent = true;
        }

        /// <summary>
        /// Returns a new 256-byte block each call. Fields beyond the unit string are written only
        /// when AkkDataPresent is true.
        /// </summary>
        public byte[] GetBytes(string edIzm)
        {
            byte[] data = new byte[256];
            MemoryStream stream = new MemoryStream(data);
            BinaryWriter bw = new BinaryWriter(stream);
            OldCurve.WriteShortString(edIzm, bw);
            if (!this.AkkDataPresent)
                return data;
            stream.Seek(200, SeekOrigin.Begin);
            bw.Write((byte)(1));
            bw.Write((short)this.WaveStartChannel);
            bw.Write((short)this.WaveLengthChannel);
            bw.Write((short)this.WaveStartMks);
            bw.Write((short)this.Delta);
            return data;
        }

    }

}
