/*
 * Panel with volume and gain inputs whose Load button calls the inherited SendCmd.
 */
using System;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public partial class COMB_NGK_Control : NpfCombiParamsControl
	{
		public COMB_NGK_Control() : base() 
			{
				InitializeComponent(); 
				// Init runs after InitializeComponent, so the designer-built inputs already exist
				// when it runs.
				Init();
			}

		public override int ReqSizeBytes { get { return 6; } }
		public override byte Adress { get { return 0x19; } }

		private void LoadDeviceSettings_Click (object sender, EventArgs e)
		{
			SendCmd();
		}
	}
}
