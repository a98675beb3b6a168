using System;
using System.ComponentModel;

namespace Brideno
{
  /// <summary>
  /// Типовые функции для переопределения атрибутов свойств
  /// </summary>
  public static class PropertyOverridingUtil
  {
    /// <summary>
    /// Переопределяет атрибуты всех свойств
    /// </summary>
    public static void RefreshProps(Type tp)
    {
      // GetProvider is called inside the loop, so each new descriptor wraps the provider added on
      // the previous pass and the per-property overrides accumulate.
      foreach (PropertyDescriptor pr in TypeDescriptor.GetProperties(tp))
      {
        //если так не делать, то свойство будет видно, но 
        // обозреватель свойств выдаст ошибку при попытке присвоения EditorAttribute или DisplayNameAttribute
        PropertyOverridingTypeDescriptor otd = new PropertyOverridingTypeDescriptor(
          TypeDescriptor.GetProvider(tp).GetTypeDescriptor(tp));

        // воспользуемся методом сохранения атрибутов
        PropertyDescriptor prnew = TypeDescriptor.CreateProperty(tp, pr);
        otd.OverrideProperty(prnew);

        // добавим в коллекцию дескрипторов нового провайдера:      
        TypeDescriptor.AddProvider(new TypeDescriptorOverridingProvider(otd), tp);
      }
    }

    /// <summary>
    /// Задает свойство Editor для указанного класса и имени свойства
    /// </summary>
    public static void SetUITypeEditorToProperty(Type tp, string propName, Type editorType)
    {
      // The base descriptor comes from the current provider, so earlier overrides on this type
      // stay in effect underneath the new one.
      PropertyOverridingTypeDescriptor otd = new PropertyOverridingTypeDescriptor(
          TypeDescriptor.GetProvider(tp).GetTypeDescriptor(tp));

      foreach (PropertyDescriptor pr in TypeDescriptor.GetProperties(tp))
      {
        // The name match is case-sensitive. An unknown name still adds a provider, just with no
        // overrides.
        if (pr.Name == propName)
        {
          // The editor is registered against UITypeEditor as its base type.
          PropertyDescriptor prnew = TypeDescriptor.CreateProperty(tp, pr,
            new EditorAttribute(editorType, typeof(System.Drawing.Design.UITypeEditor)));
          otd.OverrideProperty(prnew);
        }
      }

      // добавим в коллекцию дескрипторов нового провайдера:      
      TypeDescriptor.AddProvider(new TypeDescriptorOverridingProvider(otd), tp);
    }

    /// <summary>
    /// Задает свойство конвертера для указанного класса и имени свойства
    /// </summary>
    public static void SetUITypeConverterToProperty(Type tp, string propName, Type convType)
    {
      PropertyOverridingTypeDescriptor otd = new PropertyOverridingTypeDescriptor(
          TypeDescriptor.GetProvider(tp).GetTypeDescriptor(tp));

      foreach (PropertyDescriptor pr in TypeDescriptor.GetProperties(tp))
      {
        if (pr.Name == propName)
        {
          // Only the converter attribute is replaced; the other attributes of the property are
          // kept.
          PropertyDescriptor prnew = TypeDescriptor.CreateProperty(tp, pr,
           new TypeConverterAttribute(convType));
          otd.OverrideProperty(prnew);
        }
      }

      // добавим в коллекцию дескрипторов нового провайдера:      
      TypeDescriptor.AddProvider(new TypeDescriptorOverridingProvider(otd), tp);
    }
  }


  /// <summary>
  /// Returns the same descriptor for every instance, whatever objectType and instance are passed.
  /// </summary>
  public class TypeDescriptorOverridingProvider : TypeDescriptionProvider
  {
    private readonly ICustomTypeDescriptor ctd;

    public TypeDescriptorOverridingProvider(ICustomTypeDescriptor ctd)
    {
      this.ctd = ctd;
    }
    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
    {
      return ctd;
    }
  }
}
