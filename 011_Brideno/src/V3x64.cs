/*
 * Drives a USB device through the CyUSB library as a Vulkan3Base subclass, using numbered vendor
 * requests and bulk pipes. Send_CommandB sends a payload-free vendor request and then a
 * VRX_COMMANDB request that carries the caller's buffer to the device. GetDataB keeps a running
 * time-per-shot estimate from tick counts and turns it into a rate rounded to tens in rrd_hz, then
 * returns three cached words. Several getters return cached fields rather than querying the
 * device: depth, cur_rele and vg_mode. Static members such as the TripleDES instance and the
 * power-test settings are shared by every instance in the process.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Runtime.Serialization.Json;
using System.Collections.Concurrent;
using System.Security.Cryptography;
using Microsoft.Win32;
using System.Windows.Forms;
using GarteDex;
using CyUSB;
using System.Runtime.CompilerServices;
using BridenoVulkan3Base;

namespace Brideno
{
    public class V3x64 : Vulkan3Base
	{
        /// <summary>
        /// Depth-mode codes; numerically TRIAS (3) equals the bitwise OR of IM_PLUS (1) and
        /// IM_MINUS (2).
        /// </summary>
        protected const byte DEPTH_MODE_TRIAS = 3;
        protected const byte DEPTH_MODE_IM_PLUS = 1;
        protected const byte DEPTH_MODE_IM_MINUS = 2;
        /// <summary>
        /// Vendor request codes, passed as the request byte to vendor_request; VRX_COMMANDB is the
        /// one Send_CommandB uses.
        /// </summary>
        protected const byte VRX_CONFIG = 194;
        protected const byte VRX_IS_OK = 195;
        protected const byte VRX_CONTROL = 196;
        protected const byte VRX_SPEKTR = 197;
        protected const byte VRX_COMMANDB = 198;
        protected const byte VRX_RELE = 200;
        protected const byte VRX_RESET_INDEX = 201;
        protected const byte VRX_PROGRAM_LOAD = 202;

        private int Continuous_mode;
        private VulkanMode vg_mode;


        public DepthStruct depth;
        protected ushort n_bytes;

        private byte[] cmod_rele_0x01 = new byte[]
        {48,63,19,28,217,41,17,6,211,27,96,96,224,141,62,250,
        59,240,50,255,255,255,255,255,255,255,255,255,255,255,255,255};

        private static string DES_Password = "";
        /// <summary>
        /// Created once when the type initialises and shared by all V3x64 instances.
        /// </summary>
        private static TripleDES DES3 = TripleDES.Create();

        int new_depth;
        int current_depth;
        int depth_reverse;
        PerfCounter PerfCounter;
        ushort param_index;
        ushort param = 0;

        private bool swap_bits;


        int rrd_hz;
        short[] porog_1;
        bool sim_data_transfer;
        private static bool IsInPerfMode;

        string loaded_file;
        DateTime time_spent_on_driver_loading;
        int LastKnownPipePacketSize;

        private int HexCharToInt(char c)
        {
            return 0;
        }

        private bool IsHexLine(string line)
        {
            return true;
        }

        private bool OpenDevice()
        {
            return true;
        }

        private void ShowMessage(string text)
        {
        }

        /// <summary>
        /// Virtual, so a subclass can return a different value.
        /// </summary>
        protected virtual bool DoShiftData
        {
            get { return true; }
        }

        protected virtual bool NeedLoadHEX
        {
            get { return true; }
        }

        /// <summary>
        /// Zero unless a subclass overrides them.
        /// </summary>
        public virtual int VID { get { return 0; } }
        public virtual int PID { get { return 0; } }

        protected override void Bulk_out(int pipe, byte[] buf)
        {
        }

        protected virtual ushort[] ReadData(int pipe, int wordCount)
        {
            return null;
        }

        private void Log(string text)
        {
        }

        private void LogException(Exception e)
        {
        }

        protected override byte[] Bulk_in(int pipe, int len)
        {
            return null;
        }

        protected void vendor_request(byte request, ushort value, ushort index)
        {
        }

        /// <summary>
        /// The values match bit 7 of a USB control transfer's request type, which is set for
        /// device-to-host transfers and clear for host-to-device transfers.
        /// </summary>
        public enum TransferDirection : byte { DIR_TO_DEVICE = 0, DIR_FROM_DEVICE = 0x80 }

        protected void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir)
        {
        }

        protected void vendor_request(byte request, ushort value, ushort index, int len, byte[] buf, TransferDirection dir, string actionName)
        {
        }

        protected virtual bool SwapDriverBits
        {
            get { return true; }
        }

        public static bool V3DevicePresent()
        {
            return true;
        }

        private void LoadCall_v3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
        {
        }

        private int FindDevice()
        {
            return 0;
        }

        private void LoadHex(string fileName)
        {
        }

        private void LoadProgram(string fileName)
        {
        }

        private byte SwapBits(byte b)
        {
            return 0;
        }

        private byte[] SwapBits(byte[] data)
        {
            return null;
        }

        private static byte[] Decrypt(object data)
        {
            return null;
        }

        private static Stream CreateCryptoStream(object stream, object transform)
        {
            return null;
        }

        private static byte[] Encrypt(object data)
        {
            return null;
        }

        protected virtual void LoadDriver(string fileName, string checkString, ushort index, bool setChCount)
        {
        }

        private ushort[] ReadDataA()
        {
            return null;
        }

        private ushort[] ReadDataB(ref bool newData)
        {
            return null;
        }

        private CyUSB.CyUSBEndPoint uEP(int pipe)
        {
            return null;
        }

        private short ConvertToDriverUnits(float val)
        {
            return 0;
        }

        private float ConvertFromDriverUnits(short val)
        {
            return 0;
        }

        private void SetDepthMode_v3x64(int depthMode)
        {
        }

        private void SetNewDepth_v3(int newDepth, bool now, bool saveMMState)
        {
        }

        private void ShiftData(ushort[] data)
        {
        }

        private void SetDepthReverse_v3(int reverse)
        {
        }

        private void SetDepthStruct_v3(DepthStruct d)
        {
        }

        private void GetDepthStruct_v3(ref DepthStruct d)
        {
        }

        private void SetPorog_v3(int n, float val)
        {
        }

        private void SetGain_v3(int n, float gain)
        {
        }

        private void SetParam_v3(short prm)
        {
        }

        private void SendCommand_v3(byte req, ushort val, ushort ind, byte[] buf)
        {
        }

        private void SetReleAndUI_v3(int rele)
        {
        }

        private void SetUI_v3(float u, float i)
        {
        }

        private void InitVgMode(int vgMode)
        {
        }

        private void InitPorogGainRele()
        {
        }

        public override short[] GetCalVal()
        {
            return null;
        }

        public override void Init_ui()
        {
        }

        private void SetUiAdc_v3(short u, short i)
        {
        }

        public override int MaxVoltage
        {
            get
            {
                return -1;
            }
        }

        private void GetRawCurrent(ref short adcU0, ref short adcI0)
        {
            adcU0 = adcI0 = 0;
        }

        private void GetUI_v3(ref short u, ref short i)
        {
        }

        private void SetRele_v3(int rele)
        {
        }

        private void SetRele2_v3(int rele)
        {
        }

        private int GetRele_v3()
        {
            return 0;
        }

        private void SetReleUI_v3(int rele, short u0, short i0)
        {
        }

        private int SetReleCheck_v3(int rele)
        {
            return 0;
        }

        //------------------------------------constructor---------

        public V3x64(ImmMode depthMode, VulkanMode vgMode, float sm_in_sk)
        {
        }

        /// <summary>
        /// Static, so the flag and the four-slot PowerTestParams array are shared across every
        /// instance rather than held per device.
        /// </summary>
        public static bool PowerTestMode { get; set; }
        public void SavePowerTestParams()
        {
        }
        public static int[] PowerTestParams = new int[4];

        public override void OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
        {

        }

        public override void CloseV3()
        {
        }

        public override int GetNumCh()
        {
            return 0;
        }

        public override void GetDataA(ushort[] data)
        {
        }

        /// <summary>
        /// Refreshes the shot-rate estimate, then copies three words from prevDataA into data,
        /// which therefore needs room for at least three elements.
        /// </summary>
        public override void GetDataB(ushort[] data, ref bool newData)
        {
            // newData is cleared on entry and again at exit, so callers of this override always
            // see false.
            newData = false;
            // Skipping the block when m_in_sk is zero or negative also keeps the rate division
            // below from dividing by zero.
            if (m_in_sk > 0)
            {
                // The tick difference since the previous call, multiplied by 1000, is the raw time
                // for this shot.
                int cnt = QUtils.TickCount(), new_time_per_shot = (cnt - prevTcntA) * 1000;

                // A zero or negative difference leaves the smoothed time and rrd_hz untouched, but
                // prevTcntA is still moved forward below.
                if (new_time_per_shot > 0)
                {
                    // Exponential smoothing with weight 1/32: with time_per_shot 32000 and a new
                    // value of 64000, the step is 32000 >> 5 = 1000, giving 33000.
                    time_per_shot += (new_time_per_shot - time_per_shot) >> 5;
                    // Shots per second scaled by m_in_sk: time_per_shot 20000 and m_in_sk 2 give
                    // 1000000 / 40000 = 25.
                    rrd_hz = Convert.ToInt32(1000000 / (time_per_shot * m_in_sk));
                    // Rates below 10 are reported as 0.
                    if (rrd_hz < 10)
                        rrd_hz = 0;
                    else
                        rrd_hz = (int)((1000000 / (time_per_shot * m_in_sk) + 5) / 10) * 10;
                }

                // Stored on every pass through the block, so the next call measures only the
                // interval since this one.
                prevTcntA = cnt;
            }

            // The three words come from the buffer last filled into prevDataA, not from a new
            // read.
            data[0] = prevDataA[0];
            data[1] = prevDataA[1];
            data[2] = prevDataA[2];
            newData = false;
        }

        public override int GetAccVgCounter()
        {
            return 0;
        }

        public override DepthStruct GetDepthStruct()
        {
            // Returns the cached depth field without contacting the device.
            return depth;
        }

        public override int GetRele(ref int rele)
        {
            // Reports the cached cur_rele value and a status of 0; no device request is made.
            rele = cur_rele;
            return 0;
        }

        public override void GetUI(ref short u, ref short i)
        {
            u = i = 0;
        }

        public override void GetUI_ADC(ref short u, ref short i)
        {
        }

        public override int GetVgCounter()
        {
            return 0;
        }

        /// <summary>
        /// Returns the mode held in vg_mode.
        /// </summary>
        public override VulkanMode GetVgmode()
        {
            return vg_mode;
        }

        public override void LoadDriver(string a_bit, string b_bit, short prm)
        {
        }

        /// <summary>
        /// buf must be non-null, because its Length is read for the second request after the first
        /// request has already been sent.
        /// </summary>
        public override bool Send_CommandB(byte req, short val, short ind, byte[] buf)
        {
            bool res;

            // res is never changed after this, so a call that finishes returns true.
            res = true;

            // A request with no payload is sent before the command itself.
            vendor_request(0x01, 0xC4, 0x00);

            // Sends the whole buffer host-to-device, passing val and ind through as unsigned
            // 16-bit value and index fields; negative shorts therefore wrap, so -1 becomes 0xFFFF.
            vendor_request(VRX_COMMANDB, (ushort)val, (ushort)ind, buf.Length, buf, TransferDirection.DIR_TO_DEVICE);

            return res;
        }

        public override void SetDepthMode(int depth_mode)
        {
        }

        public override void SetDepthReverse(int reverse)
        {
        }

        public override void SetDepthStruct(DepthStruct d)
        {
        }

        public override void SetGain(int n, float gain)
        {
        }

        public override void SetNewDepth(int new_depth, bool now, bool saveMMState)
        {
        }

        public override void SetParam(ushort param)
        {
        }

        public override void SetPorog(int n, float val)
        {
        }

        public override void SetRele(int rele)
        {
        }

        public override void SetRele2(int rele)
        {
        }

        public override int SetReleCheck(int rele)
        {
            return 0;
        }

        public override void SetReleUI(int rele, short u0, short i0)
        {
        }

        public override void SetUI(float u, float i)
        {
        }

        public override void SetVgMode(VulkanMode vgMode)
        {
        }

        /// <summary>
        /// Static, so it needs no instance of the class.
        /// </summary>
        public static void M1(object o1, object o2, object o3)
        {
        }
    }
}
