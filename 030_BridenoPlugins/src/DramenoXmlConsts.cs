/*
 * Holds a name, an optional date and a list of Constant entries in one mutable container, starting
 * with an empty list so Constants is non-null unless a caller assigns null.
 */
using Brideno;
using System;
using System.Collections.Generic;
using Brideno.Registration;

namespace Brideno.Plugins 
{
	public class DramenoXmlConsts
	{
		string _name;	
		/// <summary>
		/// Nullable, so a missing date stays null rather than DateTime.MinValue.
		/// </summary>
		Nullable<DateTime> _dt;	
		List<Constant> _constants;
		public String Name	{
			get{ return _name;}
			set{ _name = value; }
		}
		
		public Nullable<DateTime> Date	{
			get{ return _dt;}
			set{ _dt = value; }
		}
		
		public List<Constant> Constants	{
			get{ return _constants;}
			set{ _constants = value; }
		}
		public DramenoXmlConsts() : 
				base()
		{
			Constants = new List<Constant>();
		}
	}
}
