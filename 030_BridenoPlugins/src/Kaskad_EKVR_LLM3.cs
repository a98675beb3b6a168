/*
 * Connects a tool to the native CalcLLM3.dll. Raw frames go to CalcFrame, which fills a 56-element
 * float array whose slots are named by GetCalcFrameNames. Calibration coefficients are loaded
 * through CalcClbKoef. A static limit value is derived from the FileCoef argument in Activate and
 * again in StartRegistring, and is passed to every coefficient load. Because it is static, all
 * instances share it and the last one to set it wins.
 */
using Brideno;
using Brideno.Registration;
using System.Runtime.InteropServices;

namespace Brideno.Plugins {
public class Kaskad_EKVR_LLM3 : KaskadDllBase2
{

    /// <summary>
    /// Shared by every instance. It holds 1 or 2 and is set by the static constructor and by the
    /// FileCoef checks.
    /// </summary>
    private static int _limitParam;

    [DllImport("CalcLLM3.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern int CalcClbKoef(string clsFile, int num, int limitParam);

    [DllImport("CalcLLM3.dll", CallingConvention = CallingConvention.Cdecl)]
    private static extern void CalcFrame(ushort[] dataRaw, float[] dataFrame);

    public override void Activate(string argument, Planshet plt, PriborConfig cfg)
    {
        base.Activate(argument, plt, cfg);
        // Only the exact string "нет" gives 2. A missing key or any other value gives 1, so a file
        // path gives 1.
        if (!base.ArgParams.ContainsKey("FileCoef"))
        {
            LimitParam = 1;
        }
        else if ((string)base.ArgParams["FileCoef"] == "нет")
        {
            LimitParam = 2;
        }
        else
        {
            LimitParam = 1;
        }
    }

    public override void StartRegistring()
    {
        // Recomputed here because another instance's Activate may have changed the shared static
        // value since this one ran. It must be set before base.StartRegistring runs.
        if (base.ArgParams.ContainsKey("FileCoef"))
        {
            if ((string)base.ArgParams["FileCoef"] == "нет")
            {
                LimitParam = 2;
            }
            else
            {
                LimitParam = 1;
            }
        }
        else
        {
            LimitParam = 1;
        }
        base.StartRegistring();
    }

    public override int ToolAdress => 61716;

    protected override int DataRawSize => 77;

    protected override string ChPrefix => "ch";

    protected override float[] CalcDataFrame(ushort[] dataRaw)
    {
        // The length of 56 must match the 56 names from GetCalcFrameNames. The native call is
        // given this buffer to fill.
        float[] array = new float[56];
        CalcFrame(dataRaw, array);
        return array;
    }

    private static int LimitParam
    {
        get
        {
            return _limitParam;
        }
        set
        {
            _limitParam = value;
        }
    }

    protected override int LoadCoef(string clsFile, int num)
    {
        // Passes the current shared limit value, so the result depends on whichever FileCoef
        // setting was applied last.
        return CalcClbKoef(clsFile, num, LimitParam);
    }

    protected override string[] GetCalcFrameNames()
    {
        return new string[56]
        {
            "ch_G0",
            "ch_r1",
            "ch_r2",
            "ch_r3",
            "ch_r4",
            "ch_r5",
            "ch_r6",
            "ch_r7",
            "ch_rng",
            "ch_R0",
            "ch_T0",
            "ch_r1m",
            "ch_r1ms",
            "ch_r1n",
            "ch_r1ns",
            "ch_r1nm",
            "ch_r1nms",
            "ch_r2m",
            "ch_r2ms",
            "ch_r2n",
            "ch_r2ns",
            "ch_r2nm",
            "ch_r2nms",
            "ch_Rc1",
            "ch_Rc2",
            "ch_Rz1",
            "ch_Rz2",
            "ch_rn",
            "ch_IIR",
            "ch_NL",
            "ch_din5",
            "ch_din11",
            "ch_dfH2O2",
            "ch_uipich",
            "ch_selffields",
            "ch_Ross_IR",
            "ch_Ross_UV",
            "ch_Uipich",
            "ch_in_count_0",
            "ch_bkl_value",
            "ch_bkl_is_on",
            "ch_dfH2O2_water",
            "ch_dfH2O2_air",
            "ch_G_pdu",
            "ch_r5_KF",
            "ch_r6_KF",
            "ch_r5_k_knl",
            "ch_r6_k_knl",
            "ch_hvp",
            "ch_r_oc",
            "ch_r_oc_2",
            "ch_din5_tstab",
            "ch_din11_tstab",
            "ch_T_sensor_ip",
            "ch_tstab_hvp",
            "ch_tstab_din5"
        };
    }

    public Kaskad_EKVR_LLM3()
    {
    }

    static Kaskad_EKVR_LLM3()
    {
        LimitParam = 1;
    }
}

}
