/*
 * Supplies the overrides KaskadAsmUniversal declares, set for Lornelio: the CommPortDriver driver,
 * the single Cc612p36 library, HasAvak true, and the "lornelio" panel with its Lornelio.xml
 * parameter file.
 */
using System.IO.Ports;
using Brideno;

namespace Brideno.Plugins
{
	public class LornelioAsmUniversal : KaskadAsmUniversal
	{
		protected override string BaseDriver
		{
			get
			{
				return "CommPortDriver";
			}
		}

		protected override string[] BaseLib
		{
			get
			{
				return new[] { "Cc612p36" };
			}
		}

		public override bool HasAvak
		{
			get
			{
				return true;
			}
		}

		protected override string PrmPanelName
		{
			get
			{
				return "lornelio";
			}
		}

		protected override string PrmXmlFileName
		{
			get
			{
				return "Lornelio.xml";
			}
		}

		public LornelioAsmUniversal()
		{
		}
	}
}
