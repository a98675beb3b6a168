using System.ComponentModel;

namespace Brideno.Plugins.Lannolix2Auto
{
	/// <summary>
	/// Arm position read from a data frame by OpenCloseParams.GetState.
	/// </summary>
	public enum OpenCloseState
	{
		[Description("Открыто")]
		Opened = 0,
		[Description("Закрыто")]
		Closed = 1,
		[Description("Промежуточное")]
		Intermediate = 2
	}

	public enum OpenCloseAction
	{
		Открытие = 0,
		Закрытие = 1
	}

	/// <summary>
	/// Power source of the arm drive: an external supply or the Vulcan recorder.
	/// </summary>
	public enum OpenClosePowerType
	{
		[Description("Внешний источник")]
		Ext = 0,
		[Description("Вулкан")]
		Vulcan = 1
	}
}
