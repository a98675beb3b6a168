/*
 * Holds the exchange plugin's settings as an XML-serializable object: a common poll cycle in
 * milliseconds, a collection of exchange item parameters and a flag hidden from the property grid.
 * The collection type plugs into the named-collection editor, handing out its live list and
 * finding items by name.
 */
using Brideno;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;

namespace Brideno.Plugins
{
    public class MeltelinParams : XmlSerrializedObject
    {
        MeltelinAsmItemParams _AsmItemParams;
        int _Cycle = 0;

        [GDisplayName("Параметры обмена")]
        public MeltelinAsmItemParams AsmItemParams
        {
            get { return _AsmItemParams; }
            set { _AsmItemParams = value; }
        }

        [GDisplayName("Общий цикл опроса, мс")]
        public int Cycle
        {
            get { return _Cycle; }
            set { _Cycle = value; }
        }

        /// <summary>
        /// Builds the collection here, so a new instance, including one from CreateNew, starts with
        /// an empty, non-null collection.
        /// </summary>
        public MeltelinParams()
            : base()
        {
            AsmItemParams = new MeltelinAsmItemParams();
        }

        bool _NotShowPowerNotyfy = false;
        [Browsable(false)]
        public bool NotShowPowerNotyfy
        {
            get { return _NotShowPowerNotyfy; }
            set { _NotShowPowerNotyfy = value; }
        }


        /// <summary>
        /// Returns defaults: Cycle 0, an empty collection and the flag false.
        /// </summary>
        public override XmlSerrializedObject CreateNew()
        {
            return new MeltelinParams();
        }


    }


    [System.ComponentModel.Editor(typeof(NamedCollectionEditor), typeof(UITypeEditor))]
    public class MeltelinAsmItemParams : IItemsCollection
    {
        private List<MeltelinAsmItemParam> _Items;
        public List<MeltelinAsmItemParam> Items
        {
            get { return _Items; }
            set { _Items = value; }
        }

        public MeltelinAsmItemParams()
            : base()
        {
            Items = new List<MeltelinAsmItemParam>();
        }

        public string CollectionName
        {
            get { return "MeltelinAsmItemParam".Loc(); }
        }
        public IItemsCollection Clone()
        {
            // The as-cast gives null rather than throwing if the XML copy is another type.
            return this.CloneXml() as MeltelinAsmItemParams;
        }

        public bool DataTypeSupported(Type type)
        {
            return false;
        }

        public object GetItem(string name)
        {
            // Exact name match. The first hit wins, so with duplicate names later items are never
            // returned; null when nothing matches.
            return Items.FirstOrDefault(a => a.Name == name);
        }

        public System.Collections.IList GetList()
        {
            // Returns the backing list itself, so edits through it change Items directly.
            return Items;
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
