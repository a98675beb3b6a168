using System;
using System.Collections;

namespace Brideno
{
  /// <summary>
  /// An untyped item list with cloning, item creation, lookup by name and a change notice.
  /// DataTypeSupported tests a given Type.
  /// </summary>
  public interface IItemsCollection
  {
    bool DataTypeSupported(Type type);

    IList GetList();

    IItemsCollection Clone();

    object NewItem();

    string CollectionName { get; }

    void SomePropertyChanged();

    object GetItem(string name);
  }
}
