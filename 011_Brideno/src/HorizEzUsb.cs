/*
 * Implements the HorizUSB hooks through native functions imported from HorizEzUsb.dll with the
 * stdcall convention. Buffers cross that boundary as nint pointers, and the bulk calls hand back a
 * count through an int pointer.
 */
namespace Brideno;

public class HorizEzUsb : HorizUSB
{
	[System.Runtime.InteropServices.DllImport("HorizEzUsb.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	private static extern bool OpenPort(int device, int p);

	[System.Runtime.InteropServices.DllImport("HorizEzUsb.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	private static extern bool ClosePorts();

	/// <summary>
	/// mem and olen are raw native pointers, so the caller must keep the buffer and the count
	/// variable fixed in memory for the whole call.
	/// </summary>
	[System.Runtime.InteropServices.DllImport("HorizEzUsb.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	private unsafe static extern bool BulkIn(nint mem, int pipe, uint len, int* olen);

	[System.Runtime.InteropServices.DllImport("HorizEzUsb.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	private unsafe static extern bool BulkOut(nint mem, int pipe, uint len, int* olen);

	[System.Runtime.InteropServices.DllImport("HorizEzUsb.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
	private static extern bool VendorRequest(byte request, ushort value, ushort index, int len, nint mem, byte dir);

	public override void OpenDevice()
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

	public override void Close()
	{
	}
}
