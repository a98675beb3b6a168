/*
 * One INI line: either a name=value pair or a comment, told apart by the Remark flag.
 */
namespace Brideno
{
	public class INIRecord
	{
		private string paramName;
		private string value;
		private bool remark;

		public string Name
		{
			get { return paramName; }
			set { paramName = value; }
		}

		public string Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public bool Remark
		{
			get { return remark; }
			set { remark = value; }
		}

		public INIRecord(string name, string value)
		{
			//связывает имя и значение
			this.paramName = name;
			this.value = value;
			this.remark = false;
		}

		/// <summary>
		/// The comment form keeps the whole text, including '#', in Value under a fixed name and
		/// sets Remark to true.
		/// </summary>
		public INIRecord(string value)
		{
			this.paramName = "Комментарии";
			this.value = value;
			this.remark = true;
		}

		public override string ToString()
		{
			//возвращает имя и значение
			return paramName + "=" + value;
		}

	}
}
