/*
 * Holds the two values Connect reads from its param: the SpecBGType it copies into BGType and the
 * port name used to construct the SerialPort.
 */
using System;

namespace Brideno
{
    public class SpectrInitParams
    {
        private SpecBGType mBGType;
        private String mPortName;

        public SpecBGType BGType
        {
            get { return mBGType; }
            set { mBGType = value; }
        }


        public String PortName
        {
            get { return mPortName; }
            set { mPortName = value; }
        }


        public SpectrInitParams(SpecBGType type, String port)
        {
            mBGType = type;
            mPortName = port;
        }

    }
}
