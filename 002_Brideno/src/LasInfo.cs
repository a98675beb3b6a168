/*
 * Represents one LAS header entry as four strings (mnemonic, units, data, description) that start
 * empty. ToLine writes the entry as "MNEM.UNITS DATA : DESCRIPTION", and the string constructor
 * parses that same form back. ApplyVrible fills data and description from a variable collection
 * keyed by the lowercased, trimmed mnemonic. GetCloneWithData applies that lookup to the CloneXml
 * result rather than to this object.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;
using Brideno.Registration;

namespace Brideno;

[TypeConverter(typeof(LasInfoTypeConverter))]
[ExpandProperties]
public class LasInfo
{
	private string mnemValue;

	private string unitsValue;

	private string dataValue;

	private string descriptionValue;

	[DisplayName("Мнемоника")]
	[PropertyOrder(10)]
	public string MNEM
	{
		get
		{
			return mnemValue;
		}
		set
		{
			mnemValue = value;
		}
	}

	[DisplayName("Ед. измерения")]
	[PropertyOrder(20)]
	public string UNITS
	{
		get
		{
			return unitsValue;
		}
		set
		{
			unitsValue = value;
		}
	}

	[PropertyOrder(30)]
	[DisplayName("Данные")]
	public string DATA
	{
		get
		{
			return dataValue;
		}
		set
		{
			dataValue = value;
		}
	}

	[DisplayName("Примечание")]
	[PropertyOrder(40)]
	public string DESCRIPTION
	{
		get
		{
			return descriptionValue;
		}
		set
		{
			descriptionValue = value;
		}
	}

	public LasInfo()
	{
		mnemValue = "";
		unitsValue = "";
		dataValue = "";
		descriptionValue = "";
	}

	public LasInfo(string mnem, string data)
	{
		mnemValue = "";
		unitsValue = "";
		dataValue = "";
		descriptionValue = "";
		MNEM = mnem;
		DATA = data;
	}

	public LasInfo(string mnem, string units, string data, string desc)
	{
		mnemValue = "";
		unitsValue = "";
		dataValue = "";
		descriptionValue = "";
		MNEM = mnem;
		UNITS = units;
		DATA = data;
		DESCRIPTION = desc;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public string ToLine()
	{
		StringBuilder stringBuilder = new StringBuilder("");
		stringBuilder.Append(MNEM);
		stringBuilder.Append(".");
		// An empty UNITS still emits a space, so the data is always separated from the dot.
		if (UNITS != string.Empty)
		{
			stringBuilder.Append(UNITS + " ");
		}
		else
		{
			stringBuilder.Append(" ");
		}
		// Pads DATA so the colon sits at a fixed column. For example, "STRT" with units "M" gives
		// a 7-character prefix and a width of 28, so " :" follows character 35. A prefix longer
		// than 35 characters gives a negative width, which makes the format string invalid.
		int padWidth = 35 - stringBuilder.Length;
		string format = "{0, -" + padWidth + "} :";
		stringBuilder.AppendFormat(format, DATA, padWidth);
		stringBuilder.Append(" ");
		if (DESCRIPTION != string.Empty)
		{
			stringBuilder.Append(DESCRIPTION);
		}
		return stringBuilder.ToString();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public LasInfo(string line)
	{
		mnemValue = "";
		unitsValue = "";
		dataValue = "";
		descriptionValue = "";
		// A line with no space gives an entry whose four fields stay empty. Otherwise the line
		// must hold a dot and a colon. For "STRT.M 100.5 : start depth", the dot ends MNEM "STRT",
		// the first space after it ends UNITS "M", and the text up to the colon gives DATA
		// "100.5".
		if (line.Split(new char[1] { ' ' }, 2).Length <= 1)
		{
			return;
		}
		int dotPos = line.IndexOf('.');
		// The last colon is used, so DATA may contain colons but DESCRIPTION cannot.
		int colonPos = line.LastIndexOf(':');
		MNEM = line.Substring(0, dotPos).Trim();
		int spacePos = line.IndexOf(' ', dotPos);
		// A space right after the dot, as in "WELL. name : well", means there are no units.
		if (spacePos == dotPos + 1)
		{
			UNITS = "";
		}
		else
			UNITS = line.Substring(dotPos + 1, spacePos - dotPos - 1).Trim();
		DATA = line.Substring(spacePos, colonPos - spacePos).Trim();
		if (colonPos != line.Length)
		{
			DESCRIPTION = line.Substring(colonPos + 1, line.Length - colonPos - 1).Trim();
		}
		else
			DESCRIPTION = "";
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override string ToString()
	{
		string text = MNEM;
		if (DESCRIPTION != null)
		{
			string trimmedDescription = DESCRIPTION.Trim();
			if (trimmedDescription.Length > 0)
			{
				text = text + " [" + DESCRIPTION + "]";
			}
		}
		return text;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ApplyVrible(LasInfo info, VaribleCollection col)
	{
		// Results go into info, not this object, so the caller chooses which entry is updated.
		string text = MNEM.ToLower().Trim();
		if (!col.Contains(text))
		{
			return;
		}
		string data = col.Get(text).Data;
		// The value is split at its first colon, so "12.5:depth" sets DATA "12.5" and DESCRIPTION
		// "depth". Empty parts are dropped, so "12.5:" or a value with no colon goes whole into
		// DATA and leaves DESCRIPTION unchanged.
		string[] array = data.Split(new char[1] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (array.Length != 2)
		{
			info.DATA = data;
			return;
		}
		info.DATA = array[0];
		info.DESCRIPTION = array[1];
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public LasInfo GetCloneWithData(VaribleCollection col)
	{
		LasInfo lasInfo = ObjectExtensions.CloneXml(this) as LasInfo;
		ApplyVrible(lasInfo, col);
		return lasInfo;
	}
}
