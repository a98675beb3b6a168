/*
 * Hooks a device-specific restorer into FlashDataRestorer, but every override here does nothing:
 * RestoreInterval returns null, PrepareData accepts every RegData by returning true, and the
 * remaining hooks have empty bodies.
 */
using Brideno.Registration;

namespace Brideno.Plugins
{
	public class AMK2000SKUFlashDataRestorer : FlashDataRestorer
	{
		private AMK2000SKU device;

		private int currentIndex;

		protected override string RestoreInterval(string intervalFile, string datFile, MtPhysDataReader physReader)
		{
			return null;
		}

		public AMK2000SKUFlashDataRestorer()
		{
		}

		protected override void AfterOpenInterval(RecordInterval interval)
		{
		}

		protected override bool PrepareData(RegData rd)
		{
			return true;
		}

		public override void PrepareRegistredData(RegistredData data, RegData rd)
		{
		}
	}
}
