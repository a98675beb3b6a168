/*
 * Holds LAS entries in order and finds them by exact, case-sensitive mnemonic through GetItem,
 * which every lookup method uses. ChangeVal updates only an existing entry, while SetVal also
 * appends a new one. GetVal and GetDoubleVal return null when the mnemonic is absent. The
 * IItemsCollection members let the list be edited as a list of LasInfo items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;

namespace Brideno;

[TypeConverter(typeof(ItemsListArrayConvertor))]
[ExpandProperties]
public class LasInfoCollection : List<LasInfo>, IItemsCollection
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ChangeVal(string name, string val)
	{
		LasInfo itemInfo = GetItem(name) as LasInfo;
		if (itemInfo != null)
		{
			itemInfo.DATA = val;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ChangeVal(string name, string val, string units, string desc)
	{
		LasInfo itemInfo = GetItem(name) as LasInfo;
		if (itemInfo != null)
		{
			itemInfo.DATA = val;
			itemInfo.UNITS = units;
			itemInfo.DESCRIPTION = desc;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetVal(string name, string val, string units, string desc)
	{
		LasInfo lasInfo = GetItem(name) as LasInfo;
		if (lasInfo == null)
		{
			lasInfo = new LasInfo();
			lasInfo.MNEM = name;
			Add(lasInfo);
		}
		lasInfo.UNITS = units;
		lasInfo.DATA = val;
		lasInfo.DESCRIPTION = desc;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string GetVal(string name)
	{
		LasInfo lasInfo = GetItem(name) as LasInfo;
		if (lasInfo == null)
		{
			return null;
		}
		return lasInfo.DATA;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public double? GetDoubleVal(string name)
	{
		double result;
		// Returns null both for a missing entry and for DATA that double.TryParse rejects after
		// NormDecimal, so callers cannot tell the two cases apart.
		if (GetItem(name) is LasInfo lasInfo && double.TryParse(lasInfo.DATA.NormDecimal(), out result))
		{
			return result;
		}
		return null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string ToList()
	{
		StringBuilder stringBuilder = new StringBuilder();
		foreach (LasInfo item in (List<LasInfo>)this)
		{
			// Each entry becomes one ToLine text followed by a line break.
			stringBuilder.AppendLine(item.ToLine());
		}
		return stringBuilder.ToString();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetData(LasInfoCollection col)
	{
		// Merges by mnemonic. A matching entry takes only the incoming DATA and keeps its own
		// units and description. An unmatched item is added as the same object, so it is then
		// shared with col.
		foreach (LasInfo item in (List<LasInfo>)col)
		{
			bool found = false;
			foreach (LasInfo existing in (List<LasInfo>)this)
			{
				if (item.MNEM == existing.MNEM)
				{
					existing.DATA = item.DATA;
					found = true;
					break;
				}
			}
			if (!found)
			{
				Add(item);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public bool DataTypeSupported(Type type)
	{
		return type == typeof(LasInfo);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public IList GetList()
	{
		return this;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public IItemsCollection Clone()
	{
		return ObjectExtensions.CloneXml(this) as LasInfoCollection;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public object NewItem()
	{
		return new LasInfo("Новая запись", "");
	}

	public string CollectionName
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return "";
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SomePropertyChanged()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public object GetItem(string name)
	{
		// A linear scan that returns the first match, so a later entry with a duplicate mnemonic
		// is never found here.
		foreach (LasInfo item in (List<LasInfo>)this)
		{
			if (item.MNEM == name)
			{
				return item;
			}
		}
		return null;
	}
}
