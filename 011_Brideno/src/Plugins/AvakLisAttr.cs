/*
 * Declares an attribute that carries a unit string and a size through named arguments, as in
 * [AvakLisAttr(Size = 4)]. With no AttributeUsage, it may go on any target, once per target.
 */
using System;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class AvakLisAttr : Attribute
    {
        /// <summary>
        /// Properties left unset keep the defaults null and 0.
        /// </summary>
        private string s_Unit;
        private int s_Size;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AvakLisAttr()
        {
        }

        public string Unit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return s_Unit;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                s_Unit = value;
            }
        }

        public int Size
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return s_Size;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                s_Size = value;
            }
        }
    }
}
