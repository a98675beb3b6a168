/*
 * Exposes the frame list through IItemsCollection for property editing. GetList yields each
 * frame's header, and GetItem returns the first frame whose header name matches, or null. Clone
 * and NewItem return null, so no items are created through this interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Brideno
{
	[TypeConverter(typeof(ItemsListArrayConvertor))]
	public class CLSDataCollection : List<CLSDataFrame>, IItemsCollection
	{
		public CLSDataCollection() { }

		public bool DataTypeSupported(Type type) { return true; }

		public IList GetList() { return this.ConvertAll(p => p.Header).ToArray(); }

		public IItemsCollection Clone() { return null; }
		public object NewItem() { return null; }

		public string CollectionName { get { return "Данные"; } }
		public void SomePropertyChanged(PropertyValueChangedEventArgs e) {}

		public object GetItem(string name) 
		{
			return this.Find(p => p.Header.Name == name);
		}
	}
}
