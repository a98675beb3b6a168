/*
 * Holds the state of one device reader, which recognises a flash dump and a second "Metr" dump,
 * keeps each buffer and builds a status report from them. IsFlash validates a buffer's header byte
 * and name, then stores the buffer, reads the serial number into Num and sets FlashLoaded;
 * subclasses supply Name, ISMetr and usually StartOffset. The Read helpers and CheckCRC all take
 * offsets relative to StartOffset. SetConsts loads a constants file, lets the subclass overload
 * fill it, and saves it back, keyed by Num.
 */
using Brideno;
using System;
using System.IO;
using System.Text;
using Brideno.Registration;

namespace Brideno.Plugins
{
	/// <summary>
	/// Only subclasses can create instances, because the constructor is protected; they must
	/// provide Name, NumCh and ISMetr.
	/// </summary>
	public abstract class Drameno38Reader
	{
		private string num;
		private bool flashLoaded;
        private bool metrLoaded;
        private byte[] dataFlash;
		private byte[] dataMetr;
		
       public abstract string NumCh{get;}
        public abstract string Name{get;}
        public abstract bool ISMetr(byte[] buf);


        
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string Report()
        {
            // The report is Name, then a flash line (a looked-up text plus Num, or another text
            // when no flash is loaded), then a line chosen by MetrLoaded.
            StringBuilder report = new StringBuilder(Name);
            if (FlashLoaded)
            {
                report.Append(GetText(20850) + Num);
            }
            else
            {
                report.Append(GetText(83982));
            }

            report.AppendLine();
            if (MetrLoaded)
            {
                report.AppendLine(GetText(8870));
            }
            else
            {
                report.AppendLine(GetText(84042));
            }

            return report.ToString();
        }


        public string Num
		{
           
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return num;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                num = value;
            }
        }
		
		
		
		public bool FlashLoaded
		{

			
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return flashLoaded;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				flashLoaded = value;
			}
		}
		
		
		
		public bool MetrLoaded
		{

			
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return metrLoaded;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				metrLoaded = value;
			}
		}
		
		
		
		public byte[] DataFlash
		{

			
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return dataFlash;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				dataFlash = value;
			}
		}
		
		
		
		public byte[] DataMetr
		{

			
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return dataMetr;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				dataMetr = value;
			}
		}
		
		


        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CheckCRC(byte[] buf)
        {
            // The byte just before the header byte gives the word count. With count = 3, five
            // little-endian words are read from StartOffset - 2; the first also holds the count
            // byte and the header byte. buf must be at least StartOffset - 1 bytes long.
            int count = buf[StartOffset - 2];
            ushort[] words = new ushort[count + 2];
            BinaryReader reader = new BinaryReader(new MemoryStream(buf));
            reader.BaseStream.Position = StartOffset - 2;
            for (int i = 0; i < count + 2; i++)
            {
                // A word is read only while two bytes remain, so words past the end of the buffer
                // stay zero.
                if (reader.BaseStream.Length - reader.BaseStream.Position > 1L)
                {
                    words[i] = reader.ReadUInt16();
                }
            }

            ushort crc = 0;
            // Words 0 to count are XORed and compared with the last word. With count = 3, that is
            // words 0 to 3 against word 4.
            for (int i = 0; i < count + 1; i++)
            {
                crc ^= words[i];
            }

            return crc == words[words.Length - 1];
        }
		
		public int NunInt
		{

			
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				// Returns 0 when Num is null or not a whole number, because TryParse fails and
				// leaves result at 0.
				int result = 0;
				int.TryParse(Num, out result);
				return result;
			}
		}

        /// <summary>
        /// Sets the constants file name used by SetConsts. It defaults to Name, so subclasses can
        /// override it to use a different file.
        /// </summary>
        public virtual string Reg3Name
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return Name;
            }
        }


        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected void SetCnt(ConstantsCollection col, string curve, string[] cntNames, params double[] vals)
        {
            // Pairs cntNames[i] with vals[i], so vals needs at least as many entries as cntNames.
            // Num must be set before this call, since Num.ToString() gives the key the curve is
            // stored under.
            CurveConstants curveConstants = new CurveConstants(curve);
            for (int i = 0; i < cntNames.Length; i++)
            {
                curveConstants.Collection.Add(new Constant(cntNames[i], vals[i]));
            }

            col.SetCurveConstants(Num.ToString(), curveConstants);
        }


        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetConsts()
        {
            ConstantsCollection collection;
            // The path is the constants folder, then Reg3Name, then a looked-up suffix.
            string path = RegPaths.ConstPath + Reg3Name + GetText(11142);
            // Loading an existing file keeps entries saved under other keys. The overload only
            // adds or replaces the curves for this reader's Num before the file is saved back.
            if (File.Exists(path))
            {
                collection = ConstantsCollection.FromFile(path);
            }
            else
            {
                collection = new ConstantsCollection();
            }

            SetConsts(collection);
            collection.Save(path);
        }


        
        /// <summary>
        /// Does nothing in this class, so unless a subclass overrides it, SetConsts saves the
        /// collection unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual void SetConsts(ConstantsCollection col)
        {
        }
		
		/// <summary>
		/// All Read helper offsets are added to this value. The two bytes just before it are the
		/// header that CheckCRC and IsFlash read.
		/// </summary>
		public virtual int StartOffset
		{

			
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return 80;
			}
		}


        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public virtual bool IsFlash(byte[] buf)
        {
            // The low four bits of the byte just before the data must equal 2. With StartOffset
            // 80, that is byte 79.
            if ((buf[StartOffset - 1] & 15) != 2)
            {
                return false;
            }

            // The 32 bytes at data offset 32 (16 UTF-16 chars, bytes 112 to 143 when StartOffset
            // is 80) must match Name after trimming.
            if (ReadUnicodeString(buf, 32, 32) != Name)
            {
                return false;
            }

            // The buffer, number and flag are set only after both checks pass, so a rejected
            // buffer leaves any earlier flash state unchanged.
            DataFlash = buf;
            Num = ReadString(buf, 16, 12);
            FlashLoaded = true;
            return true;
        }


        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ReadUnicodeString(byte[] buf, int offset, int sizeBytes)
        {
            // Trim() does not strip '\0', so the second Trim removes the NUL padding of a
            // fixed-size field.
            return Encoding.Unicode.GetString(buf, offset + StartOffset, sizeBytes).Trim().Trim('\0');
        }


        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string ReadString(byte[] buf, int offset, int sizeBytes)
        {
            // Decodes single-byte text with code page 1251, so sizeBytes equals the character
            // count.
            return Encoding.GetEncoding(1251).GetString(buf, offset + StartOffset, sizeBytes).Trim().Trim('\0');
        }


        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public float ReadSingleKoef(byte[] buf, int offset)
        {
            // Reads a 4-byte little-endian float at offset + StartOffset. The buffer must hold
            // four bytes there.
            BinaryReader reader = new BinaryReader(new MemoryStream(buf));
            reader.BaseStream.Position = offset + StartOffset;
            return reader.ReadSingle();
        }


        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public double ReadDoubleKoef(byte[] buf, int offset)
        {
            // Same as ReadSingleKoef, but reads an 8-byte double.
            BinaryReader reader = new BinaryReader(new MemoryStream(buf));
            reader.BaseStream.Position = offset + StartOffset;
            return reader.ReadDouble();
        }
		
		
		[System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected Drameno38Reader()
        {
        }


        
        /// <summary>
        /// Returns the string registered under id through
        /// HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95. Every piece of user-visible text in
        /// this class comes from here.
        /// </summary>
        private static string GetText(int id)
        {
            return (string)HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
        }
    }
}
