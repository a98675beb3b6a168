/*
 * Reads technical data from a tool by sending commands and parsing the returned bytes.
 * TechRequestBW_DoWork loads MEMORY_PARAMETER, which ReadTechBlock needs to locate the tech block
 * in flash; without it ReadTechBlock returns early.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace PrivaVio
{
	public abstract partial class EnergyAutonom
	{
		private async Task TechRequestBW_DoWork()
		{
			EnergyAutonom energy_autonom = this;
			try
			{
				var ans = await energy_autonom.SendComandGetAns(BsiCommand.READ_MEMORY_PARAMETER, energy_autonom.ToolAdr, energy_autonom.BUP_BsiAdr);

				energy_autonom.MEMORY_PARAMETER = new MEMORY_PARAMETER();
				energy_autonom.MEMORY_PARAMETER.Read(new MemoryStream(ans.Data));
			}
			catch (Exception ex)
			{
				// Errors are logged, not rethrown, so MEMORY_PARAMETER may stay unset, or hold an
				// object whose read failed.
				energy_autonom.AddLog(ex.Message, true);
			}
		}

		public async Task<REG_PARAMETER_ANS> ReadRegPar()
		{
			BUPAns result = await SendComandGetAns(BsiCommand.READ_REG_PARAMETER, ToolAdr, BUP_BsiAdr);
			REG_PARAMETER_ANS res = new REG_PARAMETER_ANS();
			res.Read(new MemoryStream(result.Data));
			return res;
		}

		public async Task StartTechDataLoading(string path)
		{
			string mnem = ToolID.Mnem;
			// Zones load one after another into the same combined path.
			await ReadZone1(Path.Combine(path, mnem + ""));
			await ReadZone2(Path.Combine(path, mnem + ""));
			await ReadZone3(Path.Combine(path, mnem + ""));
		}

		public async Task ReadTechBlock()
		{
			if (MEMORY_PARAMETER == null)
			{
				// TechBlock keeps its previous value when memory parameters are missing.
				return;
			}

			uint offset = MEMORY_PARAMETER.GetTechBlockAdr();
			// Reads a 512-byte block starting at the address the memory parameters give.
			byte[] data = await ReadFlash(offset, 512);
			TechBlock = new TechBlock(data);
		}
	}
}
