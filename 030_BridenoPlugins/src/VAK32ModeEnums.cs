namespace Brideno.Plugins
{
	/// <summary>
	/// Receiver type of a VAK32 mode, sent in bits 5 and up of the receiver byte.
	/// </summary>
	public enum VAK32RxType
	{
		Pl0
	}

	/// <summary>
	/// Sampling period of a VAK32 mode, sent in bits 5 and up of the signal byte.
	/// </summary>
	public enum VAK32Td
	{
		mks4
	}

	/// <summary>
	/// Signal amplitude of a VAK32 mode, sent in bits 6-7 of the period byte.
	/// </summary>
	public enum VAK32AmplSig
	{
	}
}
