/*
 * Holds a list of KaskadAdditionalIdent entries behind the IItemsCollection interface, so the type
 * converter can show and edit them as a named list. Lookup goes by entry name, cloning goes
 * through an XML copy, and each new entry starts with a preset name. No data type is reported as
 * supported, and property change notices do nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Brideno.Plugins
{
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class KaskadAdditionalIdentItems : IItemsCollection
    {
        List<KaskadAdditionalIdent> items = new List<KaskadAdditionalIdent>();

        public List<KaskadAdditionalIdent> Items { get => items; set => items = value; }

        public string CollectionName => "Идентификация:";

        public IItemsCollection Clone()
        {
            // The as cast gives null if the XML copy is not a KaskadAdditionalIdentItems.
            return this.CloneXml() as KaskadAdditionalIdentItems;
        }

        public bool DataTypeSupported(Type type)
        {
            return false;
        }

        public object GetItem(string name)
        {
            // Returns null when no name matches; with duplicate names the first entry in list
            // order wins.
            return Items.FirstOrDefault(a => name == a.Name);
        }

        public System.Collections.IList GetList()
        {
            return Items;
        }

        public object NewItem()
        {
            return new KaskadAdditionalIdent()
            {
                Name = "Название",
            };
        }

        public void SomePropertyChanged()
        {             
        }
    }
}
