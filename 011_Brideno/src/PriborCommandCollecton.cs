/*
 * Holds PriborCommand items as an ordinary List<PriborCommand>, so indexing, adding and
 * enumeration come from the list itself. It also adds the IItemsCollection members and a static
 * factory that takes a file name. ItemsListArrayConvertor governs how the collection is converted
 * at design time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Brideno
{
	[TypeConverter(typeof(ItemsListArrayConvertor))]
	public class PriborCommandCollecton : List<PriborCommand>, IItemsCollection
	{
		public Dictionary<string, List<PriborCommand>> GetGroups()
		{
			return null;
		}

		/// <summary>
		/// This returns true for any Type passed in, including null.
		/// </summary>
		public bool DataTypeSupported(Type type)
		{
			return true;
		}

		public IList GetList()
		{
			return null;
		}

		public object GetItem(string name)
		{
			return null;
		}

		public void SomePropertyChanged(PropertyValueChangedEventArgs e)
		{
		}

		public static PriborCommandCollecton FromOldCfg(string fileName)
		{
			return null;
		}

		public override string ToString()
		{
			return null;
		}

		public string CollectionName
		{
			get
			{
				return null;
			}
		}

		public IItemsCollection Clone()
		{
			return null;
		}

		public object NewItem()
		{
			return null;
		}
	}
}
