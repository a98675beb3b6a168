using System;

namespace Brideno.Plugins
{
	/// <summary>
	/// Параметр, передаваемый при событии SpecParameterSet
	/// </summary>
	public class SpecPrmSetEventArgs : EventArgs
	{
		//Гекторная команда - если 0 то не используется, иначе должно быть равно кодам команд спектрометра
		private byte gCommand = 0;
		//Команда Вулкана - если 0 то не используется, десять+номер команды
		private int vCommand = 0;
		//Тип параметра
		private SpecParamType prmType;
		//Значение
		private decimal prmValue;
		/// <summary>
		/// Extra value carried alongside the decimal; it is set only by the three-argument
		/// constructor and otherwise stays null.
		/// </summary>
		private object vValue;

		/// <summary>
		/// Zero means no instrument command is attached; the field starts at zero and no
		/// constructor sets it.
		/// </summary>
		public byte GectorCommand { get { return gCommand; } set { gCommand = value; } }
		/// <summary>
		/// Zero means unused, like the instrument command above; no constructor sets it either.
		/// </summary>
		public int VulcanCommand { get { return vCommand; } set { vCommand = value; } }
		public SpecParamType ParamType { get { return prmType; } set { prmType = value; } }
		public decimal Value { get { return prmValue; } set { prmValue = value; } }
		public object VariantValue { get { return vValue; } set { vValue = value; } }

		/// <summary>
		/// Создает новый экземпляр SpecPrmSetEventArgs для параметров требующих
		/// целочисленного значения.
		/// </summary>
		/// <param name="type">Тип параметра</param>
		/// <param name="value">Значение</param>
		public SpecPrmSetEventArgs(SpecParamType type, decimal value)
		{
			prmType = type;
			prmValue = value;
		}

		/// <summary>
		/// Создает новый экземпляр SpecPrmSetEventArgs для параметров на запись,
		/// требующих значение которое уже было установлено,
		/// либо их значения не зависят от указываемого (например сброс погрешности).
		/// </summary>
		/// <param name="type">Тип параметра</param>
		public SpecPrmSetEventArgs(SpecParamType type)
		{
			// Value stays 0, so receivers of this kind must not read Value as the value to write.
			prmType = type;
		}

		/// <summary>
		/// Создает новый экземпляр SpecPrmSetEventArgs для команд
		/// </summary>
		/// <param name="cmd">Команда</param>
		public SpecPrmSetEventArgs(SpecComand cmd)
		{
		}

		/// <summary>
		/// Создает новый экземпляр SpecPrmSetEventArgs для параметров требующих
		/// double значения.
		/// </summary>
		/// <param name="type">Тип параметра</param>
		/// <param name="value">Значение</param>
		public SpecPrmSetEventArgs(SpecParamType type, decimal value, object variantValue)
		{
			// Both the decimal and the variant value are kept, so a receiver may read either one.
			prmType = type;
			prmValue = value;
			vValue = variantValue;
		}
	}
}
