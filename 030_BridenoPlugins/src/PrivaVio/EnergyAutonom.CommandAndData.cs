/*
 * Sends BSI commands to a device: one path holds a shared semaphore across a send and its reply
 * and rejects a non-zero Kvit, while the other clears the receive buffer, optionally stores a
 * simulated answer, then frames and writes the request.
 */
using System;
using System.Threading.Tasks;
namespace PrivaVio
{
	public abstract partial class EnergyAutonom
	{
		private async Task<BUPAns> SendComandAndDataSim(BsiCommand cmd, byte toolAdr, byte bsiAdr, byte[] data)
		{
			// The semaphore is held until the reply is read and released in finally, so callers
			// cannot interleave commands and replies.
			await semaphoreSlim.WaitAsync();
			try
			{
				AddLog(string.Format("Ответ для симуляции {0}", cmd), false);

				await SendComand(cmd, toolAdr, bsiAdr, data);

				BUPAns ack1 = await ReadBupAns(bsiAdr);

				// Any non-zero Kvit throws instead of returning the answer.
				if (ack1.Kvit.Value != 0)
					throw new Exception(string.Format("Exception on cmd {0} with {1}", cmd, ack1.Kvit));

				return ack1;
			}
			finally
			{
				semaphoreSlim.Release();
			}
		}

		// высылает BSICommand
		private async Task SendComandAndData(BsiCommand cmd, byte toolAdr, byte bsiAdr, byte[] data)
		{
			// Cleared first so leftover bytes are not taken as this command's reply.
			ClearReceiveBuffer();

			if (EnableSimulation)
			{
				SimulatedAnswer = await AnsSimulator.Simulate(cmd, data);
			}

			byte[] bytes = new BSIRequest().MakeRequest(toolAdr, bsiAdr, (byte)cmd, data);

			await SendDataToPort(bytes);
		}
	}
}
