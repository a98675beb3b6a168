/*
 * Describes per-tool statistics as a list of items, each with a name, a num string and decimal
 * hours and dist, under a type derived from XmlSerrializedObject. Combine takes another whole stat
 * and Add takes one set of item values. CreateNew returns a new instance of this exact type.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Brideno
{ 
	public class ToolRuningHoursStat : XmlSerrializedObject
	{
		/// <summary>
		/// Nothing here assigns items, so Items reads null until it is set.
		/// </summary>
		private List<ToolRuningHoursStatItem> items;
        public List<ToolRuningHoursStatItem> Items 
		{ 
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return items; } 
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { items = value; }
		}

		public class ToolRuningHoursStatItem
		{
			private string name;
			public string Name 
			{ 
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return name; } 
				[MethodImpl(MethodImplOptions.NoInlining)]
				set { name = value; }
			}

			private string num;
			public string Num 
			{ 
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return num; } 
				[MethodImpl(MethodImplOptions.NoInlining)]
				set { num = value; }
			}

			private decimal hours;
			public decimal Hours 
			{ 
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return hours; } 
				[MethodImpl(MethodImplOptions.NoInlining)]
				set { hours = value; }
			}

			private decimal dist;
			public decimal Dist 
			{ 
				[MethodImpl(MethodImplOptions.NoInlining)]
				get { return dist; } 
				[MethodImpl(MethodImplOptions.NoInlining)]
				set { dist = value; }
			}

			/// <summary>
			/// A public parameterless constructor together with public get/set pairs lets a
			/// serializer create an item and fill each property by name.
			/// </summary>
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ToolRuningHoursStatItem()
			{
			}
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Combine(ToolRuningHoursStat stat)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Add(string tool, string num, decimal hours, decimal dist)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ToolRuningHoursStat()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override XmlSerrializedObject CreateNew()
		{
			return new ToolRuningHoursStat();
		}
	}
}
