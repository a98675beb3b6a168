/*
 * Holds an ordered list of Road items and exposes it through the IItemsCollection interface, with
 * its type converter attributes driving how it is shown in a property editor. AddRoad appends a
 * road and SomePropertyChanged reacts to edits; both then call OrderRoads, which renames every
 * road and chains the start positions of the visible roads that are not above. Clone makes an
 * independent copy by writing the list to XML and reading it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace  Brideno.Registration
{
    [TypeConverter(typeof(ItemsListArrayConvertor))]
    [ExpandProperties]
    public class RoadsCollection : List<Road>, IItemsCollection
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DataTypeSupported(Type type)
        {
            // Reports every type as unsupported, whatever is passed.
            return false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList GetList()
        {
            // Returns the collection itself, not a copy, so changes made through the returned
            // IList change this collection.
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetItem(string name)
        {
            return GetRoad(name);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Road GetRoad(string name)
        {
            // Linear search using exact, case-sensitive string equality; the first road with the
            // name wins, and null comes back when none matches.
            foreach (Road road in this)
            {
                if (road.Name == name)
                {
                    return road;
                }
            }
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Replace(object oldRoad, object newRoad)
        {
            Road road = newRoad as Road;
            Road road2 = oldRoad as Road;
            for (int i = 0; i < Count; i++)
            {
                // Matching is by reference against oldRoad, and nothing changes when newRoad is
                // null or not a Road.
                if (this[i] == oldRoad && road != null)
                {
                    // Remove drops the first equal occurrence, then Insert puts the new road back
                    // at the index where the match was found.
                    Remove(road2);
                    Insert(i, road);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SomePropertyChanged()
        {
            OrderRoads();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Road AddRoad(decimal Width)
        {
            // The default name is a fixed prefix plus Count + 1, so with three roads the new one
            // gets suffix 4.
            Road road = new Road("Дорога" + (Count + 1).ToString(), 0M, Width);
            Add(road);
            OrderRoads();
            return road;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OrderRoads()
        {
            if (Count == 0)
            {
                return;
            }
            // Counts only the leading run of roads flagged Above and stops at the first one that
            // is not; Above roads later in the list are handled by the Above check in the last
            // loop.
            int aboveCount = 0;
            for (int k = 0; k < Count; k++)
            {
                if (!this[k].Above)
                {
                    break;
                }
                aboveCount++;
            }
            string text = "Up";
            for (int i = 0; i < Count; i++)
            {
                Road road = this[i];
                road.Name = text + " " + (i + 1).ToString();
            }
            // The first road after the leading Above run always starts at 0, even when it is
            // hidden.
            if (aboveCount < Count)
            {
                this[aboveCount].StartPosition = 0M;
            }
            decimal position = 0M;
            // A hidden first road leaves position at 0, so the next visible road also starts at 0.
            if (aboveCount < Count && this[aboveCount].Visible)
            {
                position = this[aboveCount].EndPosition;
            }
            // Hidden roads and later Above roads keep their StartPosition and do not advance
            // position. For example, if the road at aboveCount has EndPosition 5, the next visible
            // non-above road gets StartPosition 5 and passes on its own EndPosition.
            for (int j = aboveCount + 1; j < Count; j++)
            {
                if (!this[j].Above && this[j].Visible)
                {
                    this[j].StartPosition = position;
                    position = this[j].EndPosition;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IItemsCollection Clone()
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(RoadsCollection));
            MemoryStream memoryStream = new MemoryStream();
            xmlSerializer.Serialize(memoryStream, this);
            // The stream is rewound after writing so that Deserialize reads from the start of the
            // XML rather than from its end.
            memoryStream.Position = 0L;
            return xmlSerializer.Deserialize(memoryStream) as RoadsCollection;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object NewItem()
        {
            // Creates a road with zero width without adding it to the collection.
            return new Road("Дорога" + (Count + 1).ToString(), decimal.Zero, 0M);
        }

        public string CollectionName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "Дороги";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ShowOptions(object prm)
        {
            // Returns null for any argument.
            return null;
        }
    }
}
