/*
 * A list of MeltelinAksAsmItemParam is wrapped as an IItemsCollection, so the parameters window
 * can edit it by name. MeltelinAKSAsm fills it from the selected modules and reads it back when
 * the window returns.
 */
using Registration3;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Brideno.Plugins
{
    public class MeltelinAksAsmItemParams : IItemsCollection
    {
        public List<MeltelinAksAsmItemParam> Items { get; set; }

        public MeltelinAksAsmItemParams()
        {
            this.Items = new List<MeltelinAksAsmItemParam>();
        }

        public string CollectionName
        {
            get
            {
                return "Параметры сборки";
            }
        }

        public IItemsCollection Clone()
        {
            // XML serialization gives a deep copy, so edits to the clone leave the original items
            // unchanged.
            return this.CloneXml() as MeltelinAksAsmItemParams;
        }

        /// <summary>
        /// Reports support for the item type it holds.
        /// </summary>
        public bool DataTypeSupported(Type type)
        {
            return type == typeof(MeltelinAksAsmItemParam);
        }

        public object GetItem(string name)
        {
            // Returns the first item whose Name matches exactly, or null when none does.
            return this.Items.FirstOrDefault<MeltelinAksAsmItemParam>((Func<MeltelinAksAsmItemParam, bool>)(i => name == i.Name));
        }

        public IList GetList()
        {
            // Returns the live list rather than a copy, so changes through it change Items.
            return this.Items;
        }

        public object NewItem()
        {
            // Always returns null, so no new item is produced from this collection.
            return null;
        }

        public void SomePropertyChanged()
        {
        }
    }
}
