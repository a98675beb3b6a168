/*
 * Stores name and data pairs and matches names without regard to case through ToLower. Set updates
 * a matching entry or appends a new one. RemoveDuplicates rebuilds the list through Set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace  Brideno.Registration
{
    public class VaribleCollection : List<VaribleEntry>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveDuplicates()
        {
            // Copies the current entries before clearing, then replays them through Set. A later
            // duplicate overwrites the data of the first one, which keeps its position and its
            // casing: [("A","1"),("a","2")] becomes [("A","2")].
            VaribleCollection varibleCollection = new VaribleCollection();
            varibleCollection.AddRange(this);
            this.Clear();
            foreach (VaribleEntry varibleEntry in varibleCollection)
            {
                this.Set(varibleEntry.Name, varibleEntry.Data);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Set(string name, string data)
        {
            VaribleEntry varibleEntry = this.Get(name);
            if (varibleEntry != null)
            {
                varibleEntry.Data = data;
                return;
            }
            base.Add(new VaribleEntry(name, data));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Contains(string name)
        {
            return this.Get(name) != null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public VaribleEntry Get(string name)
        {
            foreach (VaribleEntry varibleEntry in this)
            {
                // Both sides are lowercased before comparing, so "Name" and "NAME" match, and the
                // first match is returned.
                if (varibleEntry.Name.ToLower() == name.ToLower())
                {
                    return varibleEntry;
                }
            }
            return null;
        }
    }
}
