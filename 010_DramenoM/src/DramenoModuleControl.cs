/*
 * Shows one tool's name, number, address and type, one command panel per command bound to its
 * address, and a frame rate that SetFps rewrites.
 */
using System.Windows.Forms;

namespace DramenoM
{
	public partial class DramenoModuleControl : UserControl
	{
		public DramenoModuleControl()
		{
			InitializeComponent();
		}

		public DramenoModuleControl(HardFlash hf)
		{
			InitializeComponent();
			groupBox1.Text = hf.Name;
			Info_label.Text = $"№ {hf.DeviceNumber}\r\nАдрес: {hf.Adress} Тип: {hf.DeviceType}";

			foreach (var c in hf.Commands)
			{
				DramenoCommandControl cc = new DramenoCommandControl(c, hf.Adress);
				Cmd_flowLayoutPanel.Controls.Add(cc);
			}
		}

		public void SetFps(double fps)
		{
			// One decimal place, so 12.36 shows as 12.4.
			FPS_label.Text = $"Кадров/с: {fps.ToString("0.0")}";
		}
	}
}
