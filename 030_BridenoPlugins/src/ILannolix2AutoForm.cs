using Brideno.Plugins.Lannolix2Auto;

namespace Brideno.Plugins
{
	public interface ILannolix2AutoForm
	{
		Lannolix2AutoConfig Config { get; set; }

		Lannolix2AutoStatus Lannolix2AutoStatus { get; set; }

		int MTVersion { get; set; }

		Lannolix2AutoTablesData Table { get; }

		bool IsDisposed { get; }

		AsmAutoDetectEntry GetAsmEntry(OpenCloseParams prms);

		void LoadConfig();

		void RealClose();

		void Show();

		void SetData(RegData rd);

		void SetData(RegistredData data, RegData rd);

		void StartReceiveTuning();
	}
}
