/*
 * Makes an object present itself to property grids through ICustomTypeDescriptor: most members
 * forward to TypeDescriptor for the object's own type, while GetProperties wraps every property in
 * a GlobalizedPropertyDescriptor and caches the result per instance. Static helpers build resource
 * managers from a property's assembly and load the Brideno assemblies from the program folder.
 * Subclasses can call GetFilteredProperties to hide a property marked with
 * DynamicPropertyFilterAttribute, depending on another property's current value.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;

namespace Brideno
{
	[Serializable]
	[ComVisible(true)]
	public class GlobalizedObject : ICustomTypeDescriptor
	{
		/// <summary>
		/// The table is looked up in the assembly that declares the property's component type, so
		/// properties of types from other assemblies read those assemblies' resources.
		/// </summary>
		public static ResourceManager GetResourceManager(string tableName, PropertyDescriptor pd)
		{
			Assembly assembly = pd.ComponentType.Assembly;
			// Within the Brideno assembly the resource tables use "Lang" where callers pass
			// "Text", so the name is rewritten only there.
			if (assembly.GetName().Name == "Brideno")
			{
				tableName = tableName.Replace("Text", "Lang");
			}
			return new ResourceManager(tableName, assembly);
		}

		public static Assembly BridenoAssembly
		{
			get
			{
				// Loaded from the program folder on first access and kept in the static field for
				// later calls.
				while (_BridenoAssembly == null)
				{
					_BridenoAssembly = Assembly.LoadFile(Path.Combine(RegPaths.App, "Brideno.dll"));
				}
				return _BridenoAssembly;
			}
		}

		/// <summary>Brideno.Plugins.dll from the program's folder; null when it is not there.</summary>
		public static Assembly BridenoPluginsAssembly
		{
			get
			{
				string path = Path.Combine(RegPaths.App, "Brideno.Plugins.dll");
				// While nothing is cached, the file check repeats on each access, so a missing
				// file yields null and is not remembered.
				if (_BridenoPluginsAssembly == null && File.Exists(path))
					_BridenoPluginsAssembly = Assembly.LoadFile(path);
				return _BridenoPluginsAssembly;
			}
		}

		private static Assembly _BridenoPluginsAssembly;

		/// <summary>
		/// A property with no DynamicPropertyFilterAttribute is visible; otherwise it is visible
		/// when any filter's ShowOn string contains the current value text of the property that
		/// filter names, e.g. ShowOn "Big,Small" and a value of Small gives IndexOf 4, so it shows.
		/// </summary>
		protected virtual bool IsPropertyVisible(PropertyDescriptor pd, PropertyDescriptorCollection pdc)
		{
			bool anyFilterMatches = false;
			bool hasFilter = false;
			foreach (Attribute obj in pd.Attributes)
			{
				if (obj is DynamicPropertyFilterAttribute)
				{
					hasFilter = true;
					DynamicPropertyFilterAttribute dynamicPropertyFilterAttribute = (DynamicPropertyFilterAttribute)obj;
					if (dynamicPropertyFilterAttribute.ShowOn.IndexOf(pdc[dynamicPropertyFilterAttribute.PropertyName].GetValue(this).ToString()) > -1)
					{
						anyFilterMatches = true;
					}
				}
			}
			return !hasFilter || anyFilterMatches;
		}

		/// <summary>
		/// Visibility checks read values through the full unfiltered collection, so a filter may
		/// depend on a property that is itself hidden.
		/// </summary>
		protected PropertyDescriptorCollection GetFilteredProperties(Attribute[] attributes)
		{
			PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this, attributes, true);
			PropertyDescriptorCollection propertyDescriptorCollection = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			foreach (PropertyDescriptor propertyDescriptor in properties)
			{
				if (IsPropertyVisible(propertyDescriptor, properties))
				{
					propertyDescriptorCollection.Add(propertyDescriptor);
				}
			}
			return propertyDescriptorCollection;
		}

		/// <summary>
		/// Forwarding calls pass true for noCustomTypeDesc, so TypeDescriptor reads the type's own
		/// metadata instead of calling back into this implementation.
		/// </summary>
		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// The cache is shared with the parameterless overload and built by whichever runs first,
		/// so attributes given on later calls are ignored.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			if (globalizedProps == null)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this, attributes, true);
				globalizedProps = new PropertyDescriptorCollection(null);
				foreach (PropertyDescriptor propertyDescriptor in properties)
				{
					globalizedProps.Add(new GlobalizedPropertyDescriptor(propertyDescriptor));
				}
			}
			return globalizedProps;
		}

		public PropertyDescriptorCollection GetProperties()
		{
			if (globalizedProps == null)
			{
				PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(this, true);
				globalizedProps = new PropertyDescriptorCollection(null);
				foreach (PropertyDescriptor propertyDescriptor in properties)
				{
					globalizedProps.Add(new GlobalizedPropertyDescriptor(propertyDescriptor));
				}
			}
			return globalizedProps;
		}

		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		public GlobalizedObject()
		{
		}

		private static Assembly _BridenoAssembly;

		private PropertyDescriptorCollection globalizedProps;
	}
}
