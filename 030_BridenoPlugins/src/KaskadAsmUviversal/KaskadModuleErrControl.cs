/*
 * Shows a module's name and its status text, colored green when the status reads OK and red
 * otherwise; ModuleStatusItem applies the same test for data-bound lists.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Brideno.Plugins.KaskadAsmUviversal
{
	public partial class KaskadModuleErrControl : UserControl
	{
		public KaskadModuleErrControl()
		{
			InitializeComponent();
		}

		public KaskadModuleErrControl(string name)
		{
			InitializeComponent();
			this.Tag = Name_label.Text = name;
		}

		public void SetStatus(string status)
		{
			status = status.ToUpper();
			Status_label.Text = status;
			// The test checks both Latin "OK" and Cyrillic "ОК" after upper-casing, and a plain
			// substring match means "not ok" also shows green.
			bool ok = status.Contains("OK") || status.Contains("ОК");
			Status_label.ForeColor = ok ? Color.Green : Color.Red;
		}
	}

	public class ModuleStatusItem
	{
		public string Name { get; set; }
		public string Status { get; set; }
		public string Color
		{
			get
			{
				if (!OK)
					return "Red";
				return "Green";
			}
		}

		public bool OK
		{
			get
			{
				return Status.ToUpper().Contains("OK") || Status.ToUpper().Contains("ОК");
			}
		}
	}
}
