using System;
using System.ComponentModel;
using System.Reflection;

namespace Brideno
{
	/// <summary>
	/// Аналог свойства Category с поддержкой локализации.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public partial class GlobalizedCategoryAttribute: CategoryAttribute
	{
		/// <summary>
		/// Used only by code outside this file; nothing here reads or writes it except through
		/// TableName.
		/// </summary>
		private string _tableName;
		private Type _type;
		private bool _isSimple;
		private string _eng;
		private string _rus;
		/// <summary>
		/// Для подстановки.
		/// </summary>
		public GlobalizedCategoryAttribute(): base(){}
		/// <summary>
		/// Задание без поддержки языков.
		/// </summary>
		/// <param name="name"> Простое имя для свойства.</param>
		public GlobalizedCategoryAttribute(string name): base(name)
		{
		}
		/// <summary>
		/// Задание имени с поддержкой двух языков.
		/// </summary>
		/// <param name="eng">Английское имя</param>
		/// <param name="rus">Русское имя</param>
		public GlobalizedCategoryAttribute(string eng, string rus): base(true? eng : rus)
		{
			// Eng and Rus are stored for reflection; the base name above is always built from eng.
			_eng = eng;
			_rus = rus;
			Type = null;
			// Marks this attribute as simple, so GetLocalizedString returns the category text
			// unchanged. The other constructors leave _isSimple false.
			IsSimple = true;
		}
		/// <summary>
		/// Тип базовой таблицы для описания.
		/// </summary>
		public Type Type
		{
			get { return _type; }
			set { _type=value; }
		}
		/// <summary>
		/// Признак простого задания свойства - только с полями Eng, Rus.
		/// </summary>
		public bool IsSimple
		{
			get { return _isSimple; }
			set{ _isSimple=value; }
		}
		/// <summary>
		/// Английское обозначение.
		/// </summary>
		public string Eng
		{
			get { return _eng; }
			set { _eng=value; }
		}
		/// <summary>
		/// Русское обозначение.
		/// </summary>
		public string Rus
		{
			get { return _rus; }
			set { _rus=value; }
		}
		/// <summary>
		/// Имя таблицы описания.
		/// </summary>
		public string TableName
		{
			get { return _tableName; }
			set { _tableName=value; }
		}
		/// <summary>
		/// Извлечение строки с выбранным языком.
		/// </summary>
		/// <param name="value">Исходная строка.</param>
		/// <returns>Результат: либо исходная строка.</returns>
		protected override string GetLocalizedString(string value)
		{
			// When not simple and not Russian, Type must be non-null and expose a public static
			// GetPropertiesDescription that returns an object array of at least three elements;
			// element 2 is used as the category text.
			return _isSimple? value: _isRussian? Convert.ToString(base.GetLocalizedString(value)): 
				Convert.ToString(((object[])Type.InvokeMember("GetPropertiesDescription", BindingFlags.Static|BindingFlags.Public|BindingFlags.InvokeMethod, null, null, new object[]{value}))[2]);
		}
	}
}
