/*
 * Lets a property grid expand an IItemsCollection: its summary line shows the item count, and
 * GetProperties lists one header row per ColumnsNamesAttribute on the collection type, followed by
 * one read-only row per item. Item rows are named by the item's ToString and fetch the item by
 * index from the live list when read.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Linq;

namespace Brideno
{
	public class ItemsListArrayConvertor : HeaderArrayConverter
	{
		/// <summary>
		/// Only IItemsCollection values shown with a context get the count text; anything else
		/// falls through to the header text or the base array conversion.
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (context != null && value is IItemsCollection)
			{
				return "(количество =" + "Вывести".Loc("", null) + " " + (value as IItemsCollection).GetList().Count.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public ItemsListArrayConvertor()
		{
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			List<PropertyDescriptor> list = new List<PropertyDescriptor>();
			IList items = null;
			if (value is IItemsCollection)
			{
				items = (value as IItemsCollection).GetList();
			}
			else
			{
				return new PropertyDescriptorCollection(list.ToArray());
			}
			// An empty collection gets no rows at all, not even the column headers.
			if (items.Count == 0)
			{
				return new PropertyDescriptorCollection(list.ToArray());
			}
			object[] customAttributes = value.GetType().GetCustomAttributes(true);
			for (int i = 0; i < customAttributes.Length; i++)
			{
				object customAttribute = customAttributes[i];
				if (customAttribute is ColumnsNamesAttribute)
				{
					ColumnsNamesAttribute columnsNamesAttribute = customAttribute as ColumnsNamesAttribute;
					list.Add(new HeaderArrayConverter.HeaderPropertyDescriptor("(" + columnsNamesAttribute.Name, ")" + columnsNamesAttribute.ValueName));
				}
			}
			int itemIndex = 0;
			while (itemIndex < items.Count)
			{
				// Row names come from ToString and may repeat, but each row carries its own index
				// and ItemIndexAttribute.
				list.Add(new ItemsListArrayConvertor.ItemIndexPropertyDescriptor(value.GetType(), items[itemIndex].GetType(), items[itemIndex].ToString(), itemIndex));
				itemIndex++;
			}
			return new PropertyDescriptorCollection(list.ToArray());
		}

		private class ItemIndexPropertyDescriptor : TypeConverter.SimplePropertyDescriptor
		{
			public ItemIndexPropertyDescriptor(Type Owner, Type col, string NameItem, int index) : base(Owner, NameItem, col)
			{
				this.index = index;
				this.AttributeArray = new Attribute[]
				{
					new ItemIndexAttribute(index)
				};
			}

			public override void SetValue(object component, object value)
			{
			}

			public override object GetValue(object component)
			{
				if (component is IItemsCollection)
				{
					IList list = (component as IItemsCollection).GetList();
					// The index is checked against the current list, so a row whose item has since
					// been removed reads as null instead of throwing.
					if (this.index < list.Count)
					{
						return list[this.index];
					}
				}
				return null;
			}

			private int index;
		}
	}
}
