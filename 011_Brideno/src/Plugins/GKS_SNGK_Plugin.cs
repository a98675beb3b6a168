/*
 * BaseGKS plugin that shows a GKS_SNGK_Form while registering and pushes six values from each
 * calculated RegData into it. StartRegistring closes any previous form with RealClose before
 * opening a new one.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GKS_SNGK_Plugin: BaseGKS
    {
		#region 
		public override byte[] GetFrame(RegData rd)
		{
			return null;
		}


		public override void StartRegistring()
        {
			if (Form != null)
			{
				Form.RealClose();
			}
			Form = new GKS_SNGK_Form();
			Form.Show();
		}

		public override void StopRegistring()
		{
			if (Form != null)
			{
				Form.RealClose();
			}
		}

		protected GKS_SNGK_Form Form;


		public override void RegDataReceived(RegData raw)
		{
		
		}

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
			// Form is not cleared on stop, so a local copy is checked for null and disposal before
			// values are sent.
			var form = Form;
			if (form != null && !form.IsDisposed)
			{
				form.SetValues(raw.РИ32, raw.ПСД32, raw.ОСД32, raw.ЗСД32, raw.С32, raw.Ф32);
			}
        }
        #endregion

    }
}
