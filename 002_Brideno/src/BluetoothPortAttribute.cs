/*
 * Empty marker attribute; it holds no data, so only its presence counts.
 */
#nullable enable
using System;

namespace Brideno
{
    public class BluetoothPortAttribute : Attribute
    {
        public BluetoothPortAttribute() { }
    }
}
