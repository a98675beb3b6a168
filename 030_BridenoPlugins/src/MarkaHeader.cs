/*
 * Holds the descriptive data entered for a logging run and turns it into a fixed-layout binary
 * header. The public properties wrap private fields and carry System.ComponentModel attributes
 * that group and order them in a property editor. MarkaGains and MarkaWindows are kept as nested
 * objects that the editor does not show. GetHeader reads these values and the gains in MarkaGains,
 * then writes fixed-width text fields and a few binary numbers into a MemoryStream, choosing the
 * fields by its flags. Each string field goes through RecWritef, so it takes exactly its stated
 * number of bytes and the offsets of later fields depend only on the flags.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using Brideno;

namespace Brideno.Plugins
{
	/// <summary>
	/// Overrides the XmlSerrializedObject members with an empty caption, an empty filter and an
	/// empty directory, and a CreateNew that returns the instance itself.
	/// </summary>
	public class MarkaHeader:XmlSerrializedObject
	{
		/// <summary>
		/// The constructor sets this plain public field to 1024, and GetHeader writes it as an
		/// unsigned 16-bit value.
		/// </summary>
		public int ChannelNum;

		/// <summary>
		/// The constructor sets each string backing field to an empty string, so GetHeader can read
		/// its Length and pad it without a null check.
		/// </summary>
		private string _НомерСкважины;
		private string _Площадь;
		private string _Регион;
		private string _ДиаметрДолота;
		private bool _Обсадка;
		private string _ПлотностьПромЖидкости;
		private string _ВнешнийДиаметрОбс;
		private string _ВнутреннийДиаметрОбс;
		private string _ПлотностьМатериалаОбсадной;
		private string _ПлотностьЦементногоКамня;
		private string _ПлотностьБуровогоРствора;
		private string _ПлотностьГлинистойКорки;
		private string _ОператорФИО;
		private string _НомерГКС;
		private decimal _ГКСсмещение;
		private string _НомерИНГКС;
		private decimal _ИНГКСсмещение1;
		private decimal _ИНГКСсмещение1122;
		private string _Комментарий;
		private int _Время;
		/// <summary>
		/// Both nested objects are created in the constructor, and GetHeader reads only the gain
		/// values from _markaGains.
		/// </summary>
		private MarkaGains _markaGains;
		private MarkaWindows _markaWindows;

		[Category("1. Информация по скважине"), GDisplayName("№ скважины "),PropertyOrder(10)]
		public string WellNum 
		{ get{ return _НомерСкважины; } set{ _НомерСкважины=value; } }

		[Category("1. Информация по скважине"), GDisplayName("Площадь "),PropertyOrder(20)]
		public string Field 
		{ get{ return _Площадь; } set{ _Площадь=value; } }

		[Category("1. Информация по скважине"), GDisplayName("Регион"),PropertyOrder(30)]
		public string Region 
		{ get{ return _Регион; } set{ _Регион=value; } }

		[Category("1. Информация по скважине"), GDisplayName("Диаметр долота, мм "),PropertyOrder(40)]
		public string DiamDol 
		{ get{ return _ДиаметрДолота; } set{ _ДиаметрДолота=value; } }

		/// <summary>
		/// GetHeader writes this flag as the character '1' or '0'.
		/// </summary>
		[Category("1. Информация по скважине"), GDisplayName("Обсадка"),TypeConverterAttribute(typeof(BooleanTypeConverter)),PropertyOrder(50)]
		public bool Obsadka 
		{ get{ return _Обсадка; } set{ _Обсадка=value; } }

		[Category("1. Информация по скважине"), GDisplayName("Плотность промывочной жидкости, г/см3 "),PropertyOrder(60)]
		public string PlotProm 
		{ get{ return _ПлотностьПромЖидкости; } set{ _ПлотностьПромЖидкости=value; } }

		[Category("1. Информация по скважине"), GDisplayName("Внешний диаметр обсадной трубы, мм"), PropertyOrder(70)]
		public string VneshD 
		{ get{ return _ВнешнийДиаметрОбс;} set{ _ВнешнийДиаметрОбс=value; } }

		[Category("1. Информация по скважине"), GDisplayName("Внутренний диаметр обсадной трубы, мм "),PropertyOrder(80)]
		public string VnutrD 
		{ get{ return _ВнутреннийДиаметрОбс; } set{ _ВнутреннийДиаметрОбс = value; } }

		[Category("1. Информация по скважине"), GDisplayName("Плотность материала обсадной трубы, г/см3 "), PropertyOrder(90) ]
		public string PlotMat 
		{ get{ return _ПлотностьМатериалаОбсадной; } set{ _ПлотностьМатериалаОбсадной = value; } }

		[Category("1. Информация по скважине"), GDisplayName("Плотность цементного камня, г/см3 "), PropertyOrder(100)]
		public string PlotCem 
		{ get{ return _ПлотностьЦементногоКамня; } set{ _ПлотностьЦементногоКамня = value; } }

		[Category("1. Информация по скважине"), GDisplayName("Плотность бурового раствора, г/см3  "),PropertyOrder(110)]
		public string PlotBur 
		{ get{ return _ПлотностьБуровогоРствора; } set{ _ПлотностьБуровогоРствора = value; } }

		[Category("1. Информация по скважине"), GDisplayName("Плотность глинистой корки, г/см3 "),PropertyOrder(120)]
		public string PlotGlin 
		{ get{ return _ПлотностьГлинистойКорки; } set{ _ПлотностьГлинистойКорки = value; } }

		[Category("2. Информация об операторе"), GDisplayName("Ф.И.О. оператора "), PropertyOrder(110)]
		public string Oper 
		{ get{ return _ОператорФИО; } set{ _ОператорФИО = value; } }

		[Category("3. ГКС"), GDisplayName("Номер прибора")]
		public string GKSNum 
		{ get{ return _НомерГКС; } set{ _НомерГКС = value; } }

		/// <summary>
		/// GetHeader writes this offset, like the INGKS offsets, cut or padded to 5 characters.
		/// </summary>
		[Category("3. ГКС"), GDisplayName("Смещение, м"),  TypeConverter(typeof(NormDecimalConverter))]
		public decimal GKSOffset 
		{ get{ return _ГКСсмещение; } set{ _ГКСсмещение = value; } }

		[Category("4. ИНГКС"), GDisplayName("Номер прибора")]
		public string INGKSNum 
		{ get{ return _НомерИНГКС; } set{ _НомерИНГКС = value; } }

		[Category("4. ИНГКС"), GDisplayName("Зонд1 - Смещение, м"),  TypeConverter(typeof(NormDecimalConverter))]
		public decimal INGKSZond1 
		{ get{ return _ИНГКСсмещение1; } set{ _ИНГКСсмещение1 = value; } }

		[Category("4. ИНГКС"), GDisplayName("Зонд2 - Смещение, м"), TypeConverter(typeof(NormDecimalConverter))]
		public decimal INGKSZond2 
		{ get{ return _ИНГКСсмещение1122; } set{ _ИНГКСсмещение1122 = value; } }

		[Category("5. Блок комментариев"), GDisplayName("Коментарий"),PropertyOrder(2000)]
		public string Coment 
		{ get{ return _Комментарий; } set{ _Комментарий = value; } }

		/// <summary>
		/// This property has no Category, so the editor shows it outside the numbered groups.
		/// GetHeader writes it as an unsigned 16-bit value.
		/// </summary>
		[GDisplayName("Время измерения, c"),PropertyOrder(2000)]
		public int Time 
		{ get { return _Время; } set { _Время = value; } }

		/// <summary>
		/// Browsable(false) keeps the nested objects out of the property editor.
		/// </summary>
		[Browsable(false)]
		public MarkaGains MarkaGains 
		{ get{ return _markaGains; } set{ _markaGains = value; } }
		
		[Browsable(false)]
		public MarkaWindows MarkaWindows 
		{ get{ return _markaWindows; } set{ _markaWindows = value; } }

		public override string FileFilter
		{
			get { return ""; }
		}

		public override string DefaultDir
		{
			get { return "" ; }
		}
		public override XmlSerrializedObject CreateNew()
		{
			return this;
		}

		public override string EditorCaption
		{
			get { return ""; }
		}

		public MarkaHeader()
		{
			ChannelNum = 1024;

			_НомерСкважины="";
			_Площадь="";
			_Регион="";
			_ДиаметрДолота="";
			_ПлотностьПромЖидкости="";
			_ВнешнийДиаметрОбс="";
			_ВнутреннийДиаметрОбс="";
			_ПлотностьМатериалаОбсадной="";
			_ПлотностьЦементногоКамня="";
			_ПлотностьБуровогоРствора="";
			_ПлотностьГлинистойКорки="";
			_ОператорФИО="";
			_НомерГКС="";
			_НомерИНГКС="";
			_Комментарий="";
			// The default measurement time of 10 is what GetHeader writes when Time is left
			// unchanged.
			_Время = 10;

			_markaGains = new MarkaGains();
			_markaWindows = new MarkaWindows();
		}

		/// <summary>
		/// gks adds the GKS fields, and ingks or ingks2 selects one of two INGKS layouts. ingks is
		/// checked first for the type string and the code bytes. ingks2013 changes only the code
		/// bytes. For example, gks alone gives 1227 bytes: 39 for type, numbers and clock, 1 for
		/// count, 1 for the code, 4 for ChannelNum and Time, 6 for the gain, 5 for the offset, 50
		/// for place fields, 1 for Obsadka, 80 for eight well values, 40 for Oper and 1000 for
		/// Coment.
		/// </summary>
		public byte[] GetHeader( bool gks, bool ingks, bool ingks2, bool ingks2013)
		{
			MemoryStream mem = new MemoryStream();
			BinaryWriter br = new BinaryWriter(mem);
			string type;
			DateTime dt;
			string day;
			string mess;
			string gks_num;
			byte count;
			List<Decimal> gains = new List<decimal>();

			type = "";
			// For example, ingks2 with gks gives "INGKS2+GKS" and gks alone gives "GKS". With no
			// flag the string stays empty and is written as 20 spaces.
			if ( ingks )
				type = "INGKS";
			else if ( ingks2 )
				type = "INGKS2";

			if ( gks )
			{
				if ( type.Length != 0 )
					type = type + "+GKS";
				else
					type = "GKS";
			}
			RecWritef(mem, type, 20);

			// With an INGKS flag and gks both set, the numbers are joined as INGKSNum/GKSNum and
			// then cut to 7 characters.
			gks_num = "";
			if ( ingks || ingks2 )
				gks_num = INGKSNum;

			if ( gks )
			{
				if ( gks_num.Length == 0 )
					gks_num = GKSNum;
				else 
					gks_num = gks_num + "/" + GKSNum;
			}
			RecWritef(mem, gks_num ,7);

			// Date and time come from the local clock at the call, with each part concatenated
			// without zero padding and the result padded with spaces to 6 characters.
			dt = DateTime.Now;
			day = dt.Day + ""+dt.Month+ ""+ (dt.Year-2000);
			RecWritef(mem, day,6);
			day = dt.Hour +""+ dt.Minute +""+dt.Second;
			RecWritef(mem, day,6);

			decimal[] gain;
			// count is the number of gain values that follow: 1 for ingks, 2 for ingks2, plus one
			// for gks, so gks with ingks2 gives 3.
			count = 0;
			if ( ingks )
			{
				count = 1;
				gains.Add( _markaGains.INGKSGain );
			}

			if ( ingks2 )
			{
				count = 2;
				gains.Add( _markaGains.INGKS2Gain1 );
				gains.Add( _markaGains.INGKS2Gain2 );
			}

			if ( gks )
			{
				count++;
				gains.Add( _markaGains.GKSGain );
			}
			// count is written as a single byte, followed by one code byte per gain in the same
			// order as the gains list.
			br.Write( count );

			gain = gains.ToArray();

			if ( ingks ) 
			{
				// ingks2013 switches the ingks code from 7 to 9, and the ingks2 codes from 7,7 to
				// 8,9. The gks code is always 2.
				br.Write( ingks2013 ? (byte) 9 : (byte) 7 );
			}
			else if ( ingks2 )
			{
				br.Write( ingks2013 ? (byte) 8 : (byte) 7 );
				br.Write( ingks2013 ? (byte) 9 : (byte) 7 );
			}

			if ( gks )
			{
				br.Write( (byte) 2);
			}

			// Both values are cast to ushort and written by BinaryWriter as two little-endian
			// bytes each.
			br.Write( (ushort) ChannelNum );
			br.Write( (ushort) Time );

			// Gains come out in the order they were added: the INGKS gain or the two INGKS2 gains
			// first, then the GKS gain.
			for(int i = 0; i < gain.Length; i++)
			{
				// Each gain is written with a dot decimal separator and is cut or padded to 6
				// characters.
				mess = gain[i].ToString().Replace(",", ".");
				RecWritef( mem, mess,6);
			}

			// Offsets follow the same channel order as the gains and are cut or padded to 5
			// characters, so 12.345 becomes 12.34.
			if ( ingks )
			{
				RecWritef(mem, INGKSZond1.ToString().Replace(",", "."),5);
			}

			if ( ingks2 )
			{
				RecWritef(mem, INGKSZond1.ToString().Replace(",",".") ,5); 
				RecWritef(mem, INGKSZond2.ToString().Replace(",","."),5);
			}

			if ( gks )
			{
				RecWritef(mem, GKSOffset.ToString().Replace(",", "."),5);
			}

			RecWritef(mem, Region, 20);
			RecWritef(mem, Field, 20);
			RecWritef(mem, WellNum, 10);

			// BinaryWriter encodes the char with its default UTF-8 encoding, so '1' or '0' takes
			// one byte.
			br.Write( Obsadka ? '1' : '0' );

			RecWritef(mem, DiamDol, 10);
			RecWritef(mem, PlotProm, 10);
			RecWritef(mem, VneshD,10);
			RecWritef(mem, VnutrD,10);
			RecWritef(mem, PlotMat,10);
			RecWritef(mem, PlotCem,10);
			RecWritef(mem, PlotBur,10);
			RecWritef(mem, PlotGlin,10);

			RecWritef(mem, Oper, 40);
			// Coment is the last and widest field, always 1000 bytes, so a longer comment is cut.
			RecWritef(mem, Coment,1000 );

			return (byte[])mem.ToArray();
		}

		/// <summary>
		/// Writes str as exactly ln bytes. Longer text is cut to its first ln characters, and
		/// shorter text is padded on the right with spaces, so "Ab" with ln 5 becomes "Ab   ". str
		/// must not be null, since its Length is read first.
		/// </summary>
		private void RecWritef(Stream outstream, string str, int ln) 
		{
			byte[] buf;

			if ( str.Length > ln ) 
				str = str.Substring(0,ln);

			if ( str.Length < ln )  
				str = str.PadRight(ln, ' ');

			// Code page 1251 is a single-byte encoding, so ln characters become ln bytes and the
			// field width holds even for characters the encoder replaces.
			buf = Encoding.GetEncoding( 1251 ).GetBytes( str );
			outstream.Write( buf, 0, buf.Length);
		}
	}
}
