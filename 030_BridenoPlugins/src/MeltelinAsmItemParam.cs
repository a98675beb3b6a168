/*
 * Holds the configuration and live command state for one measurement item and turns it into a
 * parameter string for a data request. Editable settings are exposed as properties with display
 * attributes. The public flag fields and the Open/Close/StopMotor/ResetOpenClose methods set the
 * command state. GetPrmString reads both, builds the command code with GetCommandCode, and chooses
 * the poll duration by HiSpeedMode.
 */
using System.ComponentModel;
namespace Brideno.Plugins
{
	public class MeltelinAsmItemParam : IHasName
	{
		private string name;

		private int freq;

		private int requestCode;

		private int byteCount;

		private int time;

		private int timeHiSpeed;

		private bool lastPosition;

		private int acWordCount;

		private string acDriver = "";

		private bool twoAcKU;

		private bool openClose;

		private bool canChangeSpeed;

		private bool sti;

		private bool hasMode;

		private string openCloseLevChanel;

		private string openCloseMotorChanel;

		private string openCloseKZChanel;

		private string errChanel;

		private bool hiSpeedMode;

		/// <summary>
		/// Any nonzero value here replaces the whole command code that GetCommandCode has built,
		/// including request code, speed bit, STI, motor and gain offsets.
		/// </summary>
		public int SetParamCode;

		/// <summary>
		/// Opening, Closing and StopngMotor are kept mutually exclusive by the methods below. If
		/// they are set directly, GetCommandCode ranks StopngMotor first, then Opening, then
		/// Closing.
		/// </summary>
		public bool Opening;

		public bool Closing;

		public bool StopngMotor;

		public int AcGainCode;

		public int Mode;

		/// <summary>
		/// STI_ON and STI_OFF are checked separately. If both are true, both offsets are added: 68
		/// + 85 = 153.
		/// </summary>
		public bool STI_ON;

		public bool STI_OFF;

		[GDisplayName("Название")]
		[ReadOnly(true)]
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		[GDisplayName("Тактовая частота передачи, кГц")]
		[Description("0 - частота по умолчанию")]
		public int Freq
		{
			get
			{
				return freq;
			}
			set
			{
				freq = value;
			}
		}

		[GDisplayName("Код команды запроса данных")]
		[TypeConverter(typeof(IntHexTypeConverter))]
		public int RequestCode
		{
			get
			{
				return requestCode;
			}
			set
			{
				requestCode = value;
			}
		}

		[GDisplayName("Кол-во байт в ответе")]
		public int ByteCount
		{
			get
			{
				return byteCount;
			}
			set
			{
				byteCount = value;
			}
		}

		[GDisplayName("Длительность опроса, мс")]
		public int Time
		{
			get
			{
				return time;
			}
			set
			{
				time = value;
			}
		}

		[GDisplayName("Длительность опроса для высокой скорости, мс")]
		public int TimeHiSpeed
		{
			get
			{
				return timeHiSpeed;
			}
			set
			{
				timeHiSpeed = value;
			}
		}

		[TypeConverter(typeof(BooleanTypeConverter))]
		[GDisplayName("Опрос в конце сборки")]
		public bool LastPosition
		{
			get
			{
				return lastPosition;
			}
			set
			{
				lastPosition = value;
			}
		}

		[GDisplayName("Количество слов акустики")]
		public int AcWordCount
		{
			get
			{
				return acWordCount;
			}
			set
			{
				acWordCount = value;
			}
		}

		[GDisplayName("Драйвер акустики")]
		public string AcDriver
		{
			get
			{
				return acDriver;
			}
			set
			{
				acDriver = value;
			}
		}

		[GDisplayName("Раздельные КУ зондов акустики")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool TwoAcKU
		{
			get
			{
				return twoAcKU;
			}
			set
			{
				twoAcKU = value;
			}
		}

		[GDisplayName("Открытие/Закрытие рычагов")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool OpenClose
		{
			get
			{
				return openClose;
			}
			set
			{
				openClose = value;
			}
		}

		[TypeConverter(typeof(BooleanTypeConverter))]
		[GDisplayName("Управление скоростью")]
		public bool CanChangeSpeed
		{
			get
			{
				return canChangeSpeed;
			}
			set
			{
				canChangeSpeed = value;
			}
		}

		[GDisplayName("Управление СТИ")]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool STI
		{
			get
			{
				return sti;
			}
			set
			{
				sti = value;
			}
		}

		[TypeConverter(typeof(BooleanTypeConverter))]
		[GDisplayName("Управление режимом работы")]
		public bool HasMode
		{
			get
			{
				return hasMode;
			}
			set
			{
				hasMode = value;
			}
		}

		[GDisplayName("Канал состояния рычагов")]
		public string OpenCloseLevChanel
		{
			get
			{
				return openCloseLevChanel;
			}
			set
			{
				openCloseLevChanel = value;
			}
		}

		[GDisplayName("Канал состояния двигателя")]
		public string OpenCloseMotorChanel
		{
			get
			{
				return openCloseMotorChanel;
			}
			set
			{
				openCloseMotorChanel = value;
			}
		}

		[GDisplayName("Канал состояния КЗ")]
		public string OpenCloseKZChanel
		{
			get
			{
				return openCloseKZChanel;
			}
			set
			{
				openCloseKZChanel = value;
			}
		}

		[GDisplayName("Канал приема")]
		public string ErrChanel
		{
			get
			{
				return errChanel;
			}
			set
			{
				errChanel = value;
			}
		}

		public string GetPrmString()
		{
			// The poll time follows the speed mode. With Time = 100, TimeHiSpeed = 40 and
			// HiSpeedMode true, c is 40.
			int c = HiSpeedMode ? TimeHiSpeed : Time;
			// The order is frequency, command code, word count, poll time. Each value is followed
			// by a string fetched by id.
			return string.Concat(new string[8]
			{
				Freq.ToString(),
				GetString(464),
				GetCommandCode(),
				GetString(442),
				WordCount.ToString(),
				GetString(442),
				c.ToString(),
				GetString(442)
			});
		}

		[Browsable(false)]
		public int WordCount
		{
			get
			{
				// Integer division drops an odd byte: ByteCount 7 gives 3 words.
				return ByteCount / 2;
			}
		}

		[Browsable(false)]
		public int FrameSizeWords
		{
			get
			{
				// ByteCount 20 and AcWordCount 8 give 10 + 8 = 18 words per frame.
				return WordCount + AcWordCount;
			}
		}

		[Browsable(false)]
		public bool IsAcoustic
		{
			get
			{
				// An item counts as acoustic if it has acoustic words or a non-empty driver name.
				// Zero words with a null or empty driver gives false.
				if (AcWordCount > 0)
				{
					return true;
				}
				return !string.IsNullOrEmpty(AcDriver);
			}
		}

		[Browsable(false)]
		public bool HiSpeedMode
		{
			get
			{
				return hiSpeedMode;
			}
			set
			{
				hiSpeedMode = value;
			}
		}

		public override string ToString()
		{
			// Returns null while Name has never been set, since the field has no initializer.
			return Name;
		}

		private string GetCommandCode()
		{
			// Example: RequestCode 16 with HiSpeedMode gives 16 | 256 = 272. Opening adds 221 for
			// 493, and AcGainCode 2 makes it 495.
			int a = RequestCode;
			if (HiSpeedMode)
			{
				// OR sets bit 8 once, so a request code that already has that bit does not change.
				// The later additions can still carry into it.
				a |= 256;
			}
			if (STI_ON)
			{
				a += 68;
			}
			if (STI_OFF)
			{
				a += 85;
			}
			if (StopngMotor)
			{
				a += 204;
			}
			else if (Opening)
			{
				a += 221;
			}
			else if (Closing)
			{
				a += 238;
			}
			a += AcGainCode;
			if (SetParamCode != 0)
			{
				a = SetParamCode;
			}
			return a.ToString(GetString(240));
		}

		public void Open()
		{
			StopngMotor = false;
			Closing = false;
			Opening = true;
		}

		public void Close()
		{
			StopngMotor = false;
			Opening = false;
			Closing = true;
		}

		public void StopMotor()
		{
			// Each of these methods leaves at most one motor flag set, so GetCommandCode adds at
			// most one motor offset.
			StopngMotor = true;
			Closing = false;
			Opening = false;
		}

		public void ResetOpenClose()
		{
			StopngMotor = false;
			// With every flag cleared, no motor offset is added to the command code.
			Closing = false;
			Opening = false;
		}

		private static string GetString(int id)
		{
			// Every separator and format string used above comes from this lookup by numeric id.
			return HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(id);
		}
	}
}
