/*
 * Reorders the properties that TypeDescriptor reports for an object by an integer taken from
 * PropertyOrderAttribute, breaking ties by name. PropertySorter collects each property's name and
 * order into PropertyOrderPair objects and sorts them through CompareTo. It then hands the
 * resulting name list to PropertyDescriptorCollection.Sort.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Brideno
{
	public class PropertyOrderPair : IComparable
	{
		private int _order;

		private string _name;

		public string Name
		{
			get
			{
				return this._name;
			}
		}

		public PropertyOrderPair(string name, int order)
		{
			this._order = order;
			this._name = name;
		}

		/// <summary>
		/// Lower order sorts first, and equal orders fall back to a culture-sensitive
		/// string.Compare on the names; the argument must be a PropertyOrderPair or the cast
		/// throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			int otherOrder;
			string otherName;
			otherOrder = ((PropertyOrderPair)obj)._order;
			if (otherOrder != this._order)
			{
				return (otherOrder <= this._order ? 1 : -1);
			}
			otherName = ((PropertyOrderPair)obj)._name;
			return string.Compare(this._name, otherName);
		}
	}

	public class PropertySorter : TypeConverter
	{
		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, attributes);
			// When there is no context, or the context's instance is an object array, the default
			// property order is returned unchanged.
			if (context == null)
			{
			}
			else if (!(context.Instance is object[]))
			{
				ArrayList arrayLists = new ArrayList();
				IEnumerator enumerator = properties.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						PropertyDescriptor current = (PropertyDescriptor)enumerator.Current;
						Attribute item = current.Attributes[typeof(PropertyOrderAttribute)];
						if (item != null)
						{
							PropertyOrderAttribute propertyOrderAttribute = (PropertyOrderAttribute)item;
							arrayLists.Add(new PropertyOrderPair(current.Name, propertyOrderAttribute.Order));
						}
						else
						{
							// A property without the attribute gets order 0, so it sorts before
							// any with a positive order: for A (order 2), B (none) and C (order 1)
							// the result is B, C, A.
							arrayLists.Add(new PropertyOrderPair(current.Name, 0));
						}
					}
				}
				finally
				{
					IDisposable disposable = enumerator as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
				arrayLists.Sort();
				ArrayList arrayLists1 = new ArrayList();
				IEnumerator enumerator1 = arrayLists.GetEnumerator();
				try
				{
					while (enumerator1.MoveNext())
					{
						PropertyOrderPair current1 = (PropertyOrderPair)enumerator1.Current;
						arrayLists1.Add(current1.Name);
					}
				}
				finally
				{
					IDisposable disposable1 = enumerator1 as IDisposable;
					if (disposable1 == null)
					{
					}
					else
					{
						disposable1.Dispose();
					}
				}
				// Sort places the named properties first, in exactly this sequence; since every
				// name came from this same collection, all of them are placed.
				return properties.Sort((string[])arrayLists1.ToArray(typeof(string)));
			}
			return properties;
		}
	}
}
