/*
 * Provides device-shaped classes whose members return fixed values and do no I/O. They are a
 * registrator that gives serial number 0 and no Vulkan3Base, a nested Vulkan3Base model, a V3x64
 * subclass with constant identifiers and flags, and an event-args class and an attribute for
 * Talrezo data. No method reads or writes the declared fields, so calls can come in any order and
 * repeated calls return identical results. Void members return without effect, getters yield 0,
 * null, true or the type default, Send_CommandB reports true and SetReleCheck returns 0.
 */
using System;
using CyUSB;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using VulcanGammaDevices;
using Brideno.Commands;
using System.IO.Ports;
using Brideno.Properties;
using System.Net.Sockets;
using Brideno.FileManager;
using Brideno.Telemetry;

namespace Brideno.Registrators
{
    /// <summary>
    /// VulcanRegistrator subclass that overrides the serial number and the Vulkan3Base factory with
    /// constant answers.
    /// </summary>
    public class VulcanTrainRegistrator : VulcanRegistrator
    {
        /// <summary>
        /// NoInlining keeps each call an actual call at run time; it does not change the constant
        /// result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetSN()
        {
            return 0;
        }

        /// <summary>
        /// Returns null for every VulkanMode value, so a caller that uses the result without a null
        /// check gets a NullReferenceException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override Vulkan3Base GetVulkan3Base(VulkanMode mode)
        {
            return null;
        }

        /// <summary>
        /// Vulkan3Base model producing constant readings: counters and channel count are 0, and
        /// calibration data, bulk reads and the depth struct are null or default.
        /// </summary>
        public class Vulkan3TrainModel : Vulkan3Base
        {
            /// <summary>
            /// The parameters named u and i in GetUI_ADC, GetUI and SetUI shadow these fields, so
            /// inside those methods the bare names mean the arguments.
            /// </summary>
            protected float u, i;
            protected int rele;
            protected int vgCounter;
            /// <summary>
            /// Each instance allocates two 16-element arrays whose entries start at 0.0f; OpenV3's
            /// own porog and gain parameters shadow them inside that method.
            /// </summary>
            protected float[] gain = new float[16], porog = new float[16];
            protected UInt16 param;
            protected int numCh;
            protected UInt16 cData;
            protected int releCheck;

            /// <summary>
            /// Nothing is assigned, so u and i keep the values the caller passed in; C# already
            /// requires ref arguments to be initialized before the call.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void GetUI_ADC(ref short u, ref short i)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void Init_ui()
            {
            }

            /// <summary>
            /// Returns null rather than an empty array, so callers must check for null before
            /// reading Length.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override short[] GetCalVal()
            {
                return null;
            }

            /// <summary>
            /// The buffer is neither read nor sent, whatever the pipe number.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void Bulk_out(int pipe, byte[] buf)
            {
            }

            /// <summary>
            /// Returns null rather than len bytes, even when len is 0.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override byte[] Bulk_in(int pipe, int len)
            {
                return null;
            }


            System.Random rnd = new Random();
            int aCounter = 0;
            PerfCounter pCounter = new PerfCounter();

            decimal prev = 0;
            bool first = true;

            int turnCounter = 0;
            int prevRc = 0;
            bool reversable = false;

            /// <summary>
            /// The empty body means construction runs only the field initializers: two arrays, a
            /// Random and a PerfCounter.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public Vulkan3TrainModel()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void CloseV3()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetAccVgCounter()
            {
                return 0;
            }

            /// <summary>
            /// The caller's buffer is left with whatever contents it already had.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void GetDataA(UInt16[] data)
            {
            }

            /// <summary>
            /// newData is not assigned, so a caller that passes false still sees false after the
            /// call.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void GetDataB(ushort[] data, ref bool newData)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private void MkBup(UInt16[] a)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override DepthStruct GetDepthStruct()
            {
                return default(DepthStruct);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetNumCh()
            {
                return 0;
            }

            /// <summary>
            /// Returns 0 and leaves r as the caller passed it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetRele(ref int r)
            {
                return 0;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void GetUI(ref short u, ref short i)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int GetVgCounter()
            {
                return 0;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override VulkanMode GetVgmode()
            {
                return default(VulkanMode);
            }

            /// <summary>
            /// Both driver strings and prm are ignored; no file is read.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void LoadDriver(string a_bit, string b_bit, short prm)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
            {
            }

            /// <summary>
            /// Reports success for any request without touching buf, so even a null buffer yields
            /// true.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override bool Send_CommandB(byte req, short val, short ind, byte[] buf)
            {
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetDepthMode(int depth_mode)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetDepthReverse(int reverse)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetDepthStruct(DepthStruct d)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetGain(int n, float gain)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetNewDepth(int new_depth, bool now, bool saveMMState)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetParam(UInt16 param)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetPorog(int n, float val)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetRele(int rele)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetRele2(int rele)
            {
            }

            /// <summary>
            /// Returns 0 whatever rele is passed.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public override int SetReleCheck(int rele)
            {
                return 0;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetReleUI(int rele, short u0, short i0)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetUI(float u, float i)
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public override void SetVgMode(VulkanMode vgMode)
            {
            }
        }

    }

    /// <summary>
    /// V3x64 subclass that reports VID and PID 0 and true for NeedLoadHEX, DoShiftData and
    /// SwapDriverBits; its open, transfer and driver-path members do nothing or return null.
    /// </summary>
    public class Vulkan4 : V3x64
    {
        public override int VID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        public override int PID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareDevice()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
        {
        }

        protected override bool NeedLoadHEX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }

        protected override bool DoShiftData
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns null for any bit string, so a caller that combines or opens the path must handle
        /// null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string GetFullDrvPath(string bit)
        {
            return null;
        }

        /// <summary>
        /// Static, so it needs no instance, and it answers true without enumerating any device.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool V3DevicePresent()
        {
            return true;
        }

        protected override bool SwapDriverBits
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns 0 for any index, including negative or out-of-range ones, since i is never used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte GetDataByte(int i)
        {
            return 0;
        }

        /// <summary>
        /// Returns null instead of len bytes, matching the nested model's Bulk_in.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override byte[] Bulk_in(int pipe, int len)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Bulk_out(int pipe, byte[] buf)
        {
        }


    }

    /// <summary>
    /// Event data carrying one TalrezoFrame; the getter always returns null and the setter ignores
    /// its value, so handlers get null from Frame.
    /// </summary>
    public class TalrezoDataEventArgs : EventArgs
    {
        TalrezoFrame frame;

        public TalrezoFrame Frame
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return null;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
    }

    /// <summary>
    /// With no AttributeUsage, the default rules apply: any target, at most once per target, and
    /// inherited by derived members.
    /// </summary>
    public class TalrezoParamAttribute : Attribute
    {
        /// <summary>
        /// Neither the constructor nor the setters assign these fields, so they keep their defaults
        /// of false and 0.
        /// </summary>
        bool canSet;
        int adress;

        /// <summary>
        /// Both arguments are discarded, so CanSet reads true and Adress reads 0 for every
        /// decorated member.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TalrezoParamAttribute(bool canSet, int adress)
        {
        }

        /// <summary>
        /// Always reads true; assignments in attribute syntax compile but are ignored.
        /// </summary>
        public bool CanSet
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }

        /// <summary>
        /// Always reads 0, whatever adress the constructor or setter received.
        /// </summary>
        public int Adress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 0;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
    }
}
