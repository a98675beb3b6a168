namespace LISConverter.Properties
{
	/// <summary>
	/// Сообщения программы.
	/// </summary>
	internal static class Messages
	{
		internal const string FileNotOpened = "Файл не открыт.";
	}
}
