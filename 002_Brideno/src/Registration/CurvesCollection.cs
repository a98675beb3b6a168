/*
 * Holds a list of Curve objects and exposes it as a named item collection. It reports which curve
 * types may be added, finds curves by name, swaps one curve for another at the same position and
 * makes deep copies through XML serialization. The XmlInclude attributes let the serializer write
 * and read the listed derived curve types, which Clone depends on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Brideno.Standard;

namespace Brideno.Registration
{
    /// <summary>
    ///     Коллекция кривых.
    /// </summary>
    [XmlInclude(typeof(Acoustic))]
    [XmlInclude(typeof(Spectr))]
    [XmlInclude(typeof(LineCurve))]
    [XmlInclude(typeof(ScanView))]
    [ExpandProperties]
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    public class CurvesCollection : List<Curve>, IItemsCollection
    {
        #region IItemsCollection Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DataTypeSupported(Type type)
        {
            // The check is exact type equality, so subclasses of these three types are rejected.
            return (type == typeof(LineCurve)) || (type == typeof(Acoustic)) || (type == typeof(Spectr));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList GetList()
        {
            // The collection itself is returned, not a copy, so edits through the IList change
            // this instance.
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetItem(string name)
        {
            // Gives null when no name matches, and the first match when names repeat.
            return this.FirstOrDefault(a => a.Name == name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IItemsCollection Clone()
        {
            // A serialize-then-deserialize round trip through memory yields an independent deep
            // copy.
            XmlSerializer serializer = new XmlSerializer(GetType());
            MemoryStream ms = new MemoryStream();
            serializer.Serialize(ms, this);
            // Rewinding is required, or Deserialize would start reading at the end of the stream.
            ms.Position = 0;
            return serializer.Deserialize(ms) as IItemsCollection;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Replace(object oldCurve, object newCurve)
        {
            var newCur = newCurve as Curve;
            var oldCur = oldCurve as Curve;
            int i = 0;
            while (i < Count)
            {
                // Matching is by reference; if newCurve is not a Curve, the list stays unchanged.
                if (this[i] == oldCurve)
                {
                    if (newCur != null)
                    {
                        Remove(oldCur);
                        // Inserting at index i puts the replacement where the old curve sat.
                        Insert(i, newCur);
                    }
                }
                i++;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SomePropertyChanged()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual object NewItem()
        {
            return NewItemUICommand.NewCurve;
        }

        public string CollectionName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return "Curves".Loc(); }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public CurvesCollection()
        {
        }
    }
}
