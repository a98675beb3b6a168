/*
 * Subclass of GitasKsprk_sh_90 whose control, config file, header and frame overrides return null
 * and whose StartRecord does nothing.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class Gitas_OTSK_OSZP : GitasKsprk_sh_90
	{
 		private DateTime lastSecondSendHelper;

		#region IElicomplugin Members
		public override object GetControl(object param)
		{
			return null;
		}
		public override string ConfigFile
		{
			get{return null;}
		}
		#endregion

		public override void StartRecord()
		{
		}

		protected override byte[] GetHeader()
		{
			return null;			
		}

		protected override byte[] GetFrame(RegData rd)
		{
			return null;		
		}

	}
}
