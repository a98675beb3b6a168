/*
 * Keeps a frame's values as an ordered list of CLSElement, looked up by mnemonic, with the first
 * match winning when mnemonics repeat. Readers such as TryGetValue, GetString and TryFillArray
 * report a missing mnemonic through their return value. The setters go through GetVarData, which
 * appends a new element when none matches, so setting a value also creates its entry. Write and
 * ToArray serialize each element in list order through the element's own Write. Both constructors
 * leave the list null, so Data must be assigned before lookups, serialization or NewItem are used.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.CodeDom;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace Brideno
{
	[EditorAttribute(typeof(System.Drawing.Design.UITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
	[TypeConverter(typeof(ItemsListArrayConvertor))]
	public class CLSDataFrame : IItemsCollection
	{
		private List<CLSElement> _Data;
		public List<CLSElement> Data
		{
			get { return _Data; }
			set { _Data = value; }
		}
		
		public CLSDataFrame()
		{
			
		}
		
		public CLSDataFrame(Stream s, List<CLSElementHeader> header)
		{
			
		}
		
		public override string ToString()
		{
			// Produces a time line and then one line per element; GetDate gives null when there is
			// no TIME. element or its mnemonic is too short, which shows as "Not defined".
			string ret = "TIME: " + (GetDate() != null ? GetDate().ToString() : "Not defined") + "\n";
			foreach(var element in Data)
				ret += element.ToString() + "\n";
			return ret;
		}
		
		public void Write(Stream s)
		{
			foreach(var data in Data)
				data.Write(s);
		}
		
		public bool TryFillArray(string mnem, float[] arr)
		{
			var x = Data.Find(a => a.Mnem == mnem );
			if (x == null) return false;
			if (x.DataType != CLSDataType.SingleArrayType) return false;
			// Copies at most arr.Length values and also stops at the end of the stream, e.g. Count
			// 10 and arr.Length 4 fills 4 slots; slots not reached keep their earlier contents.
			var len = x.Count > arr.Length ? arr.Length : x.Count;
			// Reading starts from the beginning of the element's stream on every call.
			x.Data.Position = 0;
			for(var i = 0; i < len && x.Data.Position < x.Data.Length; i++)
				arr[i] = x.Data.ReadSingle();
			
			return true;
		}
		
		public string GetString(string mnem)
		{
			var x = Data.Find(a => a.Mnem == mnem );
			// A missing mnemonic yields an empty string rather than an exception.
			if (x == null) return "";
			return x.GetDataString();
		}
		
		public bool TryGetValue(string mnem, out double v)
		{
			// v is 0 whenever false is returned.
			v = 0;
			var x = Data.Find(a => a.Mnem == mnem );
			if (x == null) return false;
			v = x.Val;
			return true;
		}
		
		public DateTime? GetDate()
		{
			const string TIME_MNEM = "TIME.";
			
			// Matches by Contains, so the prefix may sit anywhere in the mnemonic; the timestamp
			// is read from the mnemonic text itself, not from the element's stored value.
			var element = Data.Find(a => a.Mnem.Contains(TIME_MNEM));
			
			if (element is CLSElement)
			{
				var date = element.Mnem.Replace(TIME_MNEM, "");
				// Expects "dd.MM.yyyy HH:mm:ss" after the prefix is removed: characters 0-9 are
				// the date, 11-18 the time, e.g. "TIME.01.02.2020 13:45:07". A shorter mnemonic
				// yields no date.
				if (date.Length < 19) return null;
				var time = date.Substring(11, 8);
				date = date.Substring(0, 10);
				// ParseExact throws if the first ten characters don't fit the pattern, and
				// Convert.ToInt32 below throws on non-numeric time parts.
				DateTime ret = DateTime.ParseExact(date, "dd.MM.yyyy", System.Globalization.CultureInfo.InvariantCulture);
				var sp = time.Split(':');
				ret += new TimeSpan(Convert.ToInt32(sp[0]), Convert.ToInt32(sp[1]), Convert.ToInt32(sp[2]));
				return ret;
			}

			return null;
		}
		
		public string GetElementDataString(string mnem)
		{
			return Data.Find( a=>a.Mnem == mnem).GetDataString();
		}
		
		private CLSElement GetVarData(string a)
		{
			// Find-or-create: a new element gets only the mnemonic, so its DataType is the enum
			// default and its Count is 0.
			var rt = Data.Find(q => q.Mnem == a);
			if (rt == null) {			
				rt = new CLSElement();
				rt.Mnem = a;
				Data.Add(rt);
			}
			
			return rt;
		}
		
		public void SetArray(string mnem, float[] ar)
		{
			var d = GetVarData(mnem);
			
			d.Mnem = mnem;
			// Count becomes the number of floats, and each float adds 4 bytes from BitConverter in
			// machine byte order; the stream is left positioned at its end.
			d.Count = ar.Length;
			d.DataType = CLSDataType.SingleArrayType;
			d.Data = new MemoryStream(ar.Length * sizeof(float));
			foreach(var f in ar)
				d.Data.Write(BitConverter.GetBytes(f), 0, sizeof(float));
		}
		
		public void SetValue(string mnem,  double val )
		{
			var d = GetVarData(mnem);
			
			// Only Val changes, so how the value is serialized depends on the element's existing
			// DataType.
			d.Val = val;
		}
		public void SetStringValue(string mnem, string val )
		{
			var d = GetVarData(mnem);
			// The CLSElement setter throws unless DataType is already StringType, and a newly
			// created element has no type assigned here.
			d.StringVal = val;
		}
		
		public void SetSN(int sn)
		{
			SetValue("BAND.", sn);
		}
		
		public void SetDate(DateTime dt)
		{
			// dt.ToString() formats with the current culture.
			SetStringValue("TIME.", dt.ToString());
		}
		
		public byte[] ToArray()
		{
			// The bytes carry no mnemonics or separators, so splitting them back needs the
			// matching header list.
			var data = new MemoryStream();
			
			foreach(var element in Data)
			{
				element.Write(data);
			}
			
			return data.ToArray();
		}
		
		public bool DataTypeSupported(Type type)
		{
			return type == typeof(CLSElement);
		}
		
		public IList GetList()
		{
			return _Data;
		}
		
		public string CollectionName
		{
			get { return "Список данных в кадре"; }
		}
		
		public IItemsCollection Clone()
		{
			// The new frame refers to the same list instance, so changes made through either frame
			// show in both.
			return new CLSDataFrame(){ Data = this.Data};
		}
		
		public object NewItem()
		{
			var d = new CLSElement();
			_Data.Add(d);
			return d;
		}
		
		public void SomePropertyChanged(PropertyValueChangedEventArgs e)
		{
			
		}
		
		public object GetItem(string name)
		{
			// Asking for an unknown name adds a new element with that mnemonic.
			return GetVarData(name);
		}
	}
}
