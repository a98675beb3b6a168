/*
 * A plugin whose Activate and ChannelsCalculated overrides do nothing. Its side panel is the
 * static Sview field, so every instance returns the same control object.
 */
using Brideno.Registration;
//типовые константы
using Brideno.GlobalConsts;

using System.Windows.Forms;
namespace Brideno.Plugins
{
	public class MeltelinGGKLP : BasePlugin
	{
		// путь к файлу настроек, запускаемой программы
		string setting;
		private static MeltelinGGKLPControl Sview;
		private MeltelinAsmItemParam SapfPar;
		//-------- предагентский интерфейс
		//******************************************
		// активизация плагина
		public override void Activate(string argument, Planshet plt, PriborConfig cfg) {
		}
		//********************************************
		// вызывается перед каналами
		public override void ChannelsCalculated(RegistredData data, RegData raw) {
		}
		//******************************************
		public override object GetSidePanelControl() {
			// Returns whatever Sview holds; the field is static and so is shared across instances.
			return Sview;
		}
		//******************************************
		private MeltelinAsmItemParam SID { get { return SapfPar; } }
		//==============================================================
		private bool AdjustCalcData(MeltelinAsmItemParam ASP)
		{
			// Returns true without reading ASP.
			return true;
		}
	}
}
