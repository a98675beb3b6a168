/*
 * Runs the same Vulkan 4 protocol on Linux through the native libfx2 library instead of CyUSB.
 * InitDevice starts the device from a hex file and keeps the returned handle, which DeviceFound,
 * vendor_request and bulk reads all use until close_v3 releases it. Serial-number reading and
 * driver-script updates are turned off by empty overrides.
 */
namespace Brideno.Registrators
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading.Tasks;

    public class Vulkan4_Linux : Vulkan4
    {
        private const string LinuxLibName = "libfx2";
        private const string HexFileName = "Vulkan_4_21.hex";
        [DllImport(LinuxLibName)]
        private static extern int test();

        [DllImport(LinuxLibName)]
        private static extern IntPtr fx2_start(string file);

        [DllImport(LinuxLibName)]
        private static extern int fx2_vendor_request(IntPtr dev, byte request, ushort value, ushort index, ushort length, [In, Out] byte[] data, byte dir);

        [DllImport(LinuxLibName)]
        private static extern void fx2_close(IntPtr dev);

        [DllImport(LinuxLibName)]
        private static extern int fx2_bulk_transfer(IntPtr dev, byte endpoint, [In, Out] byte[] data, int length);
        private IntPtr DeviceHandle = IntPtr.Zero;
        protected override async Task InitDevice()
        {
            Console.WriteLine($"fx2_start with {HexFileName}");
            // The hex file name is resolved against the current working directory, and a missing
            // file throws before any native call.
            if (!File.Exists(HexFileName))
            {
                throw new Exception($"{HexFileName} Not Found");
            }
            await Task.Run(() =>
            {
                // fx2_start runs on a thread-pool thread. DeviceFound treats a zero handle as no
                // device.
                DeviceHandle = fx2_start(HexFileName);
            });
        }

        protected override bool DeviceFound()
        {
            return DeviceHandle != IntPtr.Zero;
        }

        public Vulkan4_Linux(ImmMode depthMode, VulkanMode vgMode, float sm_in_sk) : base(depthMode, vgMode, sm_in_sk)
        {
        }
        public byte[] Bulk_in_Linux(byte ep, int len)
        {
            byte[] buf = new byte[len];
            // A negative return is raised as IOException; otherwise the whole buffer is returned.
            int transferred = fx2_bulk_transfer(DeviceHandle, ep, buf, len);
            if (transferred < 0)
            {
                throw new IOException($"Bulk read from endpoint 0x{ep:X2} failed: {transferred}");
            }
            return buf;
        }
        /// <summary>
        /// Same pipe handling as Vulkan4.Bulk_in, except that pipe 2 reads endpoint 0x86 directly
        /// through libfx2 and nothing is logged.
        /// </summary>
        protected override byte[] Bulk_in(int pipe, int len)
        {
            if (pipe == 2)
            {
                len = ((len - 1) / 512 + 1) * 512;
                return Bulk_in_Linux(0x86, len);
            }

            byte[] buf = new byte[len];

            if (pipe == 6)
            {
                vendor_request(GetNewEP(pipe), 0, 0, len, buf, TransferDirection.DIR_TO_DEVICE);
                System.Threading.Thread.Sleep(100);
            }

            vendor_request(GetNewEP(pipe), 0, 0, len, buf, TransferDirection.DIR_FROM_DEVICE);

            if (pipe == 6)
            {
                for (int tryCount = 0; tryCount < 10; tryCount++)
                {
                    System.Threading.Thread.Sleep(100);
                    vendor_request(GetNewEP(pipe), 0, 0, len, buf, TransferDirection.DIR_FROM_DEVICE);
                    if (buf[buf.Length - 1] == 0xAA)
                    {
                        break;
                    }
                }
            }

            return buf;
        }

        public override void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName)
        {
            // Direction is passed as 1 for device-to-host and 0 otherwise, and len is narrowed to
            // ushort.
            int iDir = dir == TransferDirection.DIR_FROM_DEVICE ? 1 : 0;
            fx2_vendor_request(DeviceHandle, request, value, index, (ushort)len, buf, (byte)iDir);
        }

        /// <summary>
        /// Empty, so the external serial-number helper never runs on Linux.
        /// </summary>
        protected override void ReadVulcanSN()
        {
        }

        public bool V3DevicePresent_Linux()
        {
            return DeviceHandle != IntPtr.Zero;
        }

        /// <summary>
        /// Base cleanup runs first. The native close is attempted only for a non-zero handle, its
        /// errors are swallowed, and the handle is always zeroed so a repeated close skips
        /// fx2_close.
        /// </summary>
        protected override void close_v3()
        {
            base.close_v3();
            try
            {
                if (DeviceHandle != IntPtr.Zero)
                {
                    fx2_close(DeviceHandle);
                }
            }
            catch {  }
            DeviceHandle = IntPtr.Zero;
        }
        /// <summary>
        /// Empty, so no update script is played on Linux.
        /// </summary>
        protected override void UpdateDriverHex()
        {
          
        }
    }
}
