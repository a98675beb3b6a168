/*
 * A list of QualityValueItem that also implements IItemsCollection, so generic collection code can
 * find items by name or by value, create and clone items, and reach the list through IList. The
 * class adds no storage of its own, so every lookup scans the list in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Brideno.Registration
{

    public class QualityValueItemCollection : List<QualityValueItem>, IItemsCollection
    {
        /// <summary>
        /// Returns the first item whose MatchValue accepts v, so when items overlap, list order
        /// decides. Returns null when no item matches.
        /// </summary>
        public QualityValueItem GetMatchItem(double v)
        {
            return this.FirstOrDefault(a => a.MatchValue(v));
        }

        public string CollectionName
        {
            get
            {
                return "Качество";
            }
        }

        /// <summary>
        /// The result of CloneXml goes through an `as` cast, so the result is null if the clone is
        /// not an IItemsCollection.
        /// </summary>
        public IItemsCollection Clone()
        {
            return this.CloneXml() as IItemsCollection;
        }

        public bool DataTypeSupported(Type type)
        {
            return type == typeof(QualityValueItem);
        }

        public object GetItem(string name)
        {
            // Uses an exact, case-sensitive string comparison. If names repeat, the first match
            // wins; if none match, the result is null.
            return this.FirstOrDefault(a => a.Name == name);
        }

        public IList GetList()
        {
            // Returns this collection itself, so edits made through the IList change it directly.
            return this;
        }

        /// <summary>
        /// The new item is not added to the list; the caller must add it.
        /// </summary>
        public object NewItem()
        {
            return new QualityValueItem()
            {
                Name = "Новая запись",
            };
        }

        public void SomePropertyChanged()
        {

        }
    }
}
