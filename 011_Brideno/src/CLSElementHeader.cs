/*
 * Describes one field: unit, mnemonic, data type, item count, default and description. The text
 * form "(unit,mnem,type,count,default,desc)" is produced by ToString and parsed by the string
 * constructor. CreateElement copies the layout into a new CLSElement and reads its value from a
 * stream.
 */
using System;
using System.IO;

namespace Brideno
{
    public partial class CLSElementHeader : IStringEditable
    {
		private CLSDataType _DataType;
		public string DataTypeName
		{
			get { return TypeName[(int)DataType]; }
		}
		
		public CLSDataType DataType
		{
			get { return _DataType; }
			set { 	_DataType = value;
				// Selecting the clustered type resets Count to 1.
				if (value == CLSDataType.ClusteredType) Count = 1; }
		}
		
		private int _Count;
		public int Count
		{
			get { return _Count; }
			set { _Count = value; }
		}
		public int SizeBytes
		{
			get { return Count * SizeListBytes[(int)DataType]; }
		}
		
		private string _Unit;
		public string Unit
		{
			get { return _Unit; }
			set { _Unit = value; }
		}
		
		private string _Mnem;
		public string Mnem
		{
			get { return _Mnem; }
			set { _Mnem = value; }
		}
		
		private string _Desc;
		public string Desc
		{
			get { return _Desc; }
			set { _Desc = value; }
		}
		
		private string _DefualtVal;
		public string DefualtVal
		{
			get { return _DefualtVal; }
			set { _DefualtVal = value; }
		}
		
		public CLSElementHeader()
		{
			
		}
		
		public CLSElementHeader(string line)
		{
			// For "(m,DEPT,1,4,0,Depth)" the split gives "", "m", "DEPT", "1", "4", "0", "Depth",
			// "", so the fields start at index 1; a comma inside a field shifts every later index.
			var lst = line.Split(new char[ 3 ]{ '(', ')', ',' });
			Unit = lst[ 1 ];
			var ln = lst[ 2 ].Trim();
			Mnem = ln ;
			// The number is a position in the Enum.GetValues order, not the raw enum value.
			DataType = (CLSDataType)Enum.GetValues(typeof(CLSDataType)).GetValue(Convert.ToInt32( lst[ 3 ] ));
			Count = Convert.ToInt32( lst[ 4 ] );
			DefualtVal = lst[ 5 ];
			Desc = lst[ 6 ];
		}
		
		public override string ToString()
		{
			return "(" + Unit + "," + Mnem.Replace("\n", "\\n").Replace("\r", "\\r")  + "," + 
				((int)DataType).ToString() + "," + Count.ToString() 
				+ "," + DefualtVal.Replace("\n", "\\n").Replace("\r", "\\r")  + "," + Desc.Replace("\n", "\\n").Replace("\r", "\\r")  + ")";
		}
		
		public CLSElement CreateElement(Stream s)
		{
			// The initializer sets Count before DataType, so a clustered header still yields an
			// element with Count 1.
			var d = new CLSElement{
				Unit = Unit,
				Count = Count,
				Mnem = Mnem,
				DataType = DataType,
			};
			
			d.Read(s);
			
			return d;
		}
		
		public bool CanConvertFromString()
		{
			return true;
		}
		public string ConvertToString()
		{
			return ToString();
		}
		public void ConvertFromString(string str)
		{
			// Parsing into a temporary means bad text throws before any field of this header
			// changes.
			var t = new CLSElementHeader(str);
			Unit = t.Unit;
			Mnem = t.Mnem;
			// DataType is assigned before Count, so a parsed Count survives even for the clustered
			// type.
			DataType = t.DataType;
			Count = t.Count;
			DefualtVal = t.DefualtVal;
			Desc = t.Desc;
		}
    }
}
