/*
 * Holds the acquisition settings for one VAK32 mode and packs them into the byte packet sent to
 * the tool. The constructor sets the defaults, and the property setters store values without
 * checking them. The Limiter range on each property matches the bit width that ToArray packs the
 * value into. Five properties are hidden from the property grid because VAK32Prm.ToArray
 * overwrites them from its shared settings just before calling ToArray here.
 */
using Brideno;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Brideno.Plugins
{
	public class VAK32ModePrm
	{
		private int modeNumber;
		private int modeCount;
		private VAK32RxType rxType;
		private int vkNum;
		private int rx_Delay;
		private int kU_Window_Start;
		private int kU_Window_Width;
		private VAK32Td td;
		private int fsig;
		private VAK32AmplSig amplSig;
		private int periodNumber;
		private int depthStep;
		private bool modeByTime;

		/// <summary>
		/// amplSig and modeByTime are not assigned here, so they start at their zero values.
		/// </summary>
		public VAK32ModePrm()
		{
			this.modeNumber = 1;
			this.modeCount = 5;
			this.rxType = VAK32RxType.Pl0;
			this.vkNum = 1;
			this.rx_Delay = 250;
			this.kU_Window_Start = 20;
			this.kU_Window_Width = 200;
			this.td = VAK32Td.mks4;
			this.fsig = 22;
			this.periodNumber = 2;
			this.depthStep = 1;
		}

		[TypeConverter(typeof(LimitedInt32Converter))]
		[Browsable(false)]
		[Limiter(Max = 16.0, Min = 1.0)]
		[DisplayName("Номер режима")]
		public int ModeNumber
		{
			get { return this.modeNumber; }
			set
			{
				this.modeNumber = value;
			}
		}

		[Limiter(Max = 16.0, Min = 1.0)]
		[TypeConverter(typeof(LimitedInt32Converter))]
		[DisplayName("Число режимов")]
		[Browsable(false)]
		public int ModeCount
		{
			get { return this.modeCount; }
			set
			{
				this.modeCount = value;
			}
		}

		[DisplayName("Тип приемников")]
		[TypeConverter(typeof(EnumTypeConverter))]
		public VAK32RxType RxType
		{
			get
			{
				return this.rxType;
			}
			set
			{
				this.rxType = value;
			}
		}

		[Browsable(false)]
		[Limiter(Max = 8.0, Min = 1.0)]
		[TypeConverter(typeof(LimitedInt32Converter))]
		[DisplayName("№ ВК для передачи наверх")]
		public int VKNum
		{
			get
			{
				return this.vkNum;
			}
			set
			{
				this.vkNum = value;
			}
		}

		/// <summary>
		/// The 0..4095 range is the 12 bits this value gets in the packet: the low 8 bits fill one
		/// byte and the high 4 bits go into the next.
		/// </summary>
		[Limiter(Max = 4095.0, Min = 0.0)]
		[TypeConverter(typeof(LimitedInt32Converter))]
		[DisplayName("Задержка, кратно периоду дискретизации 2 мкс")]
		public int Rx_Delay
		{
			get { return this.rx_Delay; }
			set
			{
				this.rx_Delay = value;
			}
		}

		/// <summary>
		/// This value gets 10 bits in the packet, split into 4 and 6 across two bytes, which gives
		/// the 0..1023 range.
		/// </summary>
		[Limiter(Max = 1023.0, Min = 0.0)]
		[TypeConverter(typeof(LimitedInt32Converter))]
		[DisplayName("Начало окна регулировки КУ")]
		public int KU_Window_Start
		{
			get
			{
				return this.kU_Window_Start;
			}
			set
			{
				this.kU_Window_Start = value;
			}
		}

		/// <summary>
		/// This value also gets 10 bits: the low 2 bits go into the top of one byte and the upper 8
		/// bits fill the byte after it.
		/// </summary>
		[Limiter(Max = 1023.0, Min = 0.0)]
		[TypeConverter(typeof(LimitedInt32Converter))]
		[DisplayName("Ширина окна регулировки КУ")]
		public int KU_Window_Width
		{
			get { return this.kU_Window_Width; }
			set
			{
				this.kU_Window_Width = value;
			}
		}

		[DisplayName("Период дискретизации")]
		[TypeConverter(typeof(EnumTypeConverter))]
		public VAK32Td Td
		{
			get
			{
				return this.td;
			}
			set
			{
				this.td = value;
			}
		}

		[Limiter(Max = 30.0, Min = 0.0)]
		[DisplayName("Частота сигнала, кГц")]
		[TypeConverter(typeof(LimitedInt32Converter))]
		public int Fsig
		{
			get { return this.fsig; }
			set
			{
				this.fsig = value;
			}
		}

		[DisplayName("Амплитуда сигнала")]
		[TypeConverter(typeof(EnumTypeConverter))]
		public VAK32AmplSig AmplSig
		{
			get
			{
				return this.amplSig;
			}
			set
			{
				this.amplSig = value;
			}
		}

		[TypeConverter(typeof(LimitedInt32Converter))]
		[Limiter(Max = 8.0, Min = 1.0)]
		[DisplayName("Количество периодов")]
		public int PeriodNumber
		{
			get
			{
				return this.periodNumber;
			}
			set
			{
				this.periodNumber = value;
			}
		}

		[Browsable(false)]
		[Limiter(Max = 100.0, Min = 1.0)]
		[TypeConverter(typeof(LimitedInt32Converter))]
		[DisplayName("Шаг записи глубины, см")]
		public int DepthStep
		{
			get { return this.depthStep; }
			set
			{
				this.depthStep = value;
			}
		}

		[DisplayName("Режим 'По времени'")]
		[Browsable(false)]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool ModeByTime
		{
			get { return this.modeByTime; }
			set
			{
				this.modeByTime = value;
			}
		}

		public byte[] ToArray(int depth, bool mm, byte headCode)
		{
			// This produces a 21-byte packet; DepthStep is not in it, the registrator gets it as
			// SendDepthStep. The 10- and 12-bit fields are packed across byte boundaries, so the
			// shifts here must match the tool's layout exactly.
			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(headCode);
			// ModeCount goes in the low nibble and ModeNumber minus one in the high nibble, so
			// modes 1..16 are sent as 0..15; the defaults of mode 1 and count 5 give 0x05.
			writer.Write((byte)((ModeCount & 0xF) | ((ModeNumber - 1) << 4)));
			// VKNum (1..8) takes the low bits and RxType takes bits 5 to 7.
			writer.Write((byte)(VKNum | ((int)RxType) << 5));
			int rxDelay = Rx_Delay;
			writer.Write((byte)(rxDelay & 0xFF));
			// Tracing the defaults: Rx_Delay 250 gives 0xFA, then 0 in this low nibble;
			// KU_Window_Start 20 puts 4 in this high nibble (0x40) and 1 in the next byte;
			// KU_Window_Width 200 puts 0 in that byte's top two bits and 50 (0x32) in the byte
			// after.
			writer.Write((byte)(((KU_Window_Start & 0xF) << 4) | (rxDelay >> 8)));
			writer.Write((byte)((KU_Window_Start >> 4) | ((KU_Window_Width & 3) << 6)));
			writer.Write((byte)(KU_Window_Width >> 2));
			// Fsig (0..30) fits in the low five bits, and Td fills bits 5 to 7.
			writer.Write((byte)(Fsig | ((int)Td) << 5));
			// PeriodNumber 1..8 is sent as 0..7 in the low bits, and AmplSig goes in bits 6 and 7.
			writer.Write((byte)((PeriodNumber - 1) | ((int)AmplSig) << 6));
			// The timestamp is read from the local clock at call time, so two calls can give
			// different packets; the year is sent as its offset from 2000.
			DateTime dt = DateTime.Now;
			writer.Write((byte)dt.Hour);
			writer.Write((byte)dt.Minute);
			writer.Write((byte)dt.Second);
			writer.Write((byte)dt.Day);
			writer.Write((byte)dt.Month);
			writer.Write((byte)(dt.Year - 2000));
			// Depth is written little-endian in four bytes, and the top bit of the last byte
			// carries the mm flag.
			writer.Write((byte)(depth & 0xFF));
			writer.Write((byte)((depth >> 8) & 0xFF));
			writer.Write((byte)((depth >> 16) & 0xFF));
			writer.Write((byte)(((depth >> 24) & 0xFF) | (mm ? 0x80 : 0)));
			// A zero byte comes next, then the ModeByTime flag as the final byte.
			writer.Write((byte)0);
			writer.Write((byte)(ModeByTime ? 1 : 0));
			return stream.ToArray();
		}
	}
}
