/*
 * Attribute holding one integer, Count, which stays zero unless set through the property.
 */
#nullable enable
using System;

namespace Brideno
{
    public class DecimalPiecesAttribute : Attribute
    {
        int count;

        public int Count { get => count; set => count = value; }

        public DecimalPiecesAttribute()  
        {
           
        }
    }
}
