/*
 * Supplies category names for properties that can be localized, either from a fixed English and
 * Russian pair or from a resource table, plus two attributes that only hold table and text
 * settings for classes and properties. GlobalizedCategoryAttribute overrides
 * CategoryAttribute.GetLocalizedString. In simple mode it picks Rus or Eng by
 * StringExtentions.IsRussian. Otherwise it resolves an assembly, opens a ResourceManager on
 * TableName and looks the category up. A failed lookup switches the instance into simple mode, so
 * later calls skip the resource path.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Brideno;
using System.Reflection;
using System.Resources;


namespace Brideno
{
   [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
  public class GlobalizedCategoryAttribute : CategoryAttribute
  {
    /// <summary>
    /// Base name handed to ResourceManager whenever IsSimple is false.
    /// </summary>
    private string _TableName;
    private string EngPropertyName;
    private string RusPropertyName;
    private bool _IsSimple;
    private Type GlobalType;

    public GlobalizedCategoryAttribute()
    {
      EngPropertyName = "";
      RusPropertyName = "";
    }

    /// <summary>
    /// The one-argument form leaves IsSimple false, so the category text is looked up in the
    /// resource table and Rus stays empty.
    /// </summary>
    public GlobalizedCategoryAttribute(string name)
      : base(name)
    {
      EngPropertyName = "";
      RusPropertyName = "";
      EngPropertyName = name;
    }

    /// <summary>
    /// The two-argument form turns on simple mode: the text is chosen between eng and rus without
    /// any resource lookup.
    /// </summary>
    public GlobalizedCategoryAttribute(string eng, string rus)
      : base(eng)
    {
      EngPropertyName = "";
      RusPropertyName = "";
      EngPropertyName = eng;
      RusPropertyName = rus;
      _IsSimple = true;
    }

    public Type Type
    {
      get
      {
        return GlobalType;
      }

      set
      {
        GlobalType = value;
      }
    }

    public bool IsSimple
    {
      get
      {
        return _IsSimple;
      }
      set
      {
        _IsSimple = value;
      }
    }

    public string Eng
    {
      get
      {
        return EngPropertyName;
      }

      set
      {
        EngPropertyName = value;
      }
    }

    public string Rus
    {
      get
      {
        // An empty Russian name falls back to the English one: with ("General", "") Rus returns
        // "General".
        if (RusPropertyName.Length > 0)
          return RusPropertyName;
        return EngPropertyName;
      }

      set
      {
        RusPropertyName = value;
      }
    }

    public string TableName
    {
      get
      {
        return _TableName;
      }

      set
      {
        _TableName = value;
      }
    }

        /// <summary>
        /// value is the key looked up in the resource table; in simple mode it is ignored.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            if (IsSimple)
            {
                if (StringExtentions.IsRussian)
                {
                    return Rus;
                }

                return Eng;
            }

            Assembly assembly;
            // Type selects the assembly that owns the resources; without it the entry assembly is
            // used, which can be null when the process was not started from managed code.
            if (GlobalType != null)
            {
                assembly = Assembly.GetAssembly(GlobalType);
            }
            else
            {
                assembly = Assembly.GetEntryAssembly();
            }

            // When the assembly name matches the value from dNlAltMPGF(50), one substring of the
            // table name is replaced by another; _TableName itself is rewritten, so the change
            // persists for later calls.
            if (assembly != null && assembly.GetName().Name == uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(50))
            {
                _TableName = _TableName.Replace(uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(84), uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(102));
            }

            string localizedName;
            try
            {
                // GetString returns null for a missing key, while a missing table raises an
                // exception instead.
                localizedName = new ResourceManager(_TableName, assembly).GetString(value);
            }
            catch
            {
                // Any failure switches this instance to simple mode for good and returns the
                // English name, so later calls skip the lookup.
                IsSimple = true;
                localizedName = EngPropertyName;
            }

            return localizedName;
        }
  }


    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class GlobalizedObjectAttribute : Attribute
    {
        private string TableName;

        public GlobalizedObjectAttribute(string name)
        {
            TableName = "";
            TableName = name;
        }

        public string Table
        {
            get
            {
                return TableName;
            }
        }
    }
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class GlobalizedPropertyAttribute : Attribute
    {
        private string PropertyName;
        private string _Description;
        private string _Table;

        public GlobalizedPropertyAttribute()
        {
            PropertyName = "";
            _Description = "";
            _Table = "";
        }

        /// <summary>
        /// Only Table is set here; Name and Description stay empty unless they are given as named
        /// arguments.
        /// </summary>
        public GlobalizedPropertyAttribute(string table)
        {
            PropertyName = "";
            _Description = "";
            _Table = "";
            _Table = table;
        }

        public string Name
        {
            get
            {
                return PropertyName;
            }

            set
            {
                PropertyName = value;
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }

            set
            {
                _Description = value;
            }
        }

        public string Table
        {
            get
            {
                return _Table;
            }
            set
            {
                _Table = value;
            }
        }
    }
}
