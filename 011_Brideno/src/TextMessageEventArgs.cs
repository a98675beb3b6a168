using System;

namespace Brideno
{
	public class TextMessageEventArgs : EventArgs
	{
		/// <summary>
		/// title and message start as empty strings, so the constructors that take no title or no
		/// message still leave non-null text.
		/// </summary>
		private string title = "", message = "";
		private System.Drawing.Icon icon;
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public TextMessageEventArgs()
		{
		}
		/// <summary>
		/// Unlike Message, Title has a setter, so a handler can change it after construction.
		/// </summary>
		public string Title
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public TextMessageEventArgs(string msg)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public TextMessageEventArgs(string msg, System.Drawing.Icon icon)
		{
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public TextMessageEventArgs(string title, string msg, System.Drawing.Icon icon)
		{
		}
		/// <summary>
		/// Message has no setter, so it can be assigned only from the constructors and stays fixed
		/// once the event arguments are created.
		/// </summary>
		public string Message
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
		}
		/// <summary>
		/// Icon also has a setter and may be changed after construction.
		/// </summary>
		public System.Drawing.Icon Icon
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] get;
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)] set;
		}
	}
}
