// Stand-in for the Cypress USB library (CyUSB.dll), a device driver library: no USB device can be reached here,
// so the device list is always empty and every transfer fails. Only the members the registrators call.
using System;

namespace CyUSB
{
    public static class CyConst
    {
        public const byte DEVICES_CYUSB = 0x01;
        public const byte DIR_TO_DEVICE = 0x00;
        public const byte DIR_FROM_DEVICE = 0x80;
        public const byte TGT_DEVICE = 0x00;
        public const byte REQ_VENDOR = 0x40;
    }

    /// <summary>The USB devices of the given kinds on this machine: none here.</summary>
    public class USBDeviceList : IDisposable
    {
        public USBDeviceList(byte deviceMask) { }

        public int Count => 0;

        /// <summary>The device with this vendor and product id, or null when there is none.</summary>
        public USBDevice this[int vendorId, int productId] => null;

        public void Dispose() { }
    }

    public abstract class USBDevice : IDisposable
    {
        internal USBDevice() { }
        public string Product { get; protected set; } = "";
        public virtual void Dispose() { }
    }

    public class CyUSBDevice : USBDevice
    {
        internal CyUSBDevice() { }
        public byte Config { get; set; }
        public byte AltIntfc { get; set; }
        public CyControlEndPoint ControlEndPt { get; } = new CyControlEndPoint();
        public CyUSBEndPoint[] EndPoints => new CyUSBEndPoint[] { ControlEndPt };

        /// <summary>The endpoint with this address, or null.</summary>
        public CyUSBEndPoint EndPointOf(byte address) => address == 0 ? ControlEndPt : null;
    }

    public class CyFX2Device : CyUSBDevice
    {
        internal CyFX2Device() { }
        public bool ReConnect() => false;
    }

    public class CyUSBEndPoint
    {
        internal CyUSBEndPoint() { }
        public byte Attributes { get; protected set; }
        public uint TimeOut { get; set; } = 10000;

        /// <summary>Moves len bytes; with no device nothing moves, len becomes 0 and the call fails.</summary>
        public bool XferData(ref byte[] buf, ref int len) => XferData(ref buf, ref len, false);
        public bool XferData(ref byte[] buf, ref int len, bool packetMode)
        {
            len = 0;
            return false;
        }
    }

    public class CyControlEndPoint : CyUSBEndPoint
    {
        internal CyControlEndPoint() { }
        public byte Target { get; set; }
        public byte ReqType { get; set; }
        public byte Direction { get; set; }
        public byte ReqCode { get; set; }
        public ushort Value { get; set; }
        public ushort Index { get; set; }

        public bool Read(ref byte[] buf, ref int len)
        {
            Direction = CyConst.DIR_FROM_DEVICE;
            return XferData(ref buf, ref len);
        }

        public bool Write(ref byte[] buf, ref int len)
        {
            Direction = CyConst.DIR_TO_DEVICE;
            return XferData(ref buf, ref len);
        }
    }
}
