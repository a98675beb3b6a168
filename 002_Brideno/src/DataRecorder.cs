using System;
using System.IO;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Brideno
{
	// Управление записью регистрируемых данных в файлы

	/// <summary>
	/// Исключение которое генерируется DataRecorder'ом
	/// </summary>
	public class DataRecorderException :Exception
	{
		const string errorMessage = "Ошибка при записи данных";

		/// <summary>
		/// Конструктор без параметров
		/// </summary>
		public DataRecorderException()
			:base(errorMessage)
		{}

		/// <summary>
		/// Конструктор с параметрами
		/// </summary>
		/// <param name="message">Сообщение</param>
		public DataRecorderException(string message)
			: base(errorMessage + "\r\n" + message)
		{ }

		/// <summary>
		/// Конструктор с параметрами
		/// </summary>
		/// <param name="auxMessage">Описывающее сообщение</param>
		/// <param name="inner">Исходное сообщение</param>
		public DataRecorderException(string auxMessage, Exception inner)
			: base(string.Format("{0} - {1}", errorMessage, auxMessage), inner)
		{ }
	}

	/// <summary>
	/// Запись полученных данных на диск
	/// </summary>
	public class DataRecorder
	{
		/// <summary>
		/// Not read by any code shown here.
		/// </summary>
		public int RecordInterval = 2000;

	    string FileName;

		public event EventHandler<TextMessageEventArgs> TextMessage;

		/// <summary>
		/// Добавляет данные для записи
		/// </summary>
		public async Task AddData(RegData data)
		{
            if (FileName == null)
                return;

			if (!data.IsOscData)
			{
				await Task.Run(() =>
				{
					lock (this)
					{
						// Reopens the file per record; OpenOrCreate plus Seek to End acts as an
						// append.
						using (FileStream fs = new FileStream(FileName, FileMode.OpenOrCreate))
						{
							fs.Seek(0, SeekOrigin.End);
							data.Serrialize(fs);
						}
					}
				});
			}
		}

	    /// <summary>
	    /// Does nothing, and FileName stays set, so recording continues after StopRecord.
	    /// </summary>
	    public void StopRecord()
        {
        }

		public void StartRecord(string fileName)
		{
			StopRecord();

            this.FileName = fileName;
 		}

		private void DoRecord(object sender, DoWorkEventArgs e)
		{
		}

		private void OnTextMessage(TextMessageEventArgs e)
		{
			if (TextMessage != null)
				TextMessage(this, e);
		}
	}
}
