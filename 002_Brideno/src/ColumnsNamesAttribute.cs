/*
 * Attribute carrying two column captions, Name and ValueName, both empty strings until set through
 * the properties.
 */
#nullable enable
using System;

namespace Brideno
{
    public class ColumnsNamesAttribute : Attribute
    {
        string name = "";
        string valueName = "";

        public string Name { get => name; set => name = value; }

        public string ValueName { get => valueName; set => valueName = value; }

        public ColumnsNamesAttribute()
        {
        }
    }
}
