/*
 * Declares attributes that only store settings for properties: numeric limits with a default,
 * display order, editor markers, a text-formatting name and an item index. None of them act on
 * their own; the values come from constructors or named arguments and are there to be read back
 * through reflection.
 */
using System;
using System.Linq.Expressions;
using Brideno;

namespace Brideno
{
    /*-----------------Объявление дополнительных атрибутов-------------*/

    public class LimiterAttribute : Attribute
    {
        /// <summary>
        /// The Use flags record whether Max and Min apply at all, since a limit of zero can't by
        /// itself mean no limit; they start false.
        /// </summary>
        public bool _UseMax;
        bool _UseMin;
        double _Max;
        double _Min;
        double _Default;


                public LimiterAttribute()
        {
            
        }

        /// <summary>
        /// Writes the fields directly, bypassing the Max and Min setters, so UseMax and UseMin stay
        /// false: new LimiterAttribute(10, 0, 5) gives Max 10, Min 0 and Default 5, with neither
        /// limit flagged as used.
        /// </summary>
        public LimiterAttribute(int max, int min, int def)
        {
            _Max = max;
            _Min = min;
            _Default = def;
        }

        public bool UseMax
        {
            get { return _UseMax; }
            set { _UseMax = value; }
        }

        public double Max
        {
            get { return _Max; }
            set
            {
                _Max = value;
                // Setting Max, for example as the named argument Max = 100, also turns UseMax on.
                UseMax = true;
            }
        }

        public bool UseMin
        {
            get { return _UseMin; }
            set {
                _UseMin = value;
            } 
        }

        public double Min
        {
            get { return _Min; }
            set
            {
                _Min = value;
                // As with Max, assigning Min turns UseMin on.
                UseMin = true;
            } 
        }

        public double Default
        {
            get { return _Default; }
            set { _Default = value; } 
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyOrderAttribute : Attribute
    {
        private int _Order;

        public PropertyOrderAttribute(int order)
        {
            _Order = order;
        }

        public int Order
        {
            get { return _Order; }
        }
    }
    
    public class PropertyWindowEditorAttribute : Attribute
    {
        public PropertyWindowEditorAttribute()
        {
        }
    }

    public class TxtFormatterAttribute : Attribute
    {
        private string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; } 
        }

        public bool DoNotExpandCollection;

        public TxtFormatterAttribute()
        {
        }
    }
    
    
    public class LargeStringEditorAttribute : Attribute
    {
        public LargeStringEditorAttribute()
        {
        }
    }
    
    public class ItemIndexAttribute : Attribute
    {
        private int _Index;

        public ItemIndexAttribute()
        {
        }

        /// <summary>
        /// With the parameterless constructor Index stays 0.
        /// </summary>
        public ItemIndexAttribute(int i)
        {
            _Index = i;
        }

        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
    }
}
