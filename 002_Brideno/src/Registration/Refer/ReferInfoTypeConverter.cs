/*
 * Exposes a ReferInfo's items as rows in a property grid. GetProperties builds one SimpleProp per
 * ReferInfoData and picks a resource group by whether the edited instance is a Curve. Each
 * SimpleProp then fills its labels from the matching ReferEntry. Reads and writes go to the Data
 * list by name. ConvertTo shows a collapsed ReferInfo as a localized label plus its item count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using Brideno.Registration;

#nullable enable

namespace Brideno.Registration.Refer
{
	public class ReferInfoTypeConverter : ArrayConverter
	{
		private class SimpleProp : SimplePropertyDescriptor
		{
			private string description = "";

			private string unit = "";

			private string varName = "";

			public string FileName { get; set; } = "";

			public string DataName { get; set; } = "";

			public override string DisplayName
			{
				get
				{
					string result = DataName;
					// The unit and variable name are appended only when a ReferEntry was found and
					// supplied them; otherwise the name shows alone.
					if (unit.Length > 0)
					{
						result = result + " (" + unit;
					}
					if (varName.Length > 0)
					{
						result = result + " [" + varName + "]";
					}
					return result;
				}
			}

			public override string? Description => description;

			public SimpleProp(Type owner, Type type, string name, string path, string groupName)
				: base(owner, name, type)
			{
				DataName = path;
				description = "";
				unit = "";
				varName = "";
				// The lookup key joins the application registry path with the group chosen in
				// GetProperties; a null entry leaves FileName and all labels empty.
				ReferEntry entry = ReferEntry.GetEntry(string.Concat(RegPaths.App, groupName), name);
				FileName = "";
				if (entry != null)
				{
					FileName = Path.GetFileName(entry.FileName);
					description = entry.Description;
					unit = entry.Unit;
					varName = entry.VaribleName;
				}
				List<Attribute> list = new List<Attribute>(AttributeArray);
				list.Add(new ReferSourceAttribute(groupName));
				AttributeArray = list.ToArray();
			}

			public override object? GetValue(object? component)
			{
				if (component is ReferInfo referInfo)
				{
					// Returns the first item whose Name equals DataName, or null when none matches
					// or the component is not a ReferInfo.
					foreach (ReferInfoData current in referInfo.Data)
					{
						if (current.Name != DataName)
						{
							continue;
						}
						return current.Data;
					}
				}
				return null;
			}

			public override void SetValue(object? component, object? value)
			{
				if (component is ReferInfo referInfo && value is string)
				{
					// Unlike GetValue, every item with a matching name is updated and recorded, so
					// duplicate names all receive the value; non-string values are ignored.
					foreach (ReferInfoData current in referInfo.Data)
					{
						if (current.Name == DataName)
						{
							current.Data = (string)value;
							ReferEntry.AddValue(current.Name, (string)value);
						}
					}
				}
			}
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (value is ReferInfo && destinationType == typeof(string))
			{
				return StringExtentions.Loc("Loc_MbrCnt", "", null) + (value as ReferInfo).Data.Count.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			ReferInfo? referInfo = value as ReferInfo;
			List<SimpleProp> list = new List<SimpleProp>();
			if (referInfo != null)
			{
				string text = "Loc_SaberCahalatmAer";
				if (context.Instance is Curve)
				{
					text = "Loc_AmalatmaLitsAvat";
				}
				// A multi-selection counts as curves when its first element is a Curve.
				if (context.Instance is object[] array && array.Length != 0 && array[0] is Curve)
				{
					text = "Loc_AmalatmaLitsAvat";
				}
				foreach (ReferInfoData current in referInfo.Data)
				{
					list.Add(new SimpleProp(referInfo.GetType(), current.GetType(), current.Name, current.Name, text));
				}
			}
			// Ordering by file name keeps members of one source file together; members without an
			// entry have an empty FileName and sort first.
			SimpleProp[] sortedProps = list.OrderBy((SimpleProp p) => p.FileName).ToArray();
			return new PropertyDescriptorCollection(sortedProps);
		}
	}
}
