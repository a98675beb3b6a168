using System;
using System.Threading;

namespace Brideno.Plugins
{
    // The link members of FTDReader that AksTaskForm calls and no piece held: opening the first
    // FTDI device, writing bytes and reading a reply, over the driver calls FTDReader.cs declares.
    public partial class FTDReader
    {
        /// <summary>Opens the first FTDI device and clears its buffers; Connected tells whether it opened.</summary>
        public void Init()
        {
            Close();
            m_Connected = FT_Open(0, out FTDeviceHandle) == FT_Result.FT_OK;
            if (!m_Connected)
            {
                FTDeviceHandle = 0;
                return;
            }
            FT_ResetDevice(FTDeviceHandle);
            FT_Purge(FTDeviceHandle, 3);
        }

        /// <summary>Whether the device (the key) answers: it is open and its queue can be read.</summary>
        public bool KeyDetect()
        {
            uint available;
            return m_Connected && FT_GetQueueStatus(FTDeviceHandle, out available) == FT_Result.FT_OK;
        }

        public void SendData(byte[] data)
        {
            uint written;
            if (!m_Connected || FT_Write(FTDeviceHandle, data, (uint)data.Length, out written) != FT_Result.FT_OK || written != data.Length)
                throw new Exception("FTDI: write failed");
        }

        /// <summary>
        /// Waits up to timeOut ms for count bytes and reads them; on a timeout it throws, or
        /// returns null when raiseException is false.
        /// </summary>
        public byte[] ReadData(int count, bool raiseException, int timeOut)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeOut);
            uint available = 0;
            while (m_Connected && FT_GetQueueStatus(FTDeviceHandle, out available) == FT_Result.FT_OK && available < count && DateTime.Now < end)
                Thread.Sleep(5);
            uint read = 0;
            byte[] buff = new byte[count];
            if (m_Connected && available >= count && FT_Read(FTDeviceHandle, buff, (uint)count, out read) == FT_Result.FT_OK && read == count)
                return buff;
            if (raiseException)
                throw new Exception("FTDI: no answer");
            return null;
        }
    }
}
