/*
 * Supplies a property list to the type-descriptor system, such as a property grid, that hides
 * properties depending on other properties' current values. Each ICustomTypeDescriptor member
 * other than GetProperties forwards to TypeDescriptor with noCustomTypeDesc set to true, reading
 * the class's own metadata without recursing back into this descriptor. Both GetProperties
 * overloads go through GetFilteredProperties, which keeps a property when IsPropertyVisible allows
 * it. That check reads DynamicPropertyFilterAttribute entries and compares a named sibling
 * property's value text against the attribute's ShowOn string.
 */
#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Brideno
{
    [Serializable]
    public class FilterablePropertyBase : GlobalizedObject, ICustomTypeDescriptor
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual bool IsPropertyVisible(PropertyDescriptor pd, PropertyDescriptorCollection pdc)
        {
            // A property with no DynamicPropertyFilterAttribute stays visible; with one or more,
            // it is visible when at least one matches, so several filters combine as OR.
            bool result = false;
            bool bNeedFilter = false;
            foreach (Attribute thisAttribute in pd.Attributes)
            {
                if (thisAttribute is DynamicPropertyFilterAttribute)
                {
                    DynamicPropertyFilterAttribute dynamicPropertyFilter = (DynamicPropertyFilterAttribute)thisAttribute;
                    // The controlling property is looked up by name in the same unfiltered
                    // collection and its value is read from this object.
                    PropertyDescriptor pdParent = pdc[dynamicPropertyFilter.PropertyName];
                    // ShowOn is searched as a substring for the value's ToString text, e.g. ShowOn
                    // "Red,Blue" with value Blue gives index 4 and shows the property; any value
                    // whose text occurs inside ShowOn also counts.
                    if(dynamicPropertyFilter.ShowOn.IndexOf(pdParent.GetValue(this).ToString())>-1)
                    {
                        result = true;
                    }
                    bNeedFilter = true;
                }
            }
            return (bNeedFilter == false) || result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PropertyDescriptorCollection GetFilteredProperties(Attribute[] attributes)
        {
            // noCustomTypeDesc true returns the reflection-based properties rather than this
            // method's own result, avoiding endless recursion; the attributes argument narrows
            // them first, e.g. to browsable ones.
            PropertyDescriptorCollection originalProperties = TypeDescriptor.GetProperties(this, attributes, true);
            // Starts empty and receives the passing properties in their original order.
            PropertyDescriptorCollection filteredProperties = new PropertyDescriptorCollection(new PropertyDescriptor[] { });

            foreach (PropertyDescriptor pd in originalProperties)
            {
                if (IsPropertyVisible(pd, originalProperties))
                {
                    filteredProperties.Add(pd);
                }
            }
            return filteredProperties;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every property descriptor targets this object itself, so editors read and write
            // values on this instance.
            return this;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetFilteredProperties(attributes);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // The parameterless form applies no attribute filter but still applies the visibility
            // filtering.
            return GetFilteredProperties(new Attribute[] { });
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }
    }
}
