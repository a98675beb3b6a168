namespace Registration3
{
    /// <summary>
    /// Tag of a device-constants menu item: the constants archive it belongs to and the device
    /// number chosen; one click handler serves the items of every archive.
    /// </summary>
    public class DeviceMenuTag
    {
        public DeviceMenuTag(string deviceName, string deviceLabel)
        {
            DeviceName = deviceName;
            DeviceLabel = deviceLabel;
        }

        public string DeviceName { get; }

        public string DeviceLabel { get; }
    }
}
