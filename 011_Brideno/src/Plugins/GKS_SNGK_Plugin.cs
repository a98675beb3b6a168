using System.Windows.Forms;

namespace Brideno.Plugins
{
    public class GKS_SNGK_Plugin: BaseGKS
    {
		#region 
		/// <summary>
		/// Returns null for every reading.
		/// </summary>
		public override byte[] GetFrame(RegData rd)
		{
			return null;
		}


		/// <summary>
		/// Starting and stopping registration do nothing in this plugin.
		/// </summary>
		public override void StartRegistring()
        {
			
		}

		public override void StopRegistring()
		{
			
		}

		protected GKS_SNGK_Form Form;


		public override void RegDataReceived(RegData raw)
		{
		
		}

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {

        }
        #endregion

    }
}
