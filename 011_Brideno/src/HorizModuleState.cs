using System;
using Brideno.Registrators.Horiz;

namespace Brideno
{
	/// <summary>
	/// Состояние модуля
	/// </summary>
	public class HorizModuleState
	{
		/// <summary>Режим зарядки</summary>
		public HorizChargeMode ChargeMode { get; set; }

		/// <summary>Информация о подключенном регистраторе</summary>
		public HorizConnectedDeviceInfo ConnectedDeviceInfo { get; set; }

		/// <summary>Калибровки</summary>
		public HorizCalibrations Calibrations { get; set; }

		/// <summary>Модуль включен</summary>
		public bool IsPowerOn { get; set; }

		/// <summary>Основной заряд включен</summary>
		public bool IsMainChargeOn { get; set; }

		/// <summary>Ускоренная зарядка включена</summary>
		public bool IsFastChargeOn { get; set; }

		/// <summary>Разряд включен</summary>
		public bool IsDisChargeOn { get; set; }

		/// <summary>Код усиления</summary>
		public int AcGainCode { get; set; }

		/// <summary>Режим</summary>
		public int Mode { get; set; }

		/// <summary>Последнее напряжение на аккумуляторе</summary>
		public double LastUBatt { get; set; }

		/// <summary>Код усиления 1</summary>
		public int AcGainCode1
		{ get { return AcGainCode&0xFF; } }

		/// <summary>Код усиления 2</summary>
		public int AcGainCode2
		{ get { return AcGainCode>>8; } }

		/// <summary>Задача установлена</summary>
		public bool TaskSet { get; set; }

		/// <summary>Текущее время в микроконтроллере</summary>
		public DateTime? CurrentTime { get; set; }

		/// <summary>
		/// Сбросить всё на начальные значения
		/// </summary>
		public void ResetOnNewModule()
		{
			// Only power, charge, discharge and task flags are cleared; gain code, mode, last
			// voltage, clock and device info keep their previous module's values until
			// overwritten.
			IsPowerOn=false;
			IsMainChargeOn=false;
			IsFastChargeOn=false;
			IsDisChargeOn=false;
			TaskSet=false;
		}
	}
}
