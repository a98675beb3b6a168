using Brideno.Registration;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public class SAS09Config : XmlSerrializedObject
	{
		private int iKlap;

		/// <summary>
		/// Only 0 and 1 are accepted, and any other value is dropped silently, so the stored value
		/// stays as it was.
		/// </summary>
		public int Klap
		{
			get
			{
				return this.iKlap;
			}
			set
			{
				if (value >= 0 && value <= 1)
				{
					this.iKlap = value;
				}
			}
		}

#if ORIGINAL_API
		// BridenoProcesses (plug-in config folder and extension) is declared nowhere; the base
		// class's empty filter and folder stand.
		public override string FileFilter
		{
			get
			{
				// The filter has the form "caption|*ext", the caption with the extension, then the
				// pattern, for the standard file dialog.
				return "Конфигурация СИ1-90" + BridenoProcesses.PluginConfigExtension + "|*" + BridenoProcesses.PluginConfigExtension;
			}
		}

		public override string DefaultDir
		{
			get
			{
				return BridenoProcesses.PluginConfigDir;
			}
		}
#endif

		public override XmlSerrializedObject CreateNew()
		{
			return new SAS09Config();
		}

		public override string EditorCaption
		{
			get
			{
				return "Конфигурация СИР-32";
			}
		}
	}
}
