/*
 * Keeps request items in a list that the ItemsListArrayConvertor type converter exposes for
 * editing. Items are looked up by name, and new ones start with a fixed default name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Brideno;

namespace Brideno.Plugins
{
    [System.ComponentModel.TypeConverter(typeof(ItemsListArrayConvertor))]
    public class KaskadIdRequestItems : IItemsCollection
    {
        public List<KaskadIdRequestItem> Items { get; set; }
        
        public KaskadIdRequestItems()
        {
            Items = new List<KaskadIdRequestItem>();
        }
        public string CollectionName
        {
            get { return "Опрашиваемые данные"; }
        }
        public IItemsCollection Clone()
        {
            // Copies through CloneXml; the as cast yields null if the result is not this type.
            return this.CloneXml() as KaskadIdRequestItems;
        }
        public bool DataTypeSupported(Type type)
        {
            // This collection accepts no data type.
            return false;
        }
        public object GetItem(string name)
        {
            // Returns the first item with that name, or null when none matches.
            return Items.FirstOrDefault(a => a.Name == name);
        }
        public System.Collections.IList GetList()
        {
            // Hands out the live list, so changes made through it alter this collection.
            return this.Items;
        }
        public object NewItem()
        {
            return new KaskadIdRequestItem()
            {
                Name = "Идентификационные данные от модулей"
            };
        }
        /// <summary>
        /// Property changes trigger no action here.
        /// </summary>
        public void SomePropertyChanged()
        {
        }
    }
}
