/*
 * Holds one frame's values as settable properties, mostly ushort with one Int16 and two bool
 * flags. Both constructors leave every property at its default value.
 */
using System;
using System.Net.Sockets;
using Brideno.KarbonMain;
using Brideno;

namespace Brideno.Plugins
{
    public class KronosFrame
    {
        #region Properties

        public ushort Adress { get; set; }

        public ushort I { get; set; }
        public ushort U { get; set; }

        public ushort KS { get; set; }
        public Int16 PS { get; set; }

        public bool Div { get; set; }
        public bool User { get; set; }
        public ushort Mode { get; set; }

        #endregion

        #region Constructor

        public KronosFrame()
        {
        }

        public KronosFrame(byte[] buf)
        {
        }

        #endregion
    }
}
