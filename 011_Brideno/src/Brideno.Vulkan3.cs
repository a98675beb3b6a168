/*
 * Declares a device contract (opening and closing the unit, loading its driver, reading channel A
 * and B sample buffers, depth settings, thresholds and gains, voltage and current, relays and
 * counters) and a concrete Vulkan3 that also declares matching entry points in vulkan.dll. Callers
 * can hold the base type and reach the device through its virtual members. The public fields
 * Connected, CurrentMode, CurrentDepth, NumChA and NumChB are state that any holder can read or
 * write. Each native function that takes a buffer or output receives only a raw pointer, so the
 * managed array or variable must stay pinned for the whole call.
 */
#pragma warning disable
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Brideno
{


     /// <summary>
     /// Every abstract member here must be overridden by a concrete subclass such as Vulkan3, while
     /// the non-virtual members behave the same for every subclass.
     /// </summary>
     public abstract class Vulkan3Base
     {
          public int VER;
          public int V3_SN;
          private bool loadVendAx;
          private string vendAxFile;
          protected VulkanPowerSuplyType PowerSuplyType;
          public VulkanMode CurrentMode;
          public bool Connected;
          /// <summary>
          /// DepthStruct is a value type (Vulkan3 takes a pointer to it), so this starts
          /// zero-initialized and each assignment or return copies the whole value rather than
          /// sharing it.
          /// </summary>
          public DepthStruct CurrentDepth = new DepthStruct();
          public int NumChB;
          public int NumChA;
          /// <summary>
          /// NoInlining stops the JIT from inlining the marked method, so it keeps its own frame in
          /// stack traces; the same attribute is applied throughout both classes.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public void ResetVoltage(decimal u, decimal i)
          {
          }

          public abstract void Init_ui();

          /// <summary>
          /// Vulkan3 does not override this, so a Vulkan3 instance returns whatever this base body
          /// returns.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public virtual string GetFullDrvPath(string bit)
          {
               return null;
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public short GetPowerClb(V3SetPowerClbMode mode)
          {
               return 0;
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public void SetPowerClb(V3SetPowerClbMode mode)
          {
          }

          /// <summary>
          /// Both ref parameters are outputs, so callers pass variables whose prior values are
          /// overwritten.
          /// </summary>
          public abstract void GetUI_ADC(ref short u, ref short i);

          [MethodImpl(MethodImplOptions.NoInlining)]
          public void SetUI_ACP(ushort u, ushort i)
          {
          }

          /// <summary>
          /// Protected, so only this hierarchy can issue raw transfers; the pipe number selects the
          /// endpoint and the buffer holds the bytes to send.
          /// </summary>
          protected abstract void Bulk_out(int pipe, byte[] buf);

          protected abstract byte[] Bulk_in(int pipe, int len);

          /// <summary>
          /// Takes the per-channel threshold and gain arrays together with the relay value, so one
          /// call can set these values along with opening the unit.
          /// </summary>
          public abstract void OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele);

          public abstract void LoadDriver(string a_bit, string b_bit, short prm);

          public bool LoadVEND_AX
          {
               get
               {
                    return true;
               }
               set
               {
               }
          }

          public string VEND_AX_File
          {
               get
               {
                    return null;
               }
               set
               {
               }
          }

          public abstract int GetNumCh();

          public abstract void CloseV3();

          public abstract void GetDataA(ushort[] data);

          public abstract void GetDataB(ushort[] data, ref bool newData);

          public abstract void SetDepthStruct(DepthStruct d);

          public abstract DepthStruct GetDepthStruct();

          /// <summary>
          /// A call with two arguments binds to this non-virtual overload, which subclasses cannot
          /// override; only the three-argument form below is overridable.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public void SetNewDepth(int new_depth, bool now)
          {
          }

          public abstract void SetNewDepth(int new_depth, bool now, bool saveMMState);

          public abstract void SetDepthMode(int depth_mode);

          public abstract void SetDepthReverse(int reverse);

          public abstract void SetVgMode(VulkanMode vgMode);

          public abstract VulkanMode GetVgmode();

          public abstract void SetPorog(int n, float val);

          public abstract void SetGain(int n, float gain);

          public abstract void SetParam(ushort param);

          [MethodImpl(MethodImplOptions.NoInlining)]
          protected bool IsDriverLocked(string fileName)
          {
               return true;
          }

          /// <summary>
          /// Unlike most setters here, this reports its outcome as a bool, so callers can branch on
          /// it.
          /// </summary>
          public abstract bool Send_CommandB(byte req, short val, short ind, byte[] buf);

          public abstract void GetUI(ref short u, ref short i);

          /// <summary>
          /// Returns an int and also writes through the ref parameter, giving the caller two
          /// outputs from one call.
          /// </summary>
          public abstract int GetRele(ref int rele);

          public abstract void SetRele(int rele);

          public abstract void SetRele2(int rele);

          public abstract int SetReleCheck(int rele);

          public abstract void SetUI(float u, float i);

          public abstract int GetVgCounter();

          public abstract int GetAccVgCounter();

          public abstract void SetReleUI(int rele, short u0, short i0);

          /// <summary>
          /// Vulkan3 overrides MaxVoltage but not MaxI, so MaxI on a Vulkan3 instance comes from
          /// the base getter.
          /// </summary>
          public virtual int MaxVoltage
          {
               get
               {
                    return 0;
               }
          }

          public virtual int MaxI
          {
               get
               {
                    return 0;
               }
          }

          public abstract short[] GetCalVal();

          /// <summary>
          /// Protected, so only subclasses can construct the type, and their constructors run this
          /// one first.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          protected Vulkan3Base()
          {
          }
     }

     /// <summary>
     /// Implements every abstract member of the base, so it can be instantiated directly.
     /// </summary>
     public class Vulkan3 : Vulkan3Base
     {
          /// <summary>
          /// With no MarshalAs attribute, the bool return is marshalled as a 4-byte Win32 BOOL, and
          /// the byte pointer requires the managed buffer to be fixed for the call.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "vbulk_out")]
          private unsafe static extern bool NativeBulkOut(int p0, int p1, byte* p2);

          [DllImport("vulkan.dll", EntryPoint = "vbulk_in")]
          private unsafe static extern bool NativeBulkIn(int p0, int p1, byte* p2);

          /// <summary>
          /// The two strings are marshalled with the default CharSet, and both float pointers need
          /// their managed arrays pinned, for example with fixed, while the call runs.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "open_v3")]
          private unsafe static extern int NativeOpenV3(string p0, string p1, short p2, float* p3, float* p4, int p5);

          [DllImport("vulkan.dll", EntryPoint = "get_num_ch")]
          private static extern int NativeGetNumCh();

          [DllImport("vulkan.dll", EntryPoint = "close_v3")]
          private static extern void NativeCloseV3();

          /// <summary>
          /// The only argument is the pointer, so the ushort array passed in must already be large
          /// enough for everything the native side writes.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "get_data_a")]
          private unsafe static extern int NativeGetDataA(ushort* p0);

          /// <summary>
          /// A C# bool is one byte, and through a raw pointer it is not marshalled, so the native
          /// side must read and write a single byte at that address.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "get_data_b")]
          private unsafe static extern int NativeGetDataB(ushort* p0, bool* p1);

          [DllImport("vulkan.dll", EntryPoint = "load_B_A")]
          private static extern int NativeLoadBA(string p0, string p1, short p2);

          /// <summary>
          /// Unlike the bool* above, this bool is passed by value through default marshalling as a
          /// 4-byte BOOL.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "set_new_depth")]
          private static extern int NativeSetNewDepth(int p0, bool p1);

          [DllImport("vulkan.dll", EntryPoint = "set_depth_mode")]
          private static extern int NativeSetDepthMode(int p0);

          [DllImport("vulkan.dll", EntryPoint = "set_depth_reverse")]
          private static extern int NativeSetDepthReverse(int p0);

          /// <summary>
          /// The struct is copied by value, so its field order and sizes must match the native
          /// definition byte for byte.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "set_depth_struct")]
          private static extern int NativeSetDepthStruct(DepthStruct p0);

          /// <summary>
          /// The native function fills the struct at the given address, so the caller supplies the
          /// address of a local or fixed DepthStruct.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "get_depth_struct")]
          private unsafe static extern void NativeGetDepthStruct(DepthStruct* p0);

          [DllImport("vulkan.dll", EntryPoint = "set_porog")]
          private static extern int NativeSetPorog(int p0, float p1);

          [DllImport("vulkan.dll", EntryPoint = "set_gain")]
          private static extern int NativeSetGain(int p0, float p1);

          [DllImport("vulkan.dll", EntryPoint = "set_param")]
          private static extern int NativeSetParam(ushort p0);

          /// <summary>
          /// The buffer crosses as a bare IntPtr, so a managed byte array must be pinned or copied
          /// to unmanaged memory before the call; the short parameters limit their values to the
          /// range -32768 to 32767.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "send_commandB")]
          private static extern int NativeSendCommandB(byte p0, short p1, short p2, IntPtr p3, short p4);

          /// <summary>
          /// Takes an int, so a VulkanMode value must be cast to its underlying integer before
          /// crossing, and the int returned by get_vg_mode must be cast back.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "set_vg_mode")]
          private static extern int NativeSetVgMode(int p0);

          [DllImport("vulkan.dll", EntryPoint = "get_vg_mode")]
          private static extern int NativeGetVgMode();

          [DllImport("vulkan.dll", EntryPoint = "init_ui")]
          private static extern int NativeInitUi();

          /// <summary>
          /// Two setters exist for the same quantities: this one takes raw shorts, and the next one
          /// takes floats.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "set_ui")]
          private static extern int NativeSetUi(short p0, short p1);

          [DllImport("vulkan.dll", EntryPoint = "set_ui_float")]
          private static extern int NativeSetUiFloat(float p0, float p1);

          [DllImport("vulkan.dll", EntryPoint = "get_ui")]
          private unsafe static extern int NativeGetUi(short* p0, short* p1);

          /// <summary>
          /// A second reader with the same shape as get_ui, writing two shorts through the caller's
          /// pointers.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "get_ui0")]
          private unsafe static extern int NativeGetUi0(short* p0, short* p1);

          [DllImport("vulkan.dll", EntryPoint = "get_rele")]
          private unsafe static extern int NativeGetRele(int* p0);

          [DllImport("vulkan.dll", EntryPoint = "set_rele")]
          private static extern int NativeSetRele(int p0);

          [DllImport("vulkan.dll", EntryPoint = "set_rele2")]
          private static extern int NativeSetRele2(int p0);

          /// <summary>
          /// The managed name drops the suffix that the native entry point carries, so searching
          /// for the entry point needs the full string.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "set_rele_check_Aktor")]
          private static extern int NativeSetReleCheckAktor(int p0);

          [DllImport("vulkan.dll", EntryPoint = "set_rele_ui")]
          private static extern int NativeSetReleUi(int p0, short p1, short p2);

          /// <summary>
          /// Only a pointer is passed, so the short array must be sized to hold all the calibration
          /// values the native side writes.
          /// </summary>
          [DllImport("vulkan.dll", EntryPoint = "get_cal_val")]
          private unsafe static extern int NativeGetCalVal(short* p0);

          [DllImport("vulkan.dll", EntryPoint = "get_module_c_ver")]
          private static extern int NativeGetModuleCVer();

          [DllImport("vulkan.dll", EntryPoint = "get_vg_acc_counter")]
          private static extern int NativeGetVgAccCounter();

          [DllImport("vulkan.dll", EntryPoint = "get_vg_counter")]
          private static extern int NativeGetVgCounter();

          /// <summary>
          /// Overrides the protected transfer primitive; only code inside this hierarchy can reach
          /// it.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          protected override void Bulk_out(int pipe, byte[] buf)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          protected override byte[] Bulk_in(int pipe, int len)
          {
               return null;
          }

          /// <summary>
          /// The protected base constructor runs before this body, and the three arguments are the
          /// only construction-time inputs for depth mode, VG mode and scale.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public Vulkan3(ImmMode depthMode, VulkanMode vgMode, float sm_in_sk)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void LoadDriver(string a_bit, string b_bit, short prm)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override int GetNumCh()
          {
               return 0;
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void CloseV3()
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void GetDataA(ushort[] data)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void GetDataB(ushort[] data, ref bool newData)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void SetDepthStruct(DepthStruct d)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override DepthStruct GetDepthStruct()
          {
               return default(DepthStruct);
          }

          /// <summary>
          /// A call through the base type with three arguments dispatches here, while two-argument
          /// calls stay on the base overload.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void SetNewDepth(int new_depth, bool now, bool saveMMState)
          {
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
          public override void SetVgMode(VulkanMode vgMode)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override VulkanMode GetVgmode()
          {
               return default(VulkanMode);
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void SetPorog(int n, float val)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          private short ConvertToShort(float a)
          {
               return 0;
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void SetGain(int n, float gain)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void SetParam(ushort param)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override bool Send_CommandB(byte req, short val, short ind, byte[] buf)
          {
               return true;
          }

          /// <summary>
          /// Satisfies the abstract GetUI_ADC; both ref arguments are outputs.
          /// </summary>
          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void GetUI_ADC(ref short u, ref short i)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void GetUI(ref short u, ref short i)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override int GetRele(ref int rele)
          {
               return 0;
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void SetRele(int rele)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void SetRele2(int rele)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void SetReleUI(int rele, short u0, short i0)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override int SetReleCheck(int rele)
          {
               return 0;
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void Init_ui()
          {
          }

          /// <summary>
          /// Replaces the base getter for Vulkan3 instances; MaxI is not overridden here.
          /// </summary>
          public override int MaxVoltage
          {
               [MethodImpl(MethodImplOptions.NoInlining)]
               get
               {
                    return 0;
               }
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override short[] GetCalVal()
          {
               return null;
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override void SetUI(float u, float i)
          {
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override int GetVgCounter()
          {
               return 0;
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          public override int GetAccVgCounter()
          {
               return 0;
          }

          [MethodImpl(MethodImplOptions.NoInlining)]
          private string FormatValue(int a)
          {
               return null;
          }
     }

}
#pragma warning restore
