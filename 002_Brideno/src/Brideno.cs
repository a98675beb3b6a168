/*
 * Declares a message-only exception type and a plain item that holds one text plus a list of
 * sub-item strings.
 */
using System;
using System.Collections.Generic;

namespace Brideno
{
	public class LISException : Exception
	{
		public LISException(string message)
			: base(message)
		{

		}
	}

	public class LisListViewItem
	{
		private string text;
		private List<string> subitems;

		public string Text { get => text; set => text = value; }
		public List<string> SubItems { get => subitems; set => subitems = value; }

		public LisListViewItem()
		{
			// SubItems starts as an empty list rather than null, so callers can add entries
			// straight away.
			subitems = new List<string>();
		}
	}
}
