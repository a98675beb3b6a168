/*
 * Supplies property descriptors that show a registration object's entries as separately editable
 * properties: one maps an array index to an inner number of a PriborNumber, the other maps a
 * variable name to matching data items of a ReferInfo.
 */
#pragma warning disable CS1591

using System.ComponentModel;

namespace Brideno.Registration
{
	public partial class PriborNumberTypeConverter : ArrayConverter
	{
		private partial class PriborNumberPropertyDescriptor : SimplePropertyDescriptor
		{
			public override object GetValue(object component)
			{
				// An index past the Inners count, or a component of another type, yields null
				// instead of throwing.
				if (component is PriborNumber pnp && pnp.Inners.Count > index)
					return pnp.Inners[index].Number.ToString();
				return null;
			}
			public override void SetValue(object component, object value)
			{
				// Non-string values are ignored, and storing the text is left to SetNumber.
				if (component is PriborNumber pnp && value is string s)
					pnp.SetNumber(index, s);
			}
		}
	}
}

namespace Brideno.Registration.Refer
{
	public partial class ReferInfoTypeConverter : ArrayConverter
	{
		private partial class ReferInfoPropertyDescriptor : SimplePropertyDescriptor
		{
			public string Section
			{
				get => section;
				set => section = value;
			}

			public string VariableName
			{
				get => variableName;
				set => variableName = value;
			}

			#region Строковое представление раздела
			public override string DisplayName
			{
				get
				{
					// Unit and source are appended only when non-empty, so both must be non-null
					// because Length is read.
					string s = VariableName;
					if (unit.Length > 0)
						s += " (" + unit;
					if (source.Length > 0)
						s += "[" + source + "]";
					return s;
				}
			}
			#endregion

			#region Описание
			public override string Description => description;
			#endregion
			#region Параметры доступа к значению
			public override object GetValue(object component)
			{
				// Returns the Data of the first item whose Name equals the variable name; null
				// when none matches or the component is not a ReferInfo.
				if (component is ReferInfo eri)
					foreach (var i in eri.Data)
						if (i.Name == variableName)
							return i.Data;
				return null;
			}
			public override void SetValue(object component, object value)
			{
				// Every item with a matching name is updated, not only the first, and each write
				// is also passed to ReferEntry.AddValue.
				if (component is ReferInfo eri && value is string s)
					foreach (var i in eri.Data)
						if (i.Name == variableName)
						{
							i.Data = s;
							ReferEntry.AddValue(i.Name, s);
						}
			}
			#endregion
		}
	}
}
