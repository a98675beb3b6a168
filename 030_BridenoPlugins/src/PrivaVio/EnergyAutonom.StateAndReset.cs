/*
 * Sends bus commands to the tool and reads its replies: ReadState sends and checks a reply under
 * semaphoreSlim, and Reset and SendComand go through SendComandGetAns.
 */
using System;
using Brideno;
using System.Runtime.CompilerServices;
using System.IO.Ports;
using System.Threading.Tasks;
using System.Runtime.Versioning;
using BeldeDor;

namespace PrivaVio;

public abstract partial class EnergyAutonom
{
	public async Task ReadState(BsiCommand cmd)
	{
		// The lock covers both the send and the read, so this reply is paired with this command.
		await semaphoreSlim.WaitAsync();
		try
		{
			await SendComand(cmd, ToolAdr, MainBlock_BsiAdr, Array.Empty<byte>());
			BsiAns ans = await ReadBsiAns(BUP_BsiAdr);
			// Any nonzero Kvit counts as a failure.
			if (ans.Kvit.Value != 0)
			{
				throw new Exception(string.Format("Command {0} failed: {1}", cmd, ans.Kvit));
			}
		}
		finally
		{
			semaphoreSlim.Release();
		}
	}

	public async Task<BUPAns> Reset()
	{
		// Bytes already received are dropped so they are not read as the reset reply.
		ClearReceiveBuffer();
		return await SendComandGetAns(BsiCommand.RESET, ToolAdr, BUP_BsiAdr, Array.Empty<byte>());
	}

	public async Task SendToolDataAsync(byte[] data)
	{
		if (EnableSimulation)
		{
			// In simulation the data is discarded.
			await Task.Delay(1);
		}
		else
		{
			_getStream().Write(data, 0, data.Length);
		}
	}

	public async Task<byte[]> SendComand(byte[] data)
	{
		// The payload goes out as an ECHO command, and only the reply's data is returned.
		BUPAns ans = await SendComandGetAns(BsiCommand.ECHO, ToolAdr, BUP_BsiAdr, data);
		return ans.Data;
	}
}
