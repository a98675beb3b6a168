using System;
using System.ComponentModel;
using System.Resources;

using System.Runtime.CompilerServices;

namespace Brideno
{
	/// <summary>
	/// Wraps another property descriptor: value access is forwarded to it, while DisplayName and
	/// Description are looked up once per property and then answered from static caches shared by
	/// all instances.
	/// </summary>
	public class GlobalizedPropertyDescriptor:PropertyDescriptor
	{
		private PropertyDescriptor _basePropertyDescriptor;
		private static System.Collections.Generic.Dictionary<string, string> _propKeyToDesc;
		private static System.Collections.Generic.Dictionary<string, string> _propKeyToDispName;
		private bool _IsLocalized;
		private string _table;
		private string _dispName;
		private string _descName;
		
		/// <summary> 
        /// Initialize object
        /// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor) : base(basePropertyDescriptor)
		{
            // Start empty rather than null because Init tests Length on these fields.
            _table = "";
			_dispName = "";
			_descName = "";
			_basePropertyDescriptor = basePropertyDescriptor;
		}
		
		/// <summary>Gets an attribute collection of the object. Always equal to the base collection.</summary>
		public override AttributeCollection Attributes
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get 
			{
				AttributeCollection coll;

				// The attributes are returned unchanged, but every GlobalizedCategoryAttribute
				// that is not simple and has no table is filled in place with the class table and
				// the component type.
				coll = _basePropertyDescriptor.Attributes;
				foreach (Attribute attr in coll)
				{
					GlobalizedCategoryAttribute gAttr = attr as GlobalizedCategoryAttribute;

					if (gAttr != null)
					{
						if (!gAttr.IsSimple && gAttr.TableName == null)
						{
							if (_basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(GlobalizedObjectAttribute), false).Length > 0)
							{
								gAttr.TableName = ((GlobalizedObjectAttribute[]) _basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(GlobalizedObjectAttribute), false))[0].Table;
							}
							gAttr.Type = this.ComponentType;
						}
					}
				}
				return coll;
			}
		}
        /// <summary> string info to identify property </summary>
		public string ID
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				// The key joins the component's full type name and the property name, so equal
				// property names on different types get separate cache entries.
				return ComponentType.FullName + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(344) + Name;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string Init()
		{
			// When several GlobalizedPropertyAttribute instances are present, the last one
			// overwrites the earlier values.
			foreach (Attribute attr in _basePropertyDescriptor.Attributes)
			{
				GlobalizedPropertyAttribute attribute = attr as GlobalizedPropertyAttribute;
				if (attribute != null)
				{
                    _dispName = attribute.Name;
					_descName = attribute.Description;
					_table = attribute.Table;
				}
			}
			// An empty table falls back to the one named by GlobalizedObjectAttribute on the
			// component type, and then to a name built from the type's namespace and name.
			if ((_table.Length == 0) && (_basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(GlobalizedObjectAttribute), false).Length > 0))
			{
                _table = ((GlobalizedObjectAttribute[])_basePropertyDescriptor.ComponentType.GetCustomAttributes(typeof(GlobalizedObjectAttribute), false))[0].Table;
			}
			if (_table.Length == 0)
			{
				_table = _basePropertyDescriptor.ComponentType.Namespace + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(16906) + _basePropertyDescriptor.ComponentType.Name;
			}
			// An empty display key falls back to the base display name, and an empty description
			// key to that name plus a fixed suffix.
			if (_dispName.Length == 0)
			{
				_dispName = _basePropertyDescriptor.DisplayName;
			}
			if (_descName.Length == 0)
			{
                _descName = _basePropertyDescriptor.DisplayName + uWyskQaT3MIGRL5jSNO.M5aHxJa7DbvSMdG9heo.dNlAltMPGF(16934);
			}
			// Set only after every field has a value, so a second call leaves them unchanged.
			_IsLocalized = true;
			return _table;
		}

        /// <summary>
        /// Gets the name that can be displayed in a window, such as a Properties window.
        /// </summary>
		public override string DisplayName
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string disp;

				// The cache is a plain static Dictionary with check-then-Add and no lock, so
				// parallel first lookups of the same property can make Add throw on a duplicate
				// key.
				if (_propKeyToDispName.ContainsKey(this.ID))
				{
					return _propKeyToDispName[this.ID];
				}
				// The first display-name attribute met in attribute order decides the result; a
				// later one is never looked at.
				foreach (Attribute attr in _basePropertyDescriptor.Attributes)
				{
					GDisplayNameAttribute gDispAttr = attr as GDisplayNameAttribute;
					if (gDispAttr != null)
					{
						disp = gDispAttr.GetLocalized(_basePropertyDescriptor.Name);
						_propKeyToDispName.Add(this.ID, disp);
						return disp;
					}
					DisplayNameAttribute dispAttr = attr as DisplayNameAttribute;
					if (dispAttr != null)
					{
						// A plain DisplayNameAttribute is shown only when IsRussian is true;
						// otherwise the raw property name is shown.
						disp = StringExtentions.IsRussian ? dispAttr.DisplayName : _basePropertyDescriptor.Name;
						_propKeyToDispName.Add(this.ID, disp);
						return disp;
					}
				}
				// Init fills the table name and resource keys lazily, only when no attribute above
				// supplied a result.
				if (!_IsLocalized)
				{
					this.Init();
				}
                // A failing resource lookup is swallowed, and the base display name is used
                // instead.
                var rm = GlobalizedObject.GetResourceManager(_table, _basePropertyDescriptor);
				string str = null;
                try
                {
                    str = rm.GetString(_dispName);
                }
                catch { }
				if (str != null)
				{
					disp = str;
					_propKeyToDispName.Add(this.ID, disp);
					return disp;
				}
				disp = _basePropertyDescriptor.DisplayName;
				_propKeyToDispName.Add(this.ID, disp);
				return disp;
			}

		}

        /// <summary>
        /// Gets the description of the member, as specified in the 
        /// <see cref='System.ComponentModel.DescriptionAttribute'/>.
        /// </summary>
		public override string Description
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				string description;

                if (_propKeyToDesc.ContainsKey(this.ID))
                {
                    return _propKeyToDesc[this.ID];
                }
				foreach (Attribute attr in _basePropertyDescriptor.Attributes)
				{
					if (attr is DescriptionAttribute)
					{
						// A DescriptionAttribute ends the lookup even when IsRussian is false; the
						// empty text is cached and the resource tables are never consulted.
						description = StringExtentions.IsRussian ? (attr as DescriptionAttribute).Description : "";
						_propKeyToDesc.Add(this.ID, description);
						return description;
					}
				}
				if (!_IsLocalized)
				{
					this.Init();
				}
                var rm = GlobalizedObject.GetResourceManager(_table, _basePropertyDescriptor);
				try
				{
                    // The explicit or derived key is tried first, then the base description text
                    // itself used as a key.
                    description = rm.GetString(_descName);
					if (description == null)
					{
						description = rm.GetString(base.Description);
					}
				}
				catch
				{
                    description = null;
				}
				if (description != null)
				{
                    _propKeyToDesc.Add(this.ID, description);
					return description;
				}
				// With no resource hit the base description is cached, so a resource added later
				// is not picked up for this property.
				description = base.Description;
				_propKeyToDesc.Add(this.ID, description);
				return description;
			}

		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool CanResetValue(object component)
		{
			return _basePropertyDescriptor.CanResetValue(component);
		}

        /// <summary>
        /// Gets the type of the component this property is bound to.
        /// </summary>
		public override Type ComponentType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _basePropertyDescriptor.ComponentType;
			}
		}
		
        /// <summary>
        /// Gets the current value of the property on a component.
        /// </summary>
        /// <returns>
        /// The value stored in the specified <paramref name="component"/>.
        /// </returns>
        /// <param name="component">
        ///     The <see cref="System.Object"/> for which to retrieve the property value.
        /// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override object GetValue(object component)
		{
			return _basePropertyDescriptor.GetValue(component);
		}
		
		/// <summary>
		/// Gets a value indicating whether this property is read-only.
		/// </summary>
		public override bool IsReadOnly
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _basePropertyDescriptor.IsReadOnly;
			}
		}
		
        /// <summary>
        /// Gets the name of the member.
        /// </summary>
		public override string Name
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _basePropertyDescriptor.Name;
			}
		}

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
		public override Type PropertyType
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return _basePropertyDescriptor.PropertyType;
			}
		}
		
        /// <summary>
        /// Resets the value for this property of the component. The implementation
        /// of this method will depend on the implementation of the component and the
        /// value of the <see cref='System.ComponentModel.PropertyDescriptor.CanResetValue'/>
        /// method. 
        /// </summary>
        /// <param name="component">
        ///     The <see cref="System.Object"/> for which to reset the value.
        /// </param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void ResetValue(object component)
		{
			_basePropertyDescriptor.ResetValue(component);
			return;
		}

        /// <summary>
        /// Determines a value indicating whether the value of this property needs to be persisted.
        /// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override bool ShouldSerializeValue(object component)
		{
			return _basePropertyDescriptor.ShouldSerializeValue(component);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void SetValue(object component, object value)
		{
			_basePropertyDescriptor.SetValue(component, value);
		}
		
		/// <summary>
		/// Both caches live for the whole process and are never cleared, so a change of language
		/// after the first lookup is not reflected.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		static GlobalizedPropertyDescriptor()
		{
            _propKeyToDispName = new System.Collections.Generic.Dictionary<string, string>();
			_propKeyToDesc = new System.Collections.Generic.Dictionary<string, string>();
		}
	}
}
