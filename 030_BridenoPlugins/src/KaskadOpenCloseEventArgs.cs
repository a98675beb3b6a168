/*
 * Event data that carries an open or close action and an associated name.
 */
using System;

namespace Brideno.Plugins
{
	public class KaskadOpenCloseEventArgs : EventArgs
	{
		public KaskadOpenCloseAction Action
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}
	}
}
