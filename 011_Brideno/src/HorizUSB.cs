/*
 * Abstract base for the USB transports. Public BulkOut, BulkIn and VendorRequest sit beside
 * protected abstract bulk_out, bulk_in and vendor_request hooks that each subclass overrides,
 * alongside opening, closing and driver loading.
 */
namespace Brideno;

public abstract class HorizUSB
{
	/// <summary>
	/// 128 sets only the top bit of the byte, and 0 means to the device.
	/// </summary>
	public enum TransferDirection : byte
	{
		DIR_TO_DEVICE = 0,
		DIR_FROM_DEVICE = 128
	}

	public const int VID = 1351;

	public const int PID = 33;

	public virtual int DefaultOffset => 0;

	public abstract void OpenDevice();

	protected abstract void bulk_out(int pipe, byte[] buf);

	public void BulkOut(int pipe, byte[] buf)
	{
	}

	protected abstract byte[] bulk_in(int pipe, int len);

	public byte[] BulkIn(int pipe, int len)
	{
		return null;
	}

	protected abstract void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName);

	public void VendorRequest(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName)
	{
	}

	public abstract void Close();

	public void LoadHorizDrv()
	{
	}

	public virtual string Driver
	{
		get
		{
			return null;
		}
	}

	public void LoadDriver(string fileName, string checkString, ushort index)
	{
	}

	/// <summary>
	/// These public overloads share their name with the protected abstract hook, and the argument
	/// count, 3, 6 or 7, picks which one is called.
	/// </summary>
	public void vendor_request(byte request, ushort value, ushort index)
	{
	}

	public void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir)
	{
	}
}
