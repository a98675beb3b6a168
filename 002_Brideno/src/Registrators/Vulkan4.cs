/*
 * Drives a Vulkan 4 device over CyUSB, layered on V3x64. It reports its own USB IDs, reads the
 * serial number before opening, and may replay an update script when the device's version string
 * is older than 4.21. Transfers on most pipes become vendor requests whose request code comes from
 * GetNewEP, while pipe 2 stays a bulk read rounded up to 512-byte blocks. Pipe 6 reads poll until
 * the last byte of the reply is 0xAA.
 */
namespace Brideno.Registrators
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.IO;

    using CyUSB;
    public class Vulkan4 : V3x64
    {
        private const byte VR_EP1_OLD = 0xB1;
        private const byte VR_EP3_OLD = 0xB3;
        private const byte VR_EP4_OLD = 0xB4;
        private const int V4_VID = 1204;
        private const int V4_PID = 4145;

        /// <summary>
        /// Product strings like VULKAN-4.10 split into VULKAN and 4.10, and 4.10 is below 4.21, so
        /// the script is played. Names with no dash part, another prefix or an unparsable version
        /// skip the update.
        /// </summary>
        protected override void UpdateDriverHex()
        {
            string strPath = Path.Combine(RegPaths.App, "Vulkan4_21.spt");
            if (_Device != null && File.Exists(strPath))
            {
                decimal minVer = new decimal(4.21);
                string[] parts = _Device.Product.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length > 1)
                {
                    decimal devVer = 0;
                    var strVer = parts[1].Trim().NormDecimal();
                    if (parts[0].Trim() == "VULKAN" && decimal.TryParse(strVer, out devVer) && devVer < minVer)
                        PlayScript(Path.Combine(RegPaths.App, strPath));
                }
            }
        }
        /// <summary>
		/// Номер вендора вулкана
		/// </summary>
		public override int VID
        {
            get { return V4_VID; }
        }

        /// <summary>
        /// Идентификатор вулкана
        /// </summary>
        public override int PID
        {
            get { return V4_PID; }
        }

        protected virtual void ReadVulcanSN()
        {
            try
            {
                // The helper runs only if it exists and passes signature verification. Its exit
                // code carries the serial number, and any value at or below 0 leaves V3_SN
                // unchanged. All exceptions are swallowed, so a failed read keeps the previous
                // serial.
                string strSerAcquirePath = RegPaths.App + "vulkan_read_ser_n.exe";
                if (File.Exists(strSerAcquirePath) && new DigitalSigning().VerifyFile(strSerAcquirePath))
                {
                    System.Diagnostics.Process getVulSN = new System.Diagnostics.Process
                    {
                        StartInfo = { FileName = strSerAcquirePath, WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden }
                    };
                    getVulSN.Start();
                    getVulSN.WaitForExit();
                    int iExitCode = getVulSN.ExitCode;
                    if (iExitCode > 0)
                    {
                        V3_SN = iExitCode;
                    }
                }
            }
            catch { }
        }
        public override async Task OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
        {
            // The serial is read before the base open runs.
            ReadVulcanSN();
            await base.OpenV3(a_bit, b_bit, prm, porog, gain, rele);
        }
        protected override bool NeedLoadHEX
        {
            get { return false; }
        }

        protected override bool DoShiftData
        {
            get { return false; }
        }

        public override string GetFullDrvPath(string bit)
        {
            // Prefers the Vulkan 4 driver folder and falls back to the common one without checking
            // that the file exists there.
            string strA = Path.Combine(RegPaths.Drv4Path, bit);
            if (File.Exists(strA))
            {
                return strA;
            }
            return Path.Combine(RegPaths.DrvPath, bit);
        }
        public static bool V3DevicePresent()
        {
            // Looks up a CyUSB device matching this VID and PID; null means none is attached.
            var usbDevice = new USBDeviceList(CyConst.DEVICES_CYUSB)[V4_VID, V4_PID] as CyUSBDevice;
            return usbDevice != null;
        }

        protected override bool SwapDriverBits => true;

        public Vulkan4(ImmMode depthMode, VulkanMode vgMode, float sm_in_sk) : base(depthMode, vgMode, sm_in_sk) { }
        /// <summary>
        /// Maps pipe numbers to vendor request codes, the same values as the VR_EP*_OLD constants.
        /// Pipes not listed map to 0.
        /// </summary>
        protected byte GetNewEP(int pipe)
        {
            switch (pipe)
            {
                case 0:
                case 1:
                    return 0xB1;
                case 4:
                case 5:
                    return 0xB3;
                case 6:
                    return 0xB4;
                default:
                    return 0;
            }
        }

        protected override byte[] Bulk_in(int pipe, int len)
        {
            Console.WriteLine($"Bulk_in pipe={pipe}");
            if (pipe == 2)
            {
                // Rounds up to a multiple of 512: 1000 becomes 1024, 512 stays 512, and 0 becomes
                // 512 because -1/512 truncates to 0.
                len = ((len - 1) / 512 + 1) * 512;
                return base.Bulk_in(2, len);
            }

            byte[] buf = new byte[len];

            // For pipe 6, the zero-filled buffer is first sent to the device, and the reply is
            // read back after 100 ms.
            if (pipe == 6)
            {
                vendor_request(GetNewEP(pipe), 0, 0, len, buf, TransferDirection.DIR_TO_DEVICE);
                System.Threading.Thread.Sleep(100);
            }

            vendor_request(GetNewEP(pipe), 0, 0, len, buf, TransferDirection.DIR_FROM_DEVICE);

            // Then up to ten more reads, 100 ms apart, stop as soon as the last byte is 0xAA; if
            // it never appears, the last buffer read is returned. len must be at least 1 here,
            // since buf[buf.Length - 1] is read.
            if (pipe == 6)
            {
                for (int tryCount = 0; tryCount < 10; tryCount++)
                {
                    Console.WriteLine($"vendor_request for pipe 6 Try Count {tryCount}");
                    System.Threading.Thread.Sleep(100);
                    vendor_request(GetNewEP(pipe), 0, 0, len, buf, TransferDirection.DIR_FROM_DEVICE);
                    if (buf[buf.Length - 1] == 0xAA)
                    {
                        break;
                    }
                    Console.WriteLine($"buf[buf.Length - 1] = {buf[buf.Length - 1]}");
                }
            }
            return buf;
        }

        protected override void Bulk_out(int pipe, byte[] buf)
        {
            // Sends the whole buffer as one vendor request on the code mapped for the pipe.
            vendor_request(GetNewEP(pipe), 0, 0, buf.Length, buf, TransferDirection.DIR_TO_DEVICE);
        }
    }
}
