/*
 * Represents one measurement packet as a serializable record: raw 16-bit words with a byte-swap
 * flag, date and time floats, a DateTime and seconds from start. As shown, the header and data
 * readers return zero or null, and the Stream methods neither read nor write.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Brideno.Regdata;

namespace Brideno.MIR
{
    [Serializable]
    public class MIRPacket : IMSerrializable
    {

        /// <summary>
        /// A single formatter is shared by every MIRPacket through this static field.
        /// </summary>
        private static BinaryFormatter bf = new BinaryFormatter();

        public ushort[] RawData;
        public bool SwapData;

        public float date;
        public float time;
        public DateTime DateTime;   // время измерения

        public int SecondsFromStart;

        public MIRPacket()
        {

        }

        public void Serrialize(Stream s)
        {

        }

        public IMSerrializable Deserialize(Stream s)
        {
            // Returns null, the default for an interface type, without reading the stream, so
            // callers must check the result.
            return default(IMSerrializable);
        }



        public static MIRPacket Deserialize_(Stream s)
        {
            // Yields null for any stream, so a caller must test the result before use.
            return default(MIRPacket);
        }


        private ushort swap(ushort v)
        {
            // Returns 0 for every input value v.
            return default(ushort);
        }

        public double[] ToDoubleFrame()
        {
            // Returns null, so no frame array is produced for callers to index.
            return default(double[]);
        }

        /// <summary>
        /// Leaves every field at its default whatever bytes d holds.
        /// </summary>
        public MIRPacket(byte[] d)
        {

        }

        public int AcpU
        {
            get
            {
                return 0;
            }
        }

        public int AcpI
        {
            get
            {
                return 0;
            }
        }

        public int CommState
        {
            get
            {
                return default(int);
            }
        }

        public ushort SerialNum
        {
            get
            {
                return default(ushort);
            }
        }

        public ushort SecCount
        {
            get
            {
                return default(ushort);
            }
        }

        public ushort Counter
        {
            get
            {
                return default(ushort);
            }
        }

        public ushort[] Data
        {
            get
            {
                return default(ushort[]);
            }
        }
    }
}
