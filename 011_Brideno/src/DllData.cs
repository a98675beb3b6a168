/*
 * Holds three integer arrays and one float array as public fields, marked serializable.
 */
using System;

namespace Brideno
{
    [Serializable]
    public class DllData
    {
        public int[] dataA;
        public int[] dataB;
        public int[] dataC;

        public float[] dataCalc;
    }
}
