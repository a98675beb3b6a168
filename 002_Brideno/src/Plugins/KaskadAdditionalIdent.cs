/*
 * Describes one extra identification query for a tool and decodes its reply. The attributes expose
 * the settings in a property grid. GetIdCmd formats the query text from the command, the reply
 * size and the poll time. ReadNum and ReadMnem copy WordCount reply words, starting at a given
 * index, into a byte stream and read fixed byte positions from it. Both readers share one static
 * pattern that checks the mnemonic.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Brideno.Plugins
{
	public class KaskadAdditionalIdent : IHasName
	{
		string name;
		int toolAdr;
		int idCmd;
		int t;
		int header;
		int headerOffset;
		int snOffset;
		bool readMnem;
		static Regex r;

		[GDisplayName( "Название" )]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}


		[TypeConverter( typeof( IntHexTypeConverter ) )]
		[GDisplayName( "Адрес модуля" )]
		public int ToolAdr
		{
			get { return toolAdr; }
			set { toolAdr = value; }
		}


		[TypeConverter( typeof( IntHexTypeConverter ) )]
		[GDisplayName( "Команда идентификации" )]
		public int IDCmd
		{
			get { return idCmd; }
			set { idCmd = value; }
		}


		[GlobalizedCategory( "Опрос" )]
		[GDisplayName( "Количество слов в ответе" )]
		public int WordCount
		{
			// Word and byte counts are one stored value: the default 132 bytes gives 66 words, and
			// an odd ByteCount such as 133 still reports 66.
			get { return ByteCount / 2; }
			set { ByteCount = value * 2; }
		}


		int bc;
		[GDisplayName( "Кол-во байт в ответе" )]
		[Browsable( false )]
		public int ByteCount
		{
			get { return bc; }
			set { bc = value; }
		}
		/// <summary>
		/// Defaults are a 132-byte reply, a 100 ms poll and a serial number at byte 50.
		/// </summary>
		public KaskadAdditionalIdent()
		{
			bc = 132;
			t = 100;
			snOffset = 50;
		}


		[GDisplayName( "Длительность опроса, мс" )]
		public int Time
		{
			get { return t; }
			set { t = value; }
		}


		[TypeConverter( typeof( IntHexTypeConverter ) )]
		[GlobalizedCategory( "Идентификация" )]
		[GDisplayName( "Заголовок кадра идентификации" )]
		public int IDHeader
		{
			get { return header; }
			set { header = value; }
		}


		[GlobalizedCategory( "Идентификация" )]
		[GDisplayName( "Смещение слова с заголовком идентификации, слов" )]
		public int IDHeaderOffset
		{
			get { return headerOffset; }
			set { headerOffset = value; }
		}


		[GDisplayName( "Смещение слова с серийным номером, байт" )]
		[GlobalizedCategory( "Идентификация" )]
		public int SNOffset
		{
			get { return snOffset; }
			set { snOffset = value; }
		}


		[GlobalizedCategory( "Идентификация" )]
		[TypeConverter( typeof( BooleanTypeConverter ) )]
		[GDisplayName( "Считывать мнемонику" )]
		public bool DoReadMnem
		{
			get { return readMnem; }
			set { readMnem = value; }
		}
		bool saveNum = true;
		[GlobalizedCategory( "Идентификация" )]
		[TypeConverter( typeof( BooleanTypeConverter ) )]
		[GDisplayName( "Сохранять номер модуля" )]
		public bool SaveModuleNum
		{
			get { return saveNum; }
			set { saveNum = value; }
		}
		public override string ToString()
		{
			return Name;
		}
		public string GetIdCmd()
		{
			// With IDCmd=0x1A, 66 words and 100 ms the result is "0.001a,66,100,". The command is
			// four lowercase hex digits and the text ends with a comma.
			return ( 0 ).ToString() + "." + IDCmd.ToString( "x4" ) + "," + WordCount.ToString() + "," + Time.ToString() + ",";
		}

		static KaskadAdditionalIdent()
		{
			// The pattern is a digit 3 followed by three Latin letters. Because it is tested on
			// exactly four characters, the whole string must have that shape.
			r = new Regex( "3[A-Za-z][A-Za-z][A-Za-z]" );
		}
		public string ReadNum( ushort[] data, int offset )
		{
			MemoryStream ms = new MemoryStream();                              // прочитанное нами сначала все вывалим в поток памяти
			{
				BinaryWriter bw = new BinaryWriter( ms );
				// BinaryWriter stores each ushort low byte first, so byte 2k of the stream is the
				// low byte of word offset+k. The data array must hold at least offset+WordCount
				// elements.
				for ( int i = 0; i < WordCount; i++ )                           // в поток памяти
					bw.Write( data[ i + offset ] );
			}
			BinaryReader br = new BinaryReader( ms );
			// The number is read four bytes past SNOffset: the default 50 reads bytes 54–55, which
			// is word 27 after offset. A reply shorter than that makes ReadUInt16 throw instead of
			// returning.
			ms.Position = SNOffset + 4;                                        // смещаемся до начала серии
			ushort num = br.ReadUInt16();                                      // читаем номер
			return num.ToString();
		}


		public string ReadMnem( ushort[] data, int offset )
		{
			MemoryStream ms = new MemoryStream();                              // прочитанное нами сначала все вывалим в поток памяти
			{                                                                  // это для того, чтоб потом прочитать как строку
				BinaryWriter bw = new BinaryWriter( ms );
				for ( int i = 0; i < WordCount; i++ )                           // в поток памяти
					bw.Write( data[ i + offset ] );
			}
			// Byte 36 is word 18 after offset. The four bytes read here are words 18 and 19, each
			// low byte first.
			int pos = 36;                                                      // смещение на 5-е слово - начало фрагмента с мнемоникой
			BinaryReader br = new BinaryReader( ms );
			// At least 40 bytes are needed, meaning WordCount of 20 or more. Otherwise no mnemonic
			// is reported.
			if ( ms.Length < pos + 4 )                                         // перед началом чтения надо убедиться, что есть хотя бы 
				return null;                                                   // хотя бы 4 байта - длина одной строки
			ms.Position = pos;                                                 // устанавливаем поток на позицию чтения информационного слова
			// ASCII decoding turns any byte above 127 into '?', so such a reply cannot match.
			string str = Encoding.ASCII.GetString( br.ReadBytes( 4 ) ).ToUpper(); // собственно читаем 4 байта из потока памяти, т.е. очередное инфо слово
			if ( r.IsMatch( str ) )                                            // если нашлась мнемоника
				return str;                                                    // ее и возвращаем
			return null;
		}

	}
}
