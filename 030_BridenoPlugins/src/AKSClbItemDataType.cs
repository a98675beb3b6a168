/*
 * Byte-backed type codes with explicit values, so member order doesn't change them, and 0 names no
 * member.
 */
using System;

namespace Brideno.Plugins
{
    public enum AKSClbItemDataType : byte
    {
        Float = 13,
        Int16 = 7,
        UInt16 = 8,
        Byte = 6,
        String = 18
    }
}
