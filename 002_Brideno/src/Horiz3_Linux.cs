/*
 * Provides the Linux USB back end of HorizUSB through the native libfx2 library. OpenDevice starts
 * the device from horiz3.hex and keeps the returned handle, which every later call passes to the
 * library. Reads round the length up to 512-byte blocks, map the logical pipe to an endpoint or
 * vendor request, and pad the result with a header of zero bytes. Writes go out only on pipes 2
 * and 4, as vendor requests.
 */
using Brideno;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Brideno
{
    public class Horiz3_Linux : HorizUSB
    {
        public override int DefaultOffset => 129; // for timerIndex = 0; 129bytes == 129*4 = 516byte

        const string LinuxLibName = "libfx2";
        const string HexFileName = "horiz3.hex";
        const int VR_EP2_OLD = 0xB2;
        const int VR_EP4_OLD = 0xB4;

        /// <summary>
        /// Zero means no device is open; Close resets it so a second Close does nothing.
        /// </summary>
        IntPtr DeviceHandle = IntPtr.Zero;

        [DllImport(LinuxLibName)]
        static extern int test();
        [DllImport(LinuxLibName)]
       static extern IntPtr horizontal_start(string file);
        [DllImport(LinuxLibName)]
        static extern IntPtr  fx2_init(UInt16 vid, UInt16 pid);

        [DllImport(LinuxLibName)]
        static extern int fx2_vendor_request(IntPtr dev, byte request, UInt16 value, UInt16 index, UInt16 length,
            [In, Out] byte[] data, byte dir);
        [DllImport(LinuxLibName)]
        static extern void fx2_close(IntPtr dev);
        [DllImport(LinuxLibName)]
        static extern int fx2_bulk_transfer(IntPtr dev, byte endpoint, [In, Out] byte[] data, int length);

        public override void Close()
        {
            if (DeviceHandle != IntPtr.Zero)
                fx2_close(DeviceHandle);
            DeviceHandle = IntPtr.Zero;
        }

        public override void OpenDevice()
        {
            // The relative path is resolved against the process's current directory, both here and
            // in the native call.
            if (!File.Exists(HexFileName))
                throw new Exception("Не найден файл " + HexFileName);

            DeviceHandle = horizontal_start(HexFileName);
            if (DeviceHandle == IntPtr.Zero)
                throw new Exception("Интерфейсный блок не найден");
        }


        public byte[] Bulk_in_Linux(byte ep, int len)
        {
            byte[] data = new byte[len];
            // A negative transfer result is reported as an error.
            int res = fx2_bulk_transfer(DeviceHandle, ep, data, len);
            if (res < 0)
                throw new Exception("Ошибка чтения данных: " + res);

            return data;
        }



        private byte GetNewEP(int pipe)
        {
            // Maps pipe numbers to vendor request codes; any other pipe, including the digital
            // pipe 0x06, maps to 0x00.
            switch (pipe)
            {
                case 0x02: return VR_EP2_OLD;
                case 0x04: return VR_EP4_OLD;
                case 0x03: return 0x86;
                default: return 0x00;
            }
        }

        protected override byte[] bulk_in(int pipe, int len)
        {
            // Rounds up to whole 512-byte blocks: 1000 becomes 1024, and 0 becomes 512 because
            // −1/512 truncates to 0.
            len = (((len - 1) / 512) + 1) * 512;
            int offs = 64;
            if (pipe == 0x03) 
                pipe = 0x04;/*ЦАП*/
            if (pipe == 0x01)
            {
                pipe = 0x03;
                offs = 128;/*ADC*/
            }

            byte[] VulkanPacket = Bulk_in_as_Vulcan(pipe, len);

            // The data is shifted right by a zero-filled header of 64 bytes, or 128 bytes for the
            // ADC pipe, so the caller gets offs + data length bytes.
            byte[] ret = new byte[VulkanPacket.Length + offs];

            for (int i = 0; i < VulkanPacket.Length; i++)
                ret[i + offs] = VulkanPacket[i];

            return ret;
        }

        private byte[] Bulk_in_as_Vulcan(int pipe, int len)
        {

            // Pipes 3 and 4 use bulk transfers on endpoints 0x86 and 0x88. All other pipes are
            // read through vendor requests.
            if (pipe == 0x03)
            {
                len = (((len - 1) / 512) + 1) * 512;

                return Bulk_in_Linux(0x86, len);
            }



            if (pipe == 0x04)
            {
                len = (((len - 1) / 512) + 1) * 512;
                return Bulk_in_Linux(0x88, len);
            }


            byte[] data = new byte[len];
            if (pipe == 0x06)   //digital
            {
                //команды из rmcore.c::RM_Stream{...}::confReadThread
                vendor_request(GetNewEP(pipe), 0, 0, len, data, 0x00);
                System.Threading.Thread.Sleep(100);
            }
            vendor_request(GetNewEP(pipe), 0, 0, len, data, (TransferDirection)0x80);

            // The digital pipe is polled up to ten more times, 100 ms apart, until the last byte
            // is 0xAA; after that it returns whatever was read last.
            if (pipe == 0x06)
            {
                for (int i = 0; i < 10; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    vendor_request(GetNewEP(pipe), 0, 0, len, data, (TransferDirection)0x80);
                    if (data[data.Length - 1] == 0xAA)
                        break;
                }
            }
            return data;
        }


        protected override void bulk_out(int pipe, byte[] buf)
        {
            // Buffers for pipes other than 2 and 4 are not sent, but the 10 ms pause happens in
            // every case.
            if (pipe == 0x02 || pipe == 0x04)
            {
                vendor_request(GetNewEP(pipe), 0, 0, buf.Length, buf, 0x00);
            }
            System.Threading.Thread.Sleep(10);
        }

        protected override void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName)
        {
            // Any nonzero direction is passed as 1 (device to host) and zero as 0. The native
            // return value is not checked.
            int d = dir == 0 ? 0 : 1;
            fx2_vendor_request(DeviceHandle, request, value, index, (ushort)len, buf, (byte)d);
        }
        public override void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir)
        {
            int d = dir == 0 ? 0 : 1;
            fx2_vendor_request(DeviceHandle, request, value, index, (ushort)len, buf, (byte)d);
        }
    }
}
