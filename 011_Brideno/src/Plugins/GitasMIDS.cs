/*
 * Plugs a MIDS recorder into GitasBase by overriding its hooks. These are the main file extension,
 * the header and per-frame byte builders, the RegDataReceived callback, the StartRegistring and
 * StartRecord entry points, and the WiriteOnCounter flag.
 */
namespace Brideno.Plugins
{
    using System;
    using System.Runtime.CompilerServices;

    public class GitasMIDS : GitasBase
    {
        private int minValue;
        private DateTime lastUpdate;
        private int valueIndex;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public GitasMIDS()
        {
        }

        protected override string MainFileExt
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void RegDataReceived(RegData raw)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override byte[] GetHeader()
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override byte[] GetFrame(RegData rd)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRegistring()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void StartRecord()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SendData(ushort[] data, int delayMs, int midleOsci, int courceCount, int delayMksec)
        {
        }

        /// <summary>
        /// Fixed to true for every GitasMIDS instance, independent of any field or state of the
        /// object.
        /// </summary>
        protected override bool WiriteOnCounter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }
    }
}
