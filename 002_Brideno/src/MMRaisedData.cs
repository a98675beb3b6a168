/*
 * Pairs an MMark with an integer depth; the constructor sets both through the properties, and
 * their setters allow changing either afterwards.
 */
using System.Runtime.CompilerServices;

namespace Brideno
{
    public class MMRaisedData
    {
        private MMark mark;

        /// <summary>
        /// Stored as given, with no range check on set.
        /// </summary>
        private int depth;

        public MMark Mark
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return mark;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                mark = value;
            }
        }

        public int Depth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return depth;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                depth = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MMRaisedData(MMark m, int d)
        {
            Mark = m;
            Depth = d;
        }
    }
}
