/*
 * Derives from HorizUSB and overrides its open, close, bulk and vendor-request hooks, with a
 * private helper that turns a pipe number into a CyUSB.CyUSBEndPoint.
 */
using System;

namespace Brideno;

public class HorizCyUSB : HorizUSB
{
	private int curSofTime;

	/// <summary>
	/// Static, so Horiz3.DevicePresent hides this method rather than overriding it, and the type
	/// named at the call site decides which one runs.
	/// </summary>
	public static bool DevicePresent()
	{
		return false;
	}

	public override void Close()
	{
	}

	private CyUSB.CyUSBEndPoint NormalizeEndPoint(int pipe)
	{
		return null;
	}

	public override void OpenDevice()
	{
	}

	private void cyClose(string msg)
	{
	}

	private void my_throw(Exception ex)
	{
	}

	protected override void bulk_out(int pipe, byte[] buf)
	{
	}

	protected override byte[] bulk_in(int pipe, int len)
	{
		return null;
	}

	protected override void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName)
	{
	}
}
