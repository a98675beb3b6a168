/*
 * Describes a road as an inclusive span of positions and keeps an ordered collection of roads that
 * a property grid can edit. Each road stores a start and a width, and its end is derived from
 * them. Roads are created, renamed, parsed from "start-end" or width-only text, replaced and
 * re-laid in list order. The same file holds a name-to-visibility list for spectrum groups and a
 * color wrapper that is serialized as an ARGB integer.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Brideno.Registration
{
    [Serializable]
    [ComVisible(true)]
    [GlobalizedObjectAttribute("vCWW1e12UInJSF7fhk.UTQ9Ba21Gln3wgp2jQ")]
    [TypeConverter(typeof(ObjectInListTypeConverter))]
	public class Road : GlobalizedObject, IRoad, IXmlClonable, IStringEditable
    {
        /// <summary>
        /// Double views of the decimal properties, hidden from the property grid, for callers that
        /// need floating-point values.
        /// </summary>
        [Browsable(false)]
        public double Start_Position
        {
            get
            {
                return (double)StartPosition;
            }
        }

        [Browsable(false)]
        public double Road_Width
        {
            get
            {
                return (double)RoadWidth;
            } 
        }

        [Browsable(false)]
        public double End_Position
        {
            get
            {
                return (double)EndPosition;
            }
        }

        private string _Name;
		[PropertyOrder(5)]
		[ReadOnly(true)]
		[TxtFormatter]
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}

        private bool _Visible;
		[PropertyOrder(20)]
		[TypeConverter(typeof(BooleanTypeConverter))]
		[TxtFormatter]
		[GDisplayName("Отображать")]
		public bool Visible
		{
			get
			{
				return _Visible;
			}
			set
			{
				_Visible = value;
			}
		}

		private decimal _RoadWidth;
		[TxtFormatter]
		[TypeConverter(typeof(NormDecimalConverter))]
		[PropertyOrder(10)]
		public decimal RoadWidth
		{
			get
			{
				return _RoadWidth;
			}
			set
			{
				_RoadWidth = value;
			}
		}

        private bool _Above;
		[PropertyOrder(20)]
		[TypeConverter(typeof(BooleanTypeConverter))]
		public bool Above
		{
			get
			{
				return _Above;
			}
			set
			{
				_Above = value;
			}
		}

		private decimal _StartPosition;
		[PropertyOrder(40)]
		[TypeConverter(typeof(NormDecimalConverter))]
		public decimal StartPosition
		{
			get
			{
				return _StartPosition;
			}
			set
			{
				_StartPosition = value;
			}
		}

		/// <summary>
		/// The end is inclusive: start 1 and width 100 give end 100. A zero width collapses the end
		/// onto the start.
		/// </summary>
		[ReadOnly(true)]
		[PropertyOrder(50)]
		[TypeConverter(typeof(NormDecimalConverter))]
		public decimal EndPosition
		{
			get
			{
				return (RoadWidth == 0) ? StartPosition : (StartPosition + RoadWidth - 1);
			}
			// The setter stores a width instead of an end. With start 10, value 19 gives width 10
			// and value 10 gives width 1. Any value at or below start - 1 gives width 0.
			set
			{
				if (-1 < (value - StartPosition))
					RoadWidth = value - StartPosition + 1;
				else
					RoadWidth = 0;
			}
		}

		private ScaleType _ScaleType;
		[GDisplayName("Масштаб")]
        [PropertyOrder(85)]
		public ScaleType ScaleType
		{
            get
            {
                return _ScaleType;
            }
			set
			{
                _ScaleType = value;
			}
		}

        public Road()
		{
		}

		public Road(string name, decimal startPosition, decimal width)
		{
			_Name = name;
			_StartPosition = startPosition;
			_RoadWidth = width;
		}

		public override string ToString()
		{
			return _Name;
		}

		/// <summary>
		/// MemberwiseClone gives a shallow copy, and every field here is a value type or a string.
		/// </summary>
		public IXmlClonable Clone()
		{
			return ((Road)this.MemberwiseClone());
		}

        [Browsable(false)]
        public bool CanConvertFromString()
        {
            return true;
        }

        /// <summary>
        /// This returns the base class's text, not the Name that the ToString override returns.
        /// </summary>
        public string ConvertToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Text without '-' sets only the width. "1-100" sets start 1 and width 100 - 1 + 1 = 100.
        /// In both cases Above is set only when the hardware reports the HPT family and the width
        /// is below 1000. A parse failure throws before any property changes.
        /// </summary>
        public void ConvertFromString(string str)
        {
            if(str.IndexOf('-') == -1)
            {
                decimal width = decimal.Parse(str);
                RoadWidth = width;
                this.Above = ((GlobalDB.Hardware.IsHPTFamily) && width < 1000) ? true : false;
            }
            else
            {
                string[] crds = str.Split('-');
                StartPosition = decimal.Parse(crds[0]);
                RoadWidth = decimal.Parse(crds[1]) - StartPosition + 1;
                this.Above = ((GlobalDB.Hardware.IsHPTFamily) && RoadWidth < 1000) ? true : false;
            }
        }
	}

	[ExpandProperties()]
	[TypeConverter(typeof(ItemsListArrayConvertor))]
	public class RoadsCollection : List<Road>, IItemsCollection
	{
		#region IItemsCollection Members

		public bool DataTypeSupported(Type type)
		{
			return type == typeof(Road);
		}

		public System.Collections.IList GetList()
		{
			return this;
		}

		public object GetItem(string name)
		{
			return GetRoad(name);
		}

		/// <summary>
		/// This is a linear search that returns the first road with an exactly matching name, or
		/// null. Every road's Name must be non-null, or Equals throws.
		/// </summary>
		public Road GetRoad(string name)
		{
			foreach (Road r in this)
				if (r.Name.Equals(name))
					return r;
			return null;
		}

        /// <summary>
        /// The clone goes in at the old road's index, and the old road, now shifted to idx + 1, is
        /// removed, so the position is kept. If oldRoad is not in the list, IndexOf returns -1 and
        /// Insert throws.
        /// </summary>
        public void Replace(object oldRoad, object newRoad)
        {
            if(oldRoad is Road && newRoad is Road)
            {
                int idx = IndexOf((Road)oldRoad);

                Insert(idx, ((Road)newRoad).Clone() as Road);
                RemoveAt(idx + 1);
            }
            else
                throw new Exception("Not a Road");
        }

        /// <summary>
        /// This reacts only to a changed property named exactly "Road". It re-lays starts in list
        /// order from 0, and each road starts at the previous road's end, not end + 1. For widths
        /// 10 and 20, the first road covers 0 to 9 and the second 9 to 28.
        /// </summary>
        public void SomePropertyChanged(System.Windows.Forms.PropertyValueChangedEventArgs e)
        {
            if (e.ChangedItem != null && e.ChangedItem.PropertyDescriptor != null &&
                e.ChangedItem.PropertyDescriptor.Name.Length == 4 && e.ChangedItem.PropertyDescriptor.Name.StartsWith("Road"))
            {
                int start = 0;
                for (int i = 0; i < Count; i++)
                {
                    this[i].StartPosition = start;
                    start = (int)this[i].End_Position;
                }
            }
        }

        /// <summary>
        /// A new road goes right after the last one, at its end + 1, or at 1 in an empty list. A
        /// last road covering 1 to 100 plus width 50 gives the name "101-150". A duplicate name
        /// throws before Add, so the list is left unchanged.
        /// </summary>
        public Road AddRoad(decimal Width)
        {
            Road r = new Road();

            r.RoadWidth = Width;

            if (Count > 0)
            {
                r.StartPosition = this[Count - 1].EndPosition + 1;
            }
            else
            {
                r.StartPosition = 1;
            }

            r.Name = r.Start_Position + "-" + r.End_Position;

            foreach (Road rd in this)
                if (r.Name.Equals(rd.Name))
                    throw new System.Exception();

            Add(r);


            return r;
        }

        /// <summary>
        /// This sorts by start only, and List.Sort does not keep the order of roads with equal
        /// starts.
        /// </summary>
        public void OrderRoads()
        {
            Sort(delegate(Road r1, Road r2)
            {
                return r1.StartPosition.CompareTo(r2.StartPosition);
            });
        }

		#endregion

        #region Clonable Members

        /// <summary>
        /// Each road is cloned, so edits to the copy do not reach the original roads.
        /// </summary>
        public IItemsCollection Clone()
        {
            RoadsCollection cloned = new RoadsCollection();

            foreach (Road rd in this)
            {
                cloned.Add(rd.Clone() as Road);
            }

            return cloned;
        }
        #endregion

        #region IItemsCollection Members


        /// <summary>
        /// A new item is a zero-width road, so its start and end match and its name reads like
        /// "101-101".
        /// </summary>
        public object NewItem()
        {
            return this.AddRoad(0);
        }
        #endregion

        #region IItemsCollection Members

        public string CollectionName
        {
            get { return "Дороги"; }
        }
        #endregion


        #region IItemsCollection Members


        public object ShowOptions(object prm)
        {
            return null;
        }
        #endregion
    }

    public class SpectrGroupVisibleItem
    {
        public string Name { get; set; }
        public bool Visible { get; set; }
    }

    public class SpectrGroupVisibleItems : List<SpectrGroupVisibleItem>
    {
        /// <summary>
        /// Every entry with a matching name is updated. A new entry is appended only when none
        /// matched.
        /// </summary>
        public void SetValue(string name, bool val)
        {
            bool exist = false;
            foreach (SpectrGroupVisibleItem item in this)
            {
                if (item.Name.Equals(name))
                {
                    exist = true;
                    item.Visible = val;
                }
            }
            if (!exist)
                this.Add(new SpectrGroupVisibleItem() { Name = name, Visible = val });
            
        }

        /// <summary>
        /// The first match wins. An unknown name counts as visible.
        /// </summary>
        public bool GetValue(string name)
        {
            foreach (SpectrGroupVisibleItem item in this)
            {
                if (item.Name.Equals(name))
                {
                    return item.Visible;
                }
            }

            return true;

        }
    }
    /// <summary>
    /// Only the ARGB integer is serialized, because Color is excluded from XML. Reading Color
    /// rebuilds the color from that integer, so a named color comes back as plain ARGB.
    /// </summary>
    public class XmlColor
    {
        private int icolor;
        public override string ToString()
        {
            return base.ToString();
        }
        [Browsable(false)]
        public int IntColor
        {
            get { return icolor; }
            set { icolor = value; }
        }
        [GDisplayName("Цвет")]
        [XmlIgnore]
        public System.Drawing.Color Color
        {
            get { return System.Drawing.Color.FromArgb(icolor); }
            set { icolor = value.ToArgb(); }
        }
    }
}
