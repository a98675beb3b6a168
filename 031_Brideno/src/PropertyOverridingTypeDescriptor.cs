using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brideno
{
  /// <summary>
  /// Описатель типа, подменяющий отдельные свойства (см. PropertyOverridingUtil): свойства с тем же
  /// именем, что у переданного в OverrideProperty, берутся из него, остальные - от родителя.
  /// </summary>
  public class PropertyOverridingTypeDescriptor : CustomTypeDescriptor
  {
    private readonly Dictionary<string, PropertyDescriptor> overridePds = new Dictionary<string, PropertyDescriptor>();

    public PropertyOverridingTypeDescriptor(ICustomTypeDescriptor parent)
      : base(parent)
    {
    }

    public void OverrideProperty(PropertyDescriptor pd)
    {
      overridePds[pd.Name] = pd;
    }

    public override PropertyDescriptorCollection GetProperties()
    {
      return GetProperties(new Attribute[0]);
    }

    public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
    {
      var pdl = new List<PropertyDescriptor>();
      foreach (PropertyDescriptor pd in base.GetProperties(attributes))
        pdl.Add(overridePds.TryGetValue(pd.Name, out var opd) ? opd : pd);
      return new PropertyDescriptorCollection(pdl.ToArray());
    }
  }
}
