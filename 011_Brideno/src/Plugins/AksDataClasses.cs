using System;
using System.IO;

namespace Brideno.Plugins
{
	public enum AKSClbItemType
	{
		INTEGER,
		FLOAT,
		STRING,
		TOD,
		DATE,
		DURATION,
		BOOLEAN,
		BYTE,
		WORD,
		SHORT,
		LONG,
		TEXT,
		BINARY,
		TIMESTAMP,
		INVALID
	}

	public enum AKSClbItemDataType : byte
	{
		FLOAT = 3,
		INTEGER = 2,
		USHORT = 1,
		STRING = 8
	}

	/// <summary>
	/// Klasa AKSClbItem predstavlja jedan kompletan i parametriziran CLB element
	/// U parametre spadaju naziv, podatak, tip podatka i veličina podatka. Konstruktor je zaštićen te se element kreira kao objekt izvedene klase
	/// Klasa ima mogućnosti čitanja CLB elementa iz memorijskog toka, zapisivanja ToArray metodom te postavljanja hijerarhijskog naziva elementa
	/// </summary>
	/// <see cref="AKSFloatItem"/>
	/// <see cref="AKSUshortItem"/>
	/// <see cref="AKSStringItem"/>
	public abstract class AKSClbItem
	{
		private string m_name;

		/// <summary>
		/// Hijerarhijski naziv elementa, <i>property</i>
		/// </summary>
		/// <example>
		/// Primjer: "screws.pressure.upperLimit"
		/// </example>
		/// <see cref="Name"/>
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		private object m_data;
		/// <summary>
		/// Trenutna stvarna vrijednost elementa
		/// </summary>
		public object Data { get { return m_data; } set { m_data = value; } }

		private AKSClbItemType m_type;
		/// <summary>
		/// Tip podatka iz AKSClbItemType enuma
		/// </summary>
		public AKSClbItemType ItemType
		{
			get { return m_type; }
			set { m_type = value; }
		}

		/// <summary>
		/// Stvarna veličina elementa u raw podacima
		/// </summary>
		public abstract ushort Size { get; }

		/// <summary>
		/// Čita podatak iz memorijskog toka
		/// </summary>
		/// <param name="s">
		/// Memorijski tok
		/// </param>
		public void Read(Stream s, int size)
		{
			// The BinaryReader leaves the stream passed in open, so the stream can still be
			// used after this call returns.
			using (BinaryReader br = new BinaryReader(s, new System.Text.UTF8Encoding(), true))
			{
				Read(br, size);
			}
		}
		/// <summary>
		/// Čita element iz BinaryReadera
		/// </summary>
		/// <param name="br">
		/// Pouzdani binarni čitač
		/// </param>
		/// <exception cref="ArgumentException">
		/// Iznimka pri krivo određenom tipu
		/// </exception>
		public abstract void Read(BinaryReader br, int size);

		/// <summary>
		/// Zapisuje podatak u memorijski tok
		/// </summary>
		/// <param name="s">
		/// Memorijski tok
		/// </param>
		public void Write(Stream s)
		{
			// Disposing the writer closes the stream passed in, so only one item can be written
			// through this overload per stream.
			using (BinaryWriter bw = new BinaryWriter(s))
			{
				bw.Write(ToArray());
			}
		}
		/// <summary> Sprema AksClbItem byte polje</summary>
		/// <returns>Byte polje veličine podatka, tipa podatka i podatka. </returns>
		public abstract byte[] ToArray();

		/// <summary>
		/// Sprema AksClbItem u string format
		/// </summary>
		/// <returns>"AKS{Tip podatka}Item {Name} = {Data}"</returns>
		public override string ToString()
		{
			// ItemType is set separately from the concrete class, so this text can name a type
			// that does not match the derived item.
			return "AKS" + ItemType + "Item " + Name + " = " + Data;
		}

		/// <summary> Tip podatka u raw čitanju </summary>
		public abstract AKSClbItemDataType DataType
		{
			get;
		}
	}

	/// <summary>
	/// Klasa je CLB item realnog tipa podataka te sadrži polje realnih brojeva
	/// </summary>
	public class AKSFloatItem : AKSClbItem
	{
		public override string ToString()
		{
			string sFormated = "";
			foreach (float value in Value)
			{
				sFormated += value + " ";
			}
			return String.Format("AKSFloatItem {0}=[{1}]", Name, sFormated.Trim());
		}

		/// <summary>
		/// Four bytes per float. Three values give 12; the cast to ushort wraps once the array
		/// holds more than 16383 floats.
		/// </summary>
		public override ushort Size { get { return (ushort)(Value.Length * 4); } }

		public override AKSClbItemDataType DataType
		{
			get { return AKSClbItemDataType.FLOAT; }
		}

		/// <summary>
		/// Čita realni podatak iz BinaryReada
		/// </summary>
		/// <param name="br">
		/// Binarni čitač
		/// </param>
		/// <exception cref="ArgumentException">
		/// Pri krivo određenom tipu argumenta
		/// </exception>
		public override void Read(BinaryReader br, int size)
		{
			// A size that is not a multiple of 4 drops the remaining bytes without reading them,
			// so the reader ends up short of the item end. A size of 10 reads two floats.
			int count = size / 4;

			Value = new float[count];
			for (int i = 0; i < count; i++)
				Value[i] = br.ReadSingle();
		}

		/// <summary>
		/// Polje podataka realnog tipa
		/// </summary>
		public float[] Value
		{
			get { return (float[])Data; }
			set { Data = value; }
		}

		/// <summary> Sprema AksFloatItemString byte polje</summary>
		/// <returns>Byte polje veličine podatka, tipa podatka i podatka. </returns>
		public override byte[] ToArray()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			// The layout is the ushort byte size first, then the type byte, then the values. For
			// two floats that gives 8, then 3, then 8 bytes of data.
			bw.Write(Size);
			bw.Write((byte)DataType);
			foreach (float item in Value)
				bw.Write(item);
			return ms.ToArray();
		}
	}

	/// <summary>
	/// Klasa je CLB item uint16 tipa podataka te sadrži polje uint16 brojeva
	/// </summary>
	public class AKSUshortItem : AKSClbItem
	{
		public override string ToString()
		{
			string sFormated = "";
			foreach (ushort value in Value)
			{
				sFormated += value + " ";
			}
			return String.Format("AKSUshortItem {0}=[{1}]", Name, sFormated.Trim());
		}
		/// <summary>
		/// Two bytes per element, so five values give 10.
		/// </summary>
		public override ushort Size { get { return (ushort)(Value.Length * 2); } }
		public override AKSClbItemDataType DataType
		{
			get { return AKSClbItemDataType.USHORT; }
		}

		/// <summary>
		/// Čita uint16 podatak iz BinaryReada
		/// </summary>
		/// <param name="br">
		/// Binarni čitač
		/// </param>
		/// <exception cref="ArgumentException">
		/// Pri krivo određenom tipu argumenta
		/// </exception>
		public override void Read(BinaryReader br, int size)
		{
			// An odd size leaves its last byte unread.
			int count = size / 2;
			Value = new ushort[count];
			for (int i = 0; i < count; i++)
				Value[i] = br.ReadUInt16();
		}


		/// <summary>
		/// Polje uint16 podataka
		/// </summary>
		public ushort[] Value
		{
			get { return (ushort[])Data; }
			set { Data = value; }
		}

		/// <summary> Sprema AksUshortItem byte polje</summary>
		/// <returns>Byte polje veličine podatka, tipa podatka i podatka. </returns>
		public override byte[] ToArray()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			bw.Write(Size);
			bw.Write((byte)DataType);
			foreach (ushort item in Value)
				bw.Write(item);
			return ms.ToArray();
		}
	}

	/// <summary>
	/// Klasa je CLB item tekstualnog tipa podataka te sadrži jedan string
	/// </summary>
	public class AKSStringItem : AKSClbItem
	{
		/// <summary>
		/// This counts characters, not encoded bytes. It matches the byte count only while every
		/// character encodes to one byte.
		/// </summary>
		public override ushort Size { get { return (ushort)Value.Length; } }
		public override AKSClbItemDataType DataType
		{
			get { return AKSClbItemDataType.STRING; }
		}

		/// <summary>
		/// Čita tekstualni podatak iz BinaryReada
		/// </summary>
		/// <param name="br">
		/// Binarni čitač
		/// </param>
		/// <exception cref="ArgumentException">
		/// Pri krivo određenom tipu argumenta
		/// </exception>
		public override void Read(BinaryReader br, int count)
		{
			// ReadChars takes a character count and decodes with the reader's encoding. The result
			// can be shorter than count if the stream ends first.
			Value = new string(br.ReadChars(count));
		}

		/// <summary> Tekstualni podatak </summary>
		public string Value
		{
			get { return (string)Data; }
			set { Data = value; }
		}

		/// <summary> Sprema AksStringItemString byte polje</summary>
		/// <returns>Byte polje tipa podatka i podatka. </returns>
		public override byte[] ToArray()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(ms);
			// Unlike the array items, this layout has no leading ushort size. BinaryWriter writes
			// its own length prefix before the string bytes.
			bw.Write((byte)AKSClbItemDataType.STRING);
			bw.Write(Value);
		    return ms.ToArray();
		}
	}
}
