using System;

namespace Brideno
{
	/// <summary>
	/// Аккумулятор
	/// </summary>
	public class HorizBateryType
	{
		/// <summary>Фактическая ёмкость</summary>
		public int RealCapacity { get; }

		/// <summary>Серийный номер</summary>
		public int SN { get; set; }

		/// <summary>Дата изменения ёмкости в файле конфигурации</summary>
		public DateTime Date { get; set; }

		/// <summary>Имя аккумулятора</summary>
		public string Name { get; set; }

		/// <summary>Ёмкость аккумулятора: при необходимости конечный заряд устанавливается в размере 80%</summary>
		public int Capacity { get; set; }

		/// <summary>Максимально возможное количество циклов</summary>
		public int MaxCyce { get; set; }

		/// <summary>Температура</summary>
		public int Temp { get; set; }

		/// <summary>Напряжение Uоп</summary>
		public int U { get; set; }

		/// <summary>Тип зарядки</summary>
		public string ChargeType
		{
			// Every battery type reports the same fixed charge type; nothing per instance changes
			// it.
			get
			{
				return "Стандарт";
			}
		}

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Text is the name followed by capacity in mA·h, e.g. name "A" with capacity 2000 gives "A
		/// (2000мА·ч)".
		/// </summary>
		public string GetDesc()
		{
			return Name+" ("+Capacity+"мА·ч)";
		}

		public HorizBateryType()
		{
		}

		/// <summary>
		/// RealCapacity, SN and Date are left at defaults; only these five fields come from the
		/// arguments.
		/// </summary>
		public HorizBateryType(string name,int cap,int cycle,int temp,int u)
		{
			Name=name;
			Capacity=cap;
			MaxCyce=cycle;
			Temp=temp;
			U=u;
		}
	}
}
