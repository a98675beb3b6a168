using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Brideno
{
   [TypeConverter(typeof(ItemsListArrayConvertor))]
   public  class CLSDataFrame: IItemsCollection
    {
        public List<CLSElement> Data { get; set; }
            
        public CLSDataFrame()
        {
        }

         /// <summary>
         /// Elements are read in header order, and each one consumes its own bytes from the stream.
         /// Write and ToArray emit them in this same order, so the layout round-trips.
         /// </summary>
         public CLSDataFrame(Stream s, List<CLSElementHeader> header)
        {
            Data = new List<CLSElement>();
           
            foreach (var h in header)
            {
                Data.Add(h.CreateElement(s));
            }
        }

        public override string ToString()
        {
            string d = "";
            DateTime? dt=GetDate();
            if(dt!=null)
            {
                d=dt.Value.ToShortDateString();
            }
            
            return GetElementDataString("SM_LOT_SN")+" , "+d+" , ";
        }

        public void Write(Stream s)
        {
            foreach (CLSElement d in Data)
            {
                d.Write(s);
            }
        }

        /// <summary>
        /// Reads keys mnem+"01", mnem+"02", and so on; "T" with a length-3 array reads T01, T02,
        /// T03. It stops at the first missing or ASCII key, so earlier slots are already filled
        /// when it returns false.
        /// </summary>
        public bool TryFillArray (string mnem, float [] arr)
        {
            double v;
            for ( int i=0; i<arr.Length; i++)
            {
                var m=mnem+(i+1).ToString("00");
                if(TryGetValue(m, out v)==true)
                {
                    arr[i]=(float)v;
                }
                else
                {
                    return false;
                }
            }

            return true;

        }

        public  string GetString(string mnem)
        {
            var elm=GetElementByMnem(mnem);
             if(elm ==null) return null;
             if(elm!=null &&elm.DataType==CLSDataType.ASCII)
             {
                 return elm.StringVal;
             }
             return null;
        }
        
        /// <summary>
        /// Fails for unknown keys and for ASCII elements, and v is 0 in both cases.
        /// </summary>
        public bool TryGetValue(string mnem, out double v)
        {
          v=0;
          var elm=GetElementByMnem(mnem);
            if(elm ==null) return false;
            if(elm!=null &&elm.DataType==CLSDataType.ASCII)
            {
                v=0;
                return false;
            }
            v=elm.Val;
            return true;
        }

        public  double[] GetAllValues(string mnem)
        {
            // Returns every matching non-ASCII element, not just the first one, in stream order.
            return Data.Where(e => e.Mnem.Equals(mnem, StringComparison.OrdinalIgnoreCase)&&e.DataType!= CLSDataType.ASCII).Select(e => e.Val).ToArray();
        }

         public int GetSN()
        { 
            double sn;
            // A missing or ASCII serial leaves sn at 0, so this returns 0.
            TryGetValue("SM_LOT_SN", out sn);
            return (int)Math.Round(sn);
        }

        public DateTime? GetDate()
        { 
            // Expects day-month-year with '-' or '!' between parts, and exactly three parts.
            var dateString=GetElementDataString("DM_DATE_DDMMYY");
            var dats = dateString.Replace("!","-").Split('-');
            int day=0, mon=0,year=0 ;
            if(
                dats.Length==3&&
                int.TryParse(dats[0],out day) &&
                int.TryParse(dats[1],out mon) &&
                int.TryParse(dats[2],out year)&&
                day >0 &&
                day <=31 &&
                mon >0 &&
                mon <=12 &&
                year >0 &&
                year <100){

                    // Two-digit year pivot: 91-99 map to 1991-1999, and 1-90 map to 2001-2090.
                    // "05-03-24" gives 5 March 2024, and "01-01-95" gives 1 January 1995.
                    if(year>90)
                    {
                        year+=1900;
                    }else
                    {
                        year+=2000;
                    }

                    return new DateTime(year, mon,day);

                }
                return null;
        }

         /// <summary>
         /// Returns an empty string when the key is absent, so callers never get null.
         /// </summary>
         public string GetElementDataString(string mnem)
        {
            var elm=GetElementByMnem(mnem);
            if(elm!=null)
            {
                return elm.GetDataString();
            }
            return "";
        }

        /// <summary>
        /// Keys match case-insensitively, and the first match wins if keys repeat.
        /// </summary>
        CLSElement GetElementByMnem(string mnem)
        {
              return Data.FirstOrDefault(e=>e.Mnem.Equals(mnem, StringComparison.OrdinalIgnoreCase));

        }

        /// <summary>
        /// Both sides are trimmed, so padding in stored descriptions does not block a match.
        /// </summary>
        CLSElement GetElementByDescription(string desc)
        {
              return Data.FirstOrDefault(e=>e.Desc.Trim().Equals(desc.Trim(), StringComparison.OrdinalIgnoreCase));

        }

        /// <summary>
        /// Uses the same numbered keys as TryFillArray. Keys that are absent are skipped silently.
        /// </summary>
        public void SetArray(string mnem, float [] ar)
        {
            for ( int i=0; i<ar.Length; i++)
            {
                var m=mnem+(i+1).ToString("00");
                SetValue(m, ar[i]);
            }
        }

        /// <summary>
        /// Unknown keys are ignored and nothing is added.
        /// </summary>
        public void SetValue(string mnem, double val)
        {
            var elm=GetElementByMnem(mnem);
            if(elm!=null)
                elm.Val=val;
        }

        public void SetValueByDescription(string desc, double val)
        {
            var elm=GetElementByDescription(desc);
            if(elm!=null)
                elm.Val=val;
        }


        public void SetStringValue(string mnem, string val)
        {
             var elm=GetElementByMnem(mnem);
            if(elm!=null)
                elm.StringVal=val;
        }

        public void SetSN(int sn)
        {
             SetValue("SM_LOT_SN",sn);
        }

        public void SetDate(DateTime dt)
        {
             // Writes the year as two digits counted from 2000, so 2024 becomes "24".
             string d=dt.Day.ToString("00")+"-"+dt.Month.ToString("00")+"-"+(dt.Year-2000).ToString("00")+"-";
             SetStringValue("DM_DATE_DDMMYY", d);
        }


        public byte [] ToArray()
        {
             MemoryStream ms=new MemoryStream();
             BinaryWriter bw=new BinaryWriter(ms);
             foreach(var d in Data)
             {
                 bw.Write(d.ToArray());
             }
             return ms.ToArray();
        }

        public bool DataTypeSupported(Type type)
        {
            return false;
        }
        public System.Collections.IList GetList()
        {
            return Data;
        }

        public IItemsCollection Clone()
        {
            return this;
        }

        public object NewItem()
        {
            return null;
        }

        public string CollectionName 
        { 
            get { return "Lot";}
        }

        public void SomePropertyChanged()
        {
            
        }

        public object GetItem(string name)
        {
            return GetElementByMnem(name);
        }        
    }
}
