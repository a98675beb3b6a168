/*
 * Byte-backed serialization choice; BinaryFormatter is 0, the default value.
 */
namespace Brideno.Standard
{
    internal enum SerializationMode : byte
    {
        BinaryFormatter,
        Manual,
    }
}
