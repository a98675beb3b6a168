/*
 * Holds the header settings (direction, start depth and a list of text parameters) and turns them
 * into code page 866 bytes. Subclasses override GetBytes with their own layouts and reuse enc. The
 * base GetBytes joins all Params with no separator, then appends the field, well, today's short
 * date and operator from WellInfo.CurrentWellInfo, followed by Direction. Clear empties Params
 * only, leaving Direction and StartDepth as they were.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Brideno.Plugins
{
	public class AinkHeader
	{
		private string direction;

		private int startDepth;

		private List<string> parameters = new List<string>();

		/// <summary>
		/// Code page 866 is DOS Cyrillic, and this field is shared with subclasses; on .NET Core,
		/// GetEncoding(866) throws unless CodePagesEncodingProvider has been registered first.
		/// </summary>
		protected Encoding enc = Encoding.GetEncoding(866);

		public string Direction
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return direction;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				direction = value;
			}
		}

		public int StartDepth
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return startDepth;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				startDepth = value;
			}
		}

		public List<string> Params
		{
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return parameters;
			}
			[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// Assigning swaps the whole list, so a later Clear empties the list that was
				// passed in.
				parameters = value;
			}
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Clear()
		{
			Params.Clear();
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual byte[] GetBytes()
		{
			string text = "";
			foreach (string item in Params)
			{
				text += item;
			}
			text = text + " Field: " + WellInfo.CurrentWellInfo.Fld;
			text = text + " Well: " + WellInfo.CurrentWellInfo.Well;
			text = text + " Mesure date: " + DateTime.Now.ToShortDateString();
			text = text + " Operator:" + WellInfo.CurrentWellInfo.Operator;
			text += Direction;
			// A trailing NUL character ends the base header text, which the subclass layouts do
			// not add.
			text += "\0";
			return enc.GetBytes(text);
		}
	}
}
