namespace Brideno.Plugins
{
    /// <summary>
    /// A gamma device on USB (CyUSB): its control device, which a GKS gain control can be made for.
    /// </summary>
    public class IQDevice
    {
        public IQDevice(CyUSB.CyUSBDevice device)
        {
            CtrlDevice = new ControlDevice(device);
        }

        public ControlDevice CtrlDevice { get; }

        public class ControlDevice
        {
            readonly CyUSB.CyUSBDevice device;

            public ControlDevice(CyUSB.CyUSBDevice device)
            {
                this.device = device;
            }

            /// <summary>
            /// Whether the device was found and opened.
            /// </summary>
            public bool IsOpen => device != null;
        }
    }
}
