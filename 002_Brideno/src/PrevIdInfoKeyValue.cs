/*
 * Mutable pair of string properties, Key and Value, both settable.
 */
using System;

namespace Brideno
{
    public class PrevIdInfoKeyValue
    {
        public String Key { get; set; }
        public String Value { get; set; }
    }
}
