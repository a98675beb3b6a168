/*
 * Pairs a name with a raw byte array so an object can be held as bytes. The parameterless
 * constructor leaves both fields null.
 */
using System.Runtime.CompilerServices;

namespace Brideno.Registration
{
    /// <summary>
    /// Используется для сериализации объекта в виде байтов
    /// </summary>
    public class BinaryTag
    {
        private string name;
        private byte[] data;

        public BinaryTag()
        {
        }

        public BinaryTag(string name, byte[] data)
        {
            this.name = name;
            // The array is kept by reference, not copied, so later changes by the caller show
            // through Data.
            this.data = data;
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
