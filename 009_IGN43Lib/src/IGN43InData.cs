/*
 * Plain mutable holder for one input record: an integer depth, two integer arrays and two
 * integers, each kept in a private field behind a get/set property that does no checks.
 */
namespace IGN43Lib
{
    public class IGN43InData
    {
        private int depth;
        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }

        private int[] bz;
        /// <summary>
        /// The setter keeps the caller's array reference, so later changes to that array show
        /// through BZ.
        /// </summary>
        public int[] BZ
        {
            get { return bz; }
            set { bz = value; }
        }

        private int[] mz;
        public int[] MZ
        {
            get { return mz; }
            set { mz = value; }
        }

        private int f1;
        public int F1
        {
            get { return f1; }
            set { f1 = value; }
        }

        private int f2;
        public int F2
        {
            get { return f2; }
            set { f2 = value; }
        }
    }
}
