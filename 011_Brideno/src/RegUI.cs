using System;

namespace Brideno
{

	public class RegUI
	{
		#region Declarations

		private Int32 reli = 0;
		private Int32 revers = 0;
		#endregion
		#region Constructors

		public RegUI(Int32 i, Int32 u)
		{
			this.reli = i;
			this.revers = u;
		}
		#endregion
		#region Properties

		public Int32 I
		{
			get{return this.reli;}
			set{this.reli = value;}
		}
		
		public Int32 U
		{
			get{return this.revers;}
			set{this.revers = value;}
		}
		#endregion
	}
}
