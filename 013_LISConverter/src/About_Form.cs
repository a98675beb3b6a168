using System.Reflection;
using System.Windows.Forms;

namespace LISConverter
{
	/// <summary>
	/// О программе: название и версия сборки.
	/// </summary>
	public class About_Form : Form
	{
		public About_Form()
		{
			Text = "О программе";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(320, 110);

			var info = new Label
			{
				Dock = DockStyle.Fill,
				TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
				Text = "LIS Converter\r\nКонвертирование LIS и GDF в GDT и GDT в LIS\r\nВерсия " +
					Assembly.GetExecutingAssembly().GetName().Version
			};
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(info);
			Controls.Add(ok);
			AcceptButton = ok;
		}
	}
}
