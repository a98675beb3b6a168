using System;

namespace Brideno
{
	/// <summary>
	/// Ислючение для графиков от времени.
	/// </summary>
	public class GDTException : Exception
	{
		/// <summary>
		/// Ислючение для графиков от времени.
		/// </summary>
		/// <param name="message">Сообщение</param>
		public GDTException(string message) : base(message)
		{
		}
	}
}
