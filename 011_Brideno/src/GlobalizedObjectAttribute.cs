using System;

namespace Brideno
{
	/// <summary>
	/// Аналог свойства Type с поддержкой локализации.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public class GlobalizedObjectAttribute: Attribute
	{
		private string _tableName;
		/// <summary>
		/// The table name can only be given here, since Table has no setter.
		/// </summary>
		public GlobalizedObjectAttribute(string name)
		{
			_tableName=name;
		}
		/// <summary>
		/// Имя таблицы описания.
		/// </summary>
		public string Table
		{
			get { return _tableName; }
		}
	}
}
