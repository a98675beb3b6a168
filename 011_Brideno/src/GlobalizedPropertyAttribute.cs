using System;
using System.ComponentModel;

namespace Brideno
{
	/// <summary>
	/// Аналог свойств Name и Description с поддержкой локализации.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class GlobalizedPropertyAttribute: Attribute
	{
		/// <summary>
		/// Plain data holder with no lookup of its own; AllowMultiple = false allows one per
		/// property.
		/// </summary>
		private string _name;
		private string _description;
		private string _table;
		/// <summary>
		/// Для подстановки.
		/// </summary>
		public GlobalizedPropertyAttribute(){}
		/// <summary>
		/// Задание имени и описания с поддержкой выбора языковой версии.
		/// </summary>
		/// <param name="table">Имя ресурса локализации.</param>
		public GlobalizedPropertyAttribute(string table)
		{
			// Name and Description stay null unless given as named arguments, e.g.
			// [GlobalizedProperty("T", Name = "N")].
			_table=table;
		}
		/// <summary>
		/// Извлечение системного имени.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name=value; }
		}
		/// <summary>
		/// Извлечение описания свойства.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set { _description=value; }
		}
		/// <summary>
		/// Имя ресурса описания свойства.
		/// </summary>
		public string Table
		{
			get { return _table; }
			set { _table=value; }
		}
	}
}
