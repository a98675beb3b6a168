using System;
using System.Threading;
using System.Windows.Forms;

namespace LISConverter
{
	/// <summary>
	/// Обработчик необработанных исключений потока интерфейса: запись в журнал ошибок настроек и
	/// сообщение пользователю; программа продолжает работу.
	/// </summary>
	internal class CustomExceptionHandler
	{
		private readonly Settings _settings;

		public CustomExceptionHandler(Settings settings)
		{
			_settings = settings;
		}

		public void OnThreadException(object sender, ThreadExceptionEventArgs t)
		{
			Exception e = t.Exception;
			string message = e.Message;
			if (e.InnerException != null)
				message += "\r\n" + e.InnerException.Message;

			_settings.Errors.Add(
				DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() + ":" + "\r\n" +
				message);
			_settings.Save();

			MessageBox.Show(message, @"LIS Converter", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
