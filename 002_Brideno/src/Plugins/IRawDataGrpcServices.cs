/*
 * Wraps single values and arrays of float, ushort, double and int in data-contract messages, so
 * they can be passed wherever a message object is required. Each type has one member at Order 1, a
 * parameterless constructor for deserialization and a constructor that takes the value. The
 * wrappers hold no logic beyond this.
 */
using Brideno.Registration;
using System.Runtime.Serialization;

namespace Brideno.Plugins
{
    [DataContract]
    public class FloatArrayData
    {
        public FloatArrayData()
        {

        }

        public FloatArrayData(float[] value)
        {
            Value = value;
        }

        [DataMember(Order = 1)]
        public float[] Value { get; set; }

        /// <summary>
        /// Reads Value.Length, so it throws when Value is null, as it is after the parameterless
        /// constructor.
        /// </summary>
        public int Length => Value.Length;
    }

    [DataContract]
    public class FloatData
    {
        public FloatData()
        {

        }

        public FloatData(float value)
        {
            Value = value;
        }
        [DataMember(Order = 1)]
        public float Value { get; set; }
    }

    [DataContract]
    public class UInt16Data
    {
        public UInt16Data()
        {

        }
        public UInt16Data(ushort value)
        {
            Value = value;
        }
        [DataMember(Order = 1)]
        public ushort Value { get; set; }
    }

    [DataContract]
    public class DoubleData
    {
        public DoubleData()
        {

        }
        public DoubleData(double value)
        {
            Value = value;
        }
        [DataMember(Order = 1)]
        public double Value { get; set; }
    }

    [DataContract]
    public class Int32ArrayData
    {
        public Int32ArrayData()
        {

        }
        public Int32ArrayData(int[] value)
        {
            Value = value;
        }
        [DataMember(Order = 1)]
        public int[] Value { get; set; }
    }

    [DataContract]
    public class Int32Data
    {
        public Int32Data()
        {

        }

        public Int32Data(int value)
        {
            Value = value;
        }
        [DataMember(Order = 1)]
        public int Value { get; set; }
    }
}
