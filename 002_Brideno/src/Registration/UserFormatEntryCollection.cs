/*
 * Presents a list of UserFormatEntry items through the IItemsCollection interface so that a
 * collection editor can add and list entries. NewItem supplies default entries, and only the
 * UserFormatEntry type is accepted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace  Brideno.Registration
{
    public class UserFormatEntryCollection : List<UserFormatEntry>, IItemsCollection
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool DataTypeSupported(Type type)
        {
            return type == typeof(UserFormatEntry);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList GetList()
        {
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public IItemsCollection Clone()
        {
            // Returns this same instance, so changes made to the result also change the original.
            return this;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object NewItem()
        {
            // Creates a default entry without adding it; the caller must add it.
            return new UserFormatEntry();
        }

        public string CollectionName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return " элементов";
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SomePropertyChanged()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object GetItem(string name)
        {
            // Returns null for any name, because lookup by name is not supported here.
            return null;
        }
    }
}
