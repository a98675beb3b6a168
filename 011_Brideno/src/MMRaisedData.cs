/*
 * Pairs a mark with an integer depth in a mutable holder. Both values come from the constructor
 * and can be replaced later through properties.
 */
using System;

namespace Brideno
{
	public class MMRaisedData
	{
		#region Declarations

		private MMark  m;
		private Int32 depth;

		#endregion
		#region Constructor

		public MMRaisedData(MMark m, Int32 d)
		{
			this.m = m;
			this.depth = d;
		}
		#endregion
		#region Properties

		public MMark Mark
		{
			get{return this.m;}
			set{this.m = value;}
		}
		
		public Int32 Depth
		{
			get{return this.depth;}
			set{this.depth = value;}
		}
		#endregion
	}
}
