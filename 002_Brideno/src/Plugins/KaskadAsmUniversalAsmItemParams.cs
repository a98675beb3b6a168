/*
 * Holds a list of KaskadAsmUniversalItemParam entries behind IItemsCollection, with lookup by
 * name, an exact type check and cloning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Brideno.Plugins
{
    public class KaskadAsmUniversalAsmItemParams : IItemsCollection
    {
        public List<KaskadAsmUniversalItemParam> Items { get; set; }


        public string CollectionName => "_PredefinedItems";



        public KaskadAsmUniversalAsmItemParams()
        {
            Items=new List<KaskadAsmUniversalItemParam>();
        }

        public IItemsCollection Clone()
        {
            // The as cast gives null instead of throwing if the clone is not this type.
            return (this.CloneXml() as KaskadAsmUniversalAsmItemParams);
        }

        public bool DataTypeSupported(Type type)
        {
            // Only an exact type match passes, so subclasses are rejected.
            return type == typeof(KaskadAsmUniversalItemParam);
        }

        public object GetItem(string name)
        {
            // Uses ordinal string equality: with duplicate names the first match wins, and an
            // unknown name gives null.
            return Items.FirstOrDefault(a => name == a.Name);
        }

        public IList GetList()
        {
            // Returns the same list object, so changes made through it change Items.
            return  Items;
        }

        public object NewItem()
        {
            return null;
        }

        public void SomePropertyChanged()
        {
        }
    }
}
