namespace Brideno
{
	/// <summary>
	/// Marked COM-visible so COM clients can call the plugin. CreateInstance must run before
	/// ShowParam.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IPluginProcessor
	{
		/// <summary>
		/// This will be called after constructor creating Plugin Control.
		/// All processing goes there.
		/// </summary>
		/// <param name="priborName"> Display Name of a device in row tab</param>
		bool CreateInstance(string priborName);

		/// <summary>
		/// должен вызывается на уже созданном экземпляре PluginControl класса.
		/// </summary>
		/// <param name="pModA">Состояние модуля A</param>
		/// <param name="pModB">Состояние модуля B</param>
		/// <param name="pModC">Состояние модуля C</param>
		/// <param name="pCalc">Калькуляторные параметры есть в приборе</param>
		/// <param name="pParam">Параметры есть в приборе</param>
		int ShowParam(int pModA, int pModB, int pModC, int pCalc, int pParam);
	}
}
