/*
 * Holds a display name, an integer command and an index; ToString returns the name, so list
 * controls such as ComboBox show that text for each item.
 */
using System;

namespace Brideno.Plugins
{
	public class ComboItem
	{
		private string name;

		private int cmd;

		private int index;

		/// <summary>
		/// Идентификатор
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Команда
		/// </summary>
		public int Cmd
		{
			get
			{
				return cmd;
			}
			set
			{
				cmd = value;
			}
		}

		public int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

		/// <summary>
		/// Returns null when Name was never set.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
