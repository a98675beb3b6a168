/*
 * Wraps the five raw ints that the old host passes to ShowParam. Four of them are kept as
 * addresses, and the fifth is read at once into a ShowParamParams command block. DataB and RegData
 * are filled in later, for example by ShowParam when it copies frame data.
 */
using System;
using Brideno.Registration;


namespace Brideno
{
    public class PluginParams
    {
        IntPtr _ModA;
        IntPtr _ModB;
        IntPtr _ModC;
        IntPtr _Calc;
        ShowParamParams _Param;

        public PluginParams() { }
        /// <summary>
        /// The addresses arrive as int values and are widened to IntPtr. Only pParam is read at
        /// construction; it must point to at least four readable ints.
        /// </summary>
        public PluginParams(int pModA, int pModB, int pModC, int pCalc, int pParam)
        {
            _ModA = (IntPtr)pModA;
            _ModB = (IntPtr)pModB;
            _ModC = (IntPtr)pModC;
            _Calc = (IntPtr)pCalc;
            _Param = new ShowParamParams((IntPtr)pParam);

        }

        public IntPtr ModA
        {
            get { return _ModA; }
        }
        public IntPtr ModB
        {
            get { return _ModB; }
        }
        public IntPtr ModC
        {
            get { return _ModC; }
        }
        public IntPtr Calc
        {
            get { return _Calc; }
        }
        public ShowParamParams Param
        {
            get { return _Param; }
        }

        int[] _DataB = null;
        /// <summary>
        /// Null unless ShowParam copied the ModB buffer because OLD_CopyDataB was set.
        /// </summary>
        public int[] DataB
        {
            get { return _DataB; }
            set { _DataB = value; }
        }
        RegData _RegData = null;
        public RegData RegData
        {
            get
            {
                return _RegData;
            }

            set
            {
                _RegData = value;
            }
        }
    }



}
