/*
 * A contract for a showable form that receives key-value data, reports whether it is disposed, and
 * offers RealClose.
 */
namespace Brideno.Plugins
{
	public interface IAMK2000SKU_Form
	{
		bool IsDisposed { get; }

		void RealClose();

		void Show();

		void SetData(KeyValueItem[] vals);

	}
}
