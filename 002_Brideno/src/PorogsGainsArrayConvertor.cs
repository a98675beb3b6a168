/*
 * Exposes a float array to TypeDescriptor-based editors as one editable row per element, and
 * collapses the whole array into a single line of text. GetProperties builds one
 * ArrayItemPropertyDescriptor per element. Rows get numeric labels from GetGainName when the array
 * has exactly three elements, and word labels from GetPorogName otherwise. ConvertTo produces the
 * collapsed text. Each descriptor stores only its element index and reads or writes that slot of
 * whatever float array it is handed, so edits change the array in place.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Threading;

namespace Brideno
{
	public class PorogsGainsArrayConvertor : ArrayConverter
	{
		/// <summary>
		/// PorogLength matches the six-name limit enforced by the literal in GetPorogName, and
		/// GainLength matches the three-element limit in GetGainName.
		/// </summary>
		public const int PorogLength = 6;

		public const int GainLength = 3;

		public override System.ComponentModel.PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			PropertyDescriptor[] propertyDescriptorArray;
			int elementIndex;
			string itemName;
			if (!(value is float[]))
			{
				// Anything other than a float array, including null, yields an empty collection
				// rather than an error.
				propertyDescriptorArray = new PropertyDescriptor[0];
			}
			else
			{
				propertyDescriptorArray = new PropertyDescriptor[((float[])value).Length];
				elementIndex = 0;
				while (elementIndex < propertyDescriptorArray.Length)
				{
					// Only a length of exactly three selects the numeric labels; any other length
					// uses word labels, so an array longer than six throws from GetPorogName once
					// the loop reaches index 6.
					if (propertyDescriptorArray.Length != 3)
					{
						itemName = this.GetPorogName(elementIndex);
					}
					else
					{
						itemName = this.GetGainName(elementIndex);
					}
					propertyDescriptorArray[elementIndex] = new PorogsGainsArrayConvertor.ArrayItemPropertyDescriptor(typeof(float[]), typeof(string), itemName, elementIndex);
					elementIndex++;
				}
			}
			return new PropertyDescriptorCollection(propertyDescriptorArray);
		}

		private string GetPorogName(int index)
		{
			if (index >= 6)
			{
				throw new ArgumentException("Index value cannot be larger than " + 6.ToString());
			}

			// A negative index matches no case and falls through to an empty name.
			switch (index)
			{
				case 0:
					{
						return "One";
					}
				case 1:
					{
						return "Two";
					}
				case 2:
					{
						return "Three";
					}
				case 3:
					{
						return "Four";
					}
				case 4:
					{
						return "Five";
					}
				case 5:
					{
						return "Six";
					}
			}

			return "";
		}

		private string GetGainName(int index)
		{
			int num;
			if (index >= 3)
			{
				string str = "Index value cannot be larger than ";
				num = 3;
				throw new ArgumentException(str + num.ToString());
			}
			// Labels are one-based: index 0 becomes "1" and index 2 becomes "3".
			num = index + 1;
			return num.ToString();
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
		{
			string joined;
			if (!(value is Array))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			if (destinationType == null)
			{
				throw new ArgumentNullException("destinationType");
			}
			if (!(destinationType == typeof(string)))
			{
				return base.ConvertTo(context, culture, value, destinationType);
			}
			else
			{
				joined = "";
				IEnumerator enumerator = ((Array)value).GetEnumerator();
				try
				{
					// Each float is formatted with the current culture and followed by a space, so
					// {1.5f, 2f} gives "1.5 2 " where the decimal separator is a dot; non-float
					// elements are skipped and an empty array gives an empty string.
					while (enumerator.MoveNext())
					{
						object current = enumerator.Current;
						if (current is float)
						{
							joined = joined + ((float)current).ToString() + " ";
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
				return joined;
			}
		}

		private class ArrayItemPropertyDescriptor : TypeConverter.SimplePropertyDescriptor
		{
			/// <summary>
			/// Position of the element this descriptor reads and writes; the array itself arrives
			/// as the component on every call and is not stored.
			/// </summary>
			private int index;

			public ArrayItemPropertyDescriptor(Type componentType, Type propertyType, string name, int index) : base(componentType, name, propertyType)
			{
				this.index = index;
			}

			public override object GetValue(object component)
			{
				if (component is float[])
				{
					float[] singleArray = (float[])component;
					// An index past the end of the array returns null instead of throwing.
					if (singleArray.Length <= this.index)
					{
						return null;
					}
					return singleArray[this.index];
				}
				return null;
			}

			public override void SetValue(object component, object value)
			{
				float[] singleArray;
				string currencyDecimalSeparator;
				if (component is float[])
				{
					singleArray = (float[])component;
					if (singleArray.Length > this.index)
					{
						if (value is float)
						{
							singleArray[this.index] = (float)value;
						}
						else if (value is string)
						{
							// Both '.' and ',' are replaced with the current culture's currency
							// decimal separator before parsing, so "2,5" and "2.5" both become 2.5
							// whichever separator the culture uses.
							currencyDecimalSeparator = Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
							string replace = (string)value;
							replace = replace.Replace(".", currencyDecimalSeparator);
							string str = replace;
							replace = str.Replace(",", currencyDecimalSeparator);
							try
							{
								singleArray[this.index] = Convert.ToSingle(replace);
							}
							catch
							{
								// Any parse failure, including an empty string, stores 0 rather
								// than keeping the old value.
								singleArray[this.index] = 0;
							}
						}
					}
					// Raised for any float array component, even when the index is out of range or
					// the value is neither float nor string and nothing was written.
					this.OnValueChanged(component, EventArgs.Empty);
				}
			}
		}
	}
}
