/*
 * One named, coloured band of a spectrum, covering Size consecutive channels starting at StartChan
 * in a larger int array and holding them as floats.
 */
using System.Drawing;

namespace Brideno
{
   public class SpecrtCurve
    {
        public SpecrtCurve() { }

        /// <summary>
        /// Sum of all values in Data; Data is null after the parameterless constructor, so it must
        /// be assigned before this is called.
        /// </summary>
        public float GetSum()
        {
            var res = 0f;
            for (int i = 0; i < Data.Length; i++)
            {
                res += Data[i];
            }
            return res;
        }
        public SpecrtCurve(string name, int startChan, int size, Color color)
        {
            _Name = name;
            _StartChan = startChan;
            _Size = size;
            _Color = color;
            Data = new float[size];
        }

        /// <summary>
        /// Copies channels StartChan through StartChan+Size-1 into Data. For example, StartChan 10
        /// and Size 4 read data[10] to data[13]. Size must not exceed Data.Length, and the source
        /// must reach StartChan+Size.
        /// </summary>
        public void ReadData(int[] data)
        {
            for (int i = 0; i < Size; i++)
            {
                Data[i] = data[StartChan + i];
            }
        }
        /// <summary>
        /// Same copy from unmanaged int memory; the caller must ensure the memory covers
        /// StartChan+Size ints.
        /// </summary>
        public unsafe void ReadData(System.IntPtr data)
        {
            var ptr = (int*)data.ToPointer();
            for (int i = 0; i < Size; i++)
            {
                Data[i] = ptr[StartChan + i];
            }
        }

        string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        int _StartChan;
        public int StartChan
        {
            get { return _StartChan; }
            set { _StartChan = value; }
        }


        Color _Color;
        public Color Color
        {
            get { return _Color; }
            set { _Color = value; }
        }

        int _Size;
        /// <summary>
        /// Setting Size does not resize Data.
        /// </summary>
        public int Size
        {
            get { return _Size; }
            set { _Size = value; }
        }
        float[] _Data;


        public float[] Data
        {
            get { return _Data; }
            set { _Data = value; }
        }
    }

}
