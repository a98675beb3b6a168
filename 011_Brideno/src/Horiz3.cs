/*
 * Extends HorizCyUSB by overriding its open, bulk-transfer and driver-name members, and reports a
 * default offset of zero.
 */
namespace Brideno;

public class Horiz3 : HorizCyUSB
{
	public override int DefaultOffset => 0;

	public override string Driver
	{
		get
		{
			return null;
		}
	}

	private byte ExtractKey(int idx)
	{
		return 0;
	}

	public static bool DevicePresent()
	{
		return false;
	}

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
}
