/*
 * Drives the device through vulkan.dll by P/Invoke. Vulkan3 implements each Vulkan3Base operation
 * as a native call, most of them made under lock(this), and turns a nonzero status into a
 * V3Exception whose text comes from GetErrorString. The constructor pushes depth settings and the
 * VG mode to the native side. OpenV3 then opens the module, or LoadDriver reloads its driver
 * files; opening records the module version and channel count and sets Connected, which CloseV3
 * clears. A locked driver file is decrypted to a temporary file before the native side opens it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Brideno.Registrators;
using Brideno.Standard.Properties;

namespace Brideno;

/// <summary>
/// Thrown by Vulkan3 when a native call reports an error; the parameterless form uses a fixed
/// message.
/// </summary>
public class V3Exception : Exception
{
    private const string errorMessage = "Ошибка обмена данными с вулканом";

    public V3Exception(string message)
        : base(message)
    {
    }

    public V3Exception()
        : base("Ошибка обмена данными с вулканом")
    {
    }
}

public partial class Vulkan3 : Vulkan3Base
{

    #region DLLIMPORT

    /// <summary>
    /// Each import targets the export of the same name, and string paths use the default ANSI
    /// marshalling. Calls such as open_v3 or set_rele return an int where 0 means success.
    /// </summary>
    [DllImport("vulkan.dll", EntryPoint = "vbulk_out")]
    private static extern bool vbulk_out(Int32 pipe, Int32 len, byte[] buf);

    [DllImport("vulkan.dll", EntryPoint = "vbulk_in")]
    private static extern bool vbulk_in(Int32 pipe, Int32 len, byte[] buf);

    [DllImport("vulkan.dll", EntryPoint = "open_v3")]
    private static extern int open_v3(string a_bit, string b_bit, Int16 prm, float[] porog, float[] gain, int rele);

    [DllImport("vulkan.dll", EntryPoint = "get_num_ch")]
    private static extern int get_num_ch();

    [DllImport("vulkan.dll", EntryPoint = "close_v3")]
    private static extern void close_v3();

    [DllImport("vulkan.dll", EntryPoint = "get_data_a")]
    private static extern int get_data_a([Out] UInt16[] buf);

    /// <summary>
    /// new_data is marshalled as a one-byte bool, not the default four-byte Win32 BOOL.
    /// </summary>
    [DllImport("vulkan.dll", EntryPoint = "get_data_b")]
    private static extern int get_data_b([Out] UInt16[] buf, [MarshalAs(UnmanagedType.U1)] ref bool new_data);

    [DllImport("vulkan.dll", EntryPoint = "load_B_A")]
    private static extern int load_B_A(string a_bit, string b_bit, Int16 prm);

    [DllImport("vulkan.dll", EntryPoint = "set_new_depth")]
    private static extern int set_new_depth(int new_depth, bool now);

    [DllImport("vulkan.dll", EntryPoint = "set_depth_mode")]
    private static extern int set_depth_mode(int depth_mode);

    [DllImport("vulkan.dll", EntryPoint = "set_depth_reverse")]
    private static extern int set_depth_reverse(int reverse);

    /// <summary>
    /// The struct is passed by value here and by reference in get_depth_struct, so its managed
    /// layout must match the native one.
    /// </summary>
    [DllImport("vulkan.dll", EntryPoint = "set_depth_struct")]
    private static extern int set_depth_struct(DepthStruct d);

    [DllImport("vulkan.dll", EntryPoint = "get_depth_struct")]
    private static extern void get_depth_struct(ref DepthStruct p_d);

    [DllImport("vulkan.dll", EntryPoint = "set_porog")]
    private static extern int set_porog(int n, float val);

    [DllImport("vulkan.dll", EntryPoint = "set_gain")]
    private static extern int set_gain(int n, float gain);


    [DllImport("vulkan.dll", EntryPoint = "set_param")]
    private static extern int set_param(ushort param);

    /// <summary>
    /// Takes a raw pointer and a length, which Send_CommandB supplies by pinning the managed array.
    /// </summary>
    [DllImport("vulkan.dll", EntryPoint = "send_commandB")]
    private static extern int send_commandB(byte req, short val, short ind, IntPtr buf, short len);

    [DllImport("vulkan.dll", EntryPoint = "set_vg_mode")]
    static extern int set_vg_mode(int vg_mode);

    [DllImport("vulkan.dll", EntryPoint = "get_vg_mode")]
    static extern int get_vg_mode();

    [DllImport("vulkan.dll", EntryPoint = "init_ui")]
    static extern int init_ui();

    [DllImport("vulkan.dll", EntryPoint = "set_ui")]
    static extern int set_ui(Int16 u, Int16 i);

    [DllImport("vulkan.dll", EntryPoint = "set_ui_float")]
    static extern int set_ui_float(float u, float i);

    [DllImport("vulkan.dll", EntryPoint = "get_ui")]
    static extern int get_ui(ref Int16 u, ref Int16 i);

    [DllImport("vulkan.dll", EntryPoint = "get_ui0")]
    static extern int get_ui0(ref Int16 u, ref Int16 i);

    [DllImport("vulkan.dll", EntryPoint = "get_rele")]
    static extern int get_rele(ref int rele);

    [DllImport("vulkan.dll", EntryPoint = "set_rele")]
    static extern int set_rele(int rele);

    [DllImport("vulkan.dll", EntryPoint = "set_rele2")]
    static extern int set_rele2(int rele);

    [DllImport("vulkan.dll", EntryPoint = "set_rele_check_Aktor")]
    static extern int set_rele_check_Aktor(int rele);

    [DllImport("vulkan.dll", EntryPoint = "set_rele_ui")]
    static extern int set_rele_ui(int rele, Int16 u0, Int16 i0);

    [DllImport("vulkan.dll", EntryPoint = "get_cal_val")]
    static extern int get_cal_val(Int16[] cals);

    [DllImport("vulkan.dll", EntryPoint = "get_module_c_ver")]
    static extern int get_module_c_ver();

    [DllImport("vulkan.dll", EntryPoint = "get_vg_acc_counter")]
    static extern int get_vg_acc_counter();

    [DllImport("vulkan.dll", EntryPoint = "get_vg_counter")]
    static extern int get_vg_counter();
    #endregion


    public override void SetImmSpeed(int speed)
    {
        //V3 не поддерживает такую настройку.
    }

    protected override void Bulk_out(int pipe, byte[] buf)
    {
        vbulk_out(pipe, buf.Length, buf);
    }

    /// <summary>
    /// Allocates a zero-filled buffer of len bytes for the native call to fill, then returns it.
    /// </summary>
    protected override byte[] Bulk_in(int pipe, int len)
    {
        var buf = new byte[len];
        vbulk_in(pipe, buf.Length, buf);
        return buf;
    }

    /// <summary>
    /// Runs before OpenV3 but already calls native code. The depth structure gets the given mode
    /// and cm_in_sk plus the fixed mm_win 50 and cm_between_mm 1000, and is sent along with the VG
    /// mode.
    /// </summary>
    public Vulkan3(ImmMode depthMode, VulkanMode vgMode, float sm_in_sk)
    {

        CurrentMode = vgMode;
        CurrentDepth.mode = (int)depthMode;
        CurrentDepth.cm_in_sk = sm_in_sk;
        CurrentDepth.mm_win = 50;
        CurrentDepth.cm_between_mm = 1000;
        SetDepthStruct(CurrentDepth);
        set_vg_mode((int)vgMode);
    }

    public override Task OpenV3(string a_bit, string b_bit, short prm, float[] porog, float[] gain, int rele)
    {
        BridenoLicence.ThisReg3HasLicence();
        var closeProgress = Progress.ShowActive(ComLoc.ConnectingToVulcan + " (" + Path.GetFileName(b_bit) + ")");
        try
        {
            // The native side takes thresholds in the order 0, 2, 4, 1, 3, 5 of the caller's
            // array, the same mapping SetPorog applies to single indices. porog must hold at least
            // six entries; gain is passed through unchanged.
            float[] iporog = new float[6];
            iporog[0] = porog[0];
            iporog[1] = porog[2];
            iporog[2] = porog[4];
            iporog[3] = porog[1];
            iporog[4] = porog[3];
            iporog[5] = porog[5];

            int err = 0;



            // A locked driver is decrypted into a fresh temporary file, and that path replaces
            // b_bit for the native open.
            if (IsDriverLocked(b_bit))
            {
                var raw = V3x64.DecriptDrv(b_bit);
                var f = Path.GetTempFileName();
                File.WriteAllBytes(f, raw);
                b_bit = f;
            }

            lock (this)
            {
                err = open_v3(a_bit, b_bit, prm, iporog, gain, rele);
                // VER and PowerSuplyType are updated before the error check, so they change even
                // when the open fails. A module version of 96 selects the V6 limits; any other
                // value leaves the supply type as it was.
                VER = get_module_c_ver();
                if (VER == 96)
                {
                    PowerSuplyType = VulkanPowerSuplyType.V6;
                }

                if (err != 0)
                {
                    throw new V3Exception(GetErrorString(err));
                }

                // Connected and NumChB are set only after a successful open.
                Connected = true;
                NumChB = GetNumCh();
            }
        }
        finally
        {
            if (closeProgress)
            {
                Progress.Close();
            }
        }

        // All the work runs synchronously on the caller's thread, and the returned task is already
        // complete.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Decrypts the driver the same way as OpenV3, then reloads the driver files without touching
    /// Connected, VER or the thresholds. It completes synchronously.
    /// </summary>
    public override async Task LoadDriver(string a_bit, string b_bit, short prm)
    {
        if (IsDriverLocked(b_bit))
        {
            var raw = V3x64.DecriptDrv(b_bit);
            var f = Path.GetTempFileName();
            File.WriteAllBytes(f, raw);
            b_bit = f;
        }

        int err = 0;
        lock (this)
        {
            err = load_B_A(a_bit, b_bit, prm);
            if (err != 0)
            {
                throw new V3Exception(GetErrorString(err));
            }

            NumChB = GetNumCh();
            NumChB = GetNumCh();
        }

        await Task.FromResult(0);
    }

    public override int GetNumCh()
    {
        lock (this)
        {
            return get_num_ch();
        }
    }

    public override void CloseV3()
    {
        lock (this)
        {
            close_v3();
        }
        Connected = false;
    }

    /// <summary>
    /// data must be exactly NumChB long. In Acoustic or Spectrum mode the native buffer has 32
    /// extra leading words that are dropped; with 8 channels, tmp holds 40 words and data[i] =
    /// tmp[i + 32].
    /// </summary>
    public override void GetDataB(ushort[] data, ref bool newData)
    {
        var Addition = 0;
        if ((this.CurrentMode == VulkanMode.Acoustic) || (this.CurrentMode == VulkanMode.Spectrum))
        {
            Addition = 32;
        }

        if (data.Length != NumChB)
        {
            throw new ArgumentException("Размерность массива не совпадает с числом каналов модуля B");
        }

        var tmp = new ushort[data.Length + Addition];
        var err = 0;
        lock (this)
        {
            err = get_data_b(tmp, ref newData);
        }

        for (int i = 0; i < data.Length; i++)
        {
            data[i] = (tmp[i + Addition]);
        }
        // The copy happens before the status check, so data is overwritten even when an exception
        // follows.
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override void SetDepthStruct(DepthStruct d)
    {
        lock (this)
        {
            set_depth_struct(d);
        }
    }

    public override DepthStruct GetDepthStruct()
    {
        var d = new DepthStruct();
        lock (this)
        {
            get_depth_struct(ref d);
        }

        return d;
    }

    public override void SetNewDepth(int new_depth, bool now, bool saveMMState)
    {
        //saveMMState - только для v5, в v3 не используем.
        int err = 0;
        lock (this)
        {
            err = set_new_depth(new_depth, now);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override void SetDepthMode(int depth_mode)
    {
        int err = 0;
        lock (this)
        {
            err = set_depth_mode(depth_mode);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override void SetDepthReverse(int reverse)
    {
        int err = 0;
        lock (this)
        {
            err = set_depth_reverse(reverse);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override void SetVgMode(VulkanMode vgMode)
    {
        lock (this)
        {
            set_vg_mode((int)vgMode);
        }
    }

    /// <summary>
    /// Runs without the instance lock, as do SetReleCheck, Init_ui and the two counter reads.
    /// </summary>
    public override VulkanMode GetVgmode()
    {
        return (VulkanMode)get_vg_mode();
    }

    /// <summary>
    /// Maps the caller's 1-based index to the native slot order 1, 4, 2, 5, 3, 6, which is the
    /// per-index form of the reordering in OpenV3. An n outside 1..6 leaves N at 0 and passes it
    /// on.
    /// </summary>
    public override void SetPorog(int n, float val)
    {
        var N = 0;
        switch (n)
        {
            case 1:
                N = 1;
                break;

            case 2:
                N = 4;
                break;

            case 3:
                N = 2;
                break;

            case 4:
                N = 5;
                break;

            case 5:
                N = 3;
                break;

            case 6:
                N = 6;
                break;
        }

        int err = 0;
        lock (this)
        {
            err = set_porog(N, val);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    /// <summary>
    /// Scales linearly so that 21.24048 maps to 4096; gain 10.62024 gives 2048. The product is
    /// truncated toward zero.
    /// </summary>
    short gain2code(float gain)
    {
        return (short)(gain * 4096f / 21.24048f);
    }


    public override void SetGain(int n, float gain)
    {
        int err = 0;

        lock (this)
        {
            //Выставим АРУ
            if (n == 4)
            {
                // The 16-bit index carries the code with its top bit set, so code 2048 goes out as
                // bit pattern 0x8800. The command's bool result is not used, so this branch never
                // raises V3Exception.
                Send_CommandB(0xc6, 1, (short)(32768 + gain2code(gain)), new byte[0]);
            }
            else
            {
                err = set_gain(n, gain);
            }
        }

        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override void SetParam(ushort param)
    {
        int err = 0;
        lock (this)
        {
            err = set_param(param);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    /// <summary>
    /// Pins buf for the call; an empty array pins to a null pointer with length 0. Returns true
    /// only on status 0 and does not throw on a nonzero status.
    /// </summary>
    public override bool Send_CommandB(byte req, short val, short ind, byte[] buf)
    {
        int err = 0;
        lock (this)
        {
            unsafe
            {
                fixed (byte* p = buf)
                {
                    err = send_commandB(req, val, ind, new IntPtr(p), (Int16)(buf.Length));
                }
            }
        }
        return err == 0;
    }

    /// <summary>
    /// Reads through get_ui0 and, unlike GetUI, ignores the returned status.
    /// </summary>
    public override void GetUI_ADC(ref Int16 u, ref Int16 i)
    {
        lock (this)
        {
            get_ui0(ref u, ref i);
        }
    }

    public override void GetUI(ref Int16 u, ref Int16 i)
    {
        int err = 0;
        lock (this)
        {
            err = get_ui(ref u, ref i);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override void SetRele(int rele)
    {
        int err = 0;
        lock (this)
        {
            err = set_rele(rele);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override void SetRele2(int rele)
    {
        int err = 0;
        lock (this)
        {
            err = set_rele2(rele);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override void SetReleUI(int rele, Int16 u0, Int16 i0)
    {
        int err = 0;
        lock (this)
        {
            err = set_rele_ui(rele, u0, i0);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    /// <summary>
    /// When bit 30 of the result is set, only the low three bits are kept, so 0x40000005 gives 5.
    /// Otherwise the raw value is returned.
    /// </summary>
    public override int SetReleCheck(int rele)
    {
        var err = set_rele_check_Aktor(rele);
        if (((err >> 30) & 1) > 0)
        {
            err &= 7;
        }

        return err;
    }

    public override void Init_ui()
    {
        init_ui();
    }

    /// <summary>
    /// For a V3 supply the limit comes from calibration value 0; 4095 gives 614250 / 4095 = 150,
    /// minus 1 = 149. Other types use the base table. GetCalVal is called on every read.
    /// </summary>
    public override int MaxVoltage
    {
        get
        {
            if (PowerSuplyType == VulkanPowerSuplyType.V3)
            {
                var cals = GetCalVal();
                return (int)(614250f / cals[0]) - 1;
            }

            return base.MaxVoltage;
        }
    }

    /// <summary>
    /// Only an upper clamp is applied: u = 200 with a limit of 149 sends 149. Reading MaxVoltage
    /// may call GetCalVal, and it does so outside the lock taken below.
    /// </summary>
    public override void SetUI(float u, float i)
    {
        if (u > MaxVoltage)
        {
            u = MaxVoltage;
        }

        int err = 0;
        lock (this)
        {
            err = set_ui_float(u, i);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override int GetVgCounter()
    {
        return get_vg_counter();
    }

    public override int GetAccVgCounter()
    {
        return get_vg_acc_counter();
    }

    /// <summary>
    /// Known codes get fixed text; any other code becomes Error (n), so 7 gives Error (7).
    /// </summary>
    string GetErrorString(int err)
    {
        switch (err)
        {
            case 2:
                return "Вулкан не найден";
            case 10:
                return "ERR_DONE_200";
            case 11:
                return "ERR_DONE_30";
            case 12:
                return "Файл драйвера не найден";
            case 13:
                return "Неверный файл драйвера";
            case 14:
                return "Неверный режим VG";
            case 15:
                return "ERR_ARG_ILLEGAL";
            case 16:
                return "Ошибка при обмене данными с регистратором";
            case 17:
                return "Ошибка при установке глубины";
            case 18:
                return "Неверный режим глубины";
            case 19:
                return "Ошибка при установке режима глубины";
            case 20:
                return "Ошибка при установке реверса";
            case 21:
                return "ERR_CAL_VAL\t";
            case 101:
                return "ERR_VOLTAGE_EXIST";
            default:
                return "Error (" + err.ToString() + ")";
        }
    }
}
