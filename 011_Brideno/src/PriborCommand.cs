/*
 * Defines a command object that is edited in a property grid: each public property carries a
 * localized display name and a PropertyOrder that sets its place in the grid. It also implements
 * IStringEditable so that the whole object can be offered as a single string. LastValue and
 * CommandType store and return their backing fields. The remaining accessors are self-contained
 * and do not touch the private fields.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace Brideno
{
	/// <summary>
	/// ObjectInListTypeConverter handles how an instance is converted when it appears as an item of
	/// a list, such as PriborCommandCollecton.
	/// </summary>
	[TypeConverter(typeof(ObjectInListTypeConverter))]
	[GlobalizedObject("BvZkYa5uCLdUxaSPyV.rpXyTTWRlJBn5rZR2i")]
	public class PriborCommand : GlobalizedObject, IStringEditable
	{
		private string commandName;
		private string command;
		private string group;
		private bool isNumeric;
		private string expression;
		private string valExpression;
		private decimal minValue;
		private decimal maxValue;
		private decimal defaultValue;
		/// <summary>
		/// This is nullable, so "no value entered" can be told apart from an entered zero.
		/// LastValue reads and writes it directly.
		/// </summary>
		private decimal? lastValue;
		private bool perfortCmdOnStart;
		private double value;
		/// <summary>
		/// This backs CommandType, which stores and returns it without any checks.
		/// </summary>
		private RegCommandType commandType;
		private bool performStringComand;

        public PriborCommand()
		{
		}

		public PriborCommand(string commandName, string command)
		{
		}

		public string CommandName
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

        public override string ToString()
		{
			return null;
		}

		/// <summary>
		/// The grid opens this property with PriborComandStringEditor instead of a plain text box.
		/// </summary>
		[PropertyOrder(10)]
		[GDisplayName("Текстовая команда")]
		[Editor(typeof(PriborComandStringEditor), typeof(UITypeEditor))]
		public string Command
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[PropertyOrder(20)]
		[GDisplayName("Группа")]
		public string Group
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[TypeConverter(typeof(BooleanTypeConverter))]
		[GDisplayName("Вводить число")]
		[PropertyOrder(30)]
		public bool IsNumeric
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		[PropertyOrder(40)]
		[GDisplayName("Формула (от x)")]
		public string Expression
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		/// <summary>
		/// This uses the same order, 40, as Expression, so PropertyOrder alone does not decide
		/// which of the two comes first.
		/// </summary>
		[PropertyOrder(40)]
		[GDisplayName("Формула для %val% (от x)")]
		public string ValExpression
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		[GDisplayName("Мин значение")]
		[PropertyOrder(50)]
		public decimal MinValue
		{
			get
			{
				return 0m;
			}
			set
			{
			}
		}

		[PropertyOrder(60)]
		[GDisplayName("Макс значение")]
		public decimal MaxValue
		{
			get
			{
				return 0m;
			}
			set
			{
			}
		}

		[GDisplayName("Значение по умолчанию")]
		[PropertyOrder(70)]
		public decimal DefaultValue
		{
			get
			{
				return 0m;
			}
			set
			{
			}
		}

		/// <summary>
		/// ReadOnly(true) only stops editing in the property grid. Code can still assign the value
		/// through the setter.
		/// </summary>
		[PropertyOrder(71)]
		[GDisplayName("Последнее введённое значение")]
		[ReadOnly(true)]
		public decimal? LastValue
		{
			get
			{
				return this.lastValue;
			}
			set
			{
				this.lastValue = value;
			}
		}

		[TypeConverter(typeof(BooleanTypeConverter))]
		[PropertyOrder(80)]
		[GDisplayName("Выполнять команду при старте")]
		public bool PerfortCmdOnStart
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		/// <summary>
		/// Browsable(false) keeps Value out of the property grid even though it stays public.
		/// </summary>
		[Browsable(false)]
		public double Value
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		/// <summary>
		/// This shares order 80 with PerfortCmdOnStart.
		/// </summary>
		[GDisplayName("Тип команды")]
		[PropertyOrder(80)]
		public RegCommandType CommandType
		{
			get
			{
				return this.commandType;
			}
			set
			{
				this.commandType = value;
			}
		}

		[PropertyOrder(90)]
		[TypeConverter(typeof(BooleanTypeConverter))]
		[GDisplayName("Выполнять строковую команду")]
		public bool PerformStringComand
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		/// <summary>
		/// This returns true for every instance, whatever state it is in.
		/// </summary>
		public bool CanConvertFromString()
		{
			return true;
		}

		public string ConvertToString()
		{
			return null;
		}

		public void ConvertFromString(string str)
		{
		}
	}
}
