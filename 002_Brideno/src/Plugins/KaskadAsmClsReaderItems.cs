/*
 * Gives a list of KaskadAsmClsReaderItem entries to the type converter through IItemsCollection.
 * The class itself is the list that GetList returns, so items the editor adds go into the
 * inherited list. Collection is a separate list, and ToString reports its count. Cloning goes
 * through an XML copy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Brideno.Plugins
{
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class KaskadAsmClsReaderItems : List<KaskadAsmClsReaderItem>, IItemsCollection
    {
        List<KaskadAsmClsReaderItem> collection = new List<KaskadAsmClsReaderItem>();
        public List<KaskadAsmClsReaderItem> Collection { get => collection; set => collection = value; }

        public string CollectionName => "Елита:";
        public IItemsCollection Clone()
        {
            return this.CloneXml() as KaskadAsmClsReaderItems;
        }

        public bool DataTypeSupported(Type type)
        {
            // Only KaskadAsmClsReaderItem is accepted as an item data type.
            return type == typeof(KaskadAsmClsReaderItem);
        }

        public object GetItem(string name)
        {
            // Lookup by name throws for any name.
            throw new NotSupportedException();
        }

        public System.Collections.IList GetList()
        {
            // Returns this instance, not the Collection property.
            return this;
        }

        public object NewItem()
        {
            return new KaskadAsmClsReaderItem();
        }

        public void SomePropertyChanged()
        {   
        }

        public override string ToString()
        {
            return $"Количество : {Collection.Count}";
        }
    }
}
