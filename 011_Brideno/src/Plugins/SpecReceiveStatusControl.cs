/*
 * Shows accumulation progress in a progress bar and a device answer status in a label. AccTimeMax
 * and CurAccTime read and write the progress bar's Maximum and Value directly, so AccTimeMax
 * should be set before CurAccTime. SetAnswerStatus turns a status code into label text and color
 * and shows or hides the whole control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Brideno.Plugins
{
	public partial class SpecReceiveStatusControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// .ctor
		/// </summary>
		public SpecReceiveStatusControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Максимальное начальное значение накопления
		/// </summary>
		public int AccTimeMax
		{
			get { return Nakopl_progressBar.Maximum; }
			set { Nakopl_progressBar.Maximum = value; }
		}

		/// <summary>
		/// Значение текущего накопления
		/// </summary>
		public int CurAccTime
		{
			get { return Nakopl_progressBar.Value; }
			// ProgressBar throws ArgumentOutOfRangeException if the value is outside
			// Minimum..Maximum, so AccTimeMax must already be at least this value.
			set { Nakopl_progressBar.Value = value; }
		}

		/// <summary>
		/// Codes 0 to 6 show an error message and make the label and control visible. Code 10
		/// clears and hides them. Any other code changes nothing.
		/// </summary>
		public void SetAnswerStatus(int status)
		{
			switch (status) {
				case 0:
					Answer_Status.Text = "Ошибка 0: Причина не известна.";
					Answer_Status.BackColor = System.Drawing.Color.Blue;

					Answer_Status.Visible = true;
					this.Visible = true;
					break;

				case 1:
					Answer_Status.Text = "Ошибка 1: Сбой протокола обмена – ошибки контрольных сумм в пакетах от спектрометра.";
					Answer_Status.BackColor = System.Drawing.Color.Blue;

					Answer_Status.Visible = true;
					this.Visible = true;
					break;

				case 2:
					Answer_Status.Text = "Ошибка 2: Большая или малая скорость обмена.";
					// Code 2 is the only error with a BlueViolet background; every other error
					// uses Blue.
					Answer_Status.BackColor = System.Drawing.Color.BlueViolet;

					Answer_Status.Visible = true;
					this.Visible = true;
					break;

				case 3:
					Answer_Status.Text = "Ошибка 3: Нет связи с памятью FLASH (ошибка опроса ПЗУ).";
					Answer_Status.BackColor = System.Drawing.Color.Blue;

					Answer_Status.Visible = true;
					this.Visible = true;
					break;

				case 4:
					Answer_Status.Text = "Ошибка 4: Нет связи с преобразователем ацетилен/напряжение.";
					Answer_Status.BackColor = System.Drawing.Color.Blue;

					Answer_Status.Visible = true;
					this.Visible = true;
					break;

				case 5:
					Answer_Status.Text = "Ошибка 5: Нет связи с малошумовым усилителем (нижний).";
					Answer_Status.BackColor = System.Drawing.Color.Blue;

					Answer_Status.Visible = true;
					this.Visible = true;
					break;

				case 6:
					Answer_Status.Text = "Ошибка 6: Выбранный параметр приложения установлен на недопустимое значение.";
					Answer_Status.BackColor = System.Drawing.Color.Blue;

					Answer_Status.Visible = true;
					this.Visible = true;
					break;
				case 10:
					Answer_Status.Text = "";
					Answer_Status.BackColor = System.Drawing.Color.LightYellow;

					Answer_Status.Visible = false;
					// Hiding the whole control means the status stays hidden until a later call
					// passes code 0 to 6, which sets this.Visible back to true.
					this.Visible = false;
					break;
			}
		}
	}
}
