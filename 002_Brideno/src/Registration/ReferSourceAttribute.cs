/*
 * Attribute that carries a path string in RefersPath, taken from the constructor argument or left
 * at Strings.Null when none is given.
 */
using System;

namespace Brideno.Registration
{
    public class ReferSourceAttribute : Attribute
    {
        private string refersPath;

        public string RefersPath { get => refersPath; set => refersPath = value; }
        public ReferSourceAttribute()
        {
            RefersPath = Strings.Null;
        }
        public ReferSourceAttribute(string path)
        {
            RefersPath = Strings.Null;
            RefersPath = path;
        }
    }
}
