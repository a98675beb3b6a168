/*
 * Supplies the connected registrator's device control panel, falling back to the base control when
 * none is connected.
 */
using Brideno;

namespace Brideno.Plugins
{
	public class DeviceControlPlugin : BasePlugin
	{
		public override object GetControl(object param)
		{
			if (Registrator.CurrentConnected)
				return Registrator.Current.RegistratorUIHelper.GetDeviceControlControl();
			return base.GetControl(param);
		}
	}
}
