/*
 * Declares enumerations for device modes, depth-sensor type, command visibility, registrator modes
 * and update binding; several members carry Description attributes that hold their display text.
 */
#pragma warning disable CS1591

namespace Brideno
{
	public enum BUSPMode
	{
		R1HF,
		R2HF,
		R1LF,
		R2LF,
		HFLF
	}

	public enum V6DepthSensorType
	{
		[System.ComponentModel.Description("Стандарт")]
		Standard,
		[System.ComponentModel.Description("Энкодер")]
		Encoder
	}

	public enum PriborCommandVisibility
	{
		[System.ComponentModel.Description("Всегда")]
		Always,
		[System.ComponentModel.Description("Только с V3")]
		V3Only,
		[System.ComponentModel.Description("Только с V6")]
		V6Only
	}
}

namespace Brideno.Registrators
{
	/// <summary>
	/// Byte-backed with explicit values, so Kronos is 3 and Gekat is 1, the reverse of the
	/// declaration order; casting any other byte gives an unnamed value.
	/// </summary>
	public enum AktorGekatMode : byte
	{
		[System.ComponentModel.Description("Кронос")]
		Kronos = 3,
		[System.ComponentModel.Description("Актор")]
		Aktor = 2,
		[System.ComponentModel.Description("Гекат")]
		Gekat = 1
	}

	public enum AktorGekatStabMode : byte { U, I }
}

namespace Brideno.UpdateService
{
	public enum UpdateBindingType
	{
		Remoting,
		[System.ComponentModel.Description("WCF через HTTP")]
		WcfOverHttp
	}
}
