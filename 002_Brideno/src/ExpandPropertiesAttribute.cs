/*
 * Marker attribute with no fields or logic; it is applied bare.
 */
#nullable enable
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Brideno
{
    public class ExpandPropertiesAttribute : Attribute
    {
        public ExpandPropertiesAttribute() { }
    }
}
