/*
 * A serializable frame that carries only an integer code, set at construction and changeable
 * through Code.
 */
using System;

namespace Brideno
{
    [Serializable]
    public sealed class TestFrame
    {
        public TestFrame(int code)
        {
            Code = code;
        }

        private int _Code;
        public int Code
        {
            get
            {
                return _Code;
            }

            set
            {
                _Code = value;
            }
        }
    }
}
