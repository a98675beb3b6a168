using System;

namespace Brideno;

public partial class Vulkan3
{
    /// <summary>
    /// data must hold NumChA words.
    /// </summary>
    public override void GetDataA(ushort[] data)
    {
        if (data.Length != NumChA) throw new ArgumentException("Размерность массива не совпадает с числом каналов модуля A");
        int err;
        lock (this)
        {
            err = get_data_a(data);
        }
        if (err != 0)
        {
            throw new V3Exception(GetErrorString(err));
        }
    }

    public override int GetRele(ref int rele)
    {
        lock (this)
        {
            return get_rele(ref rele);
        }
    }

    /// <summary>
    /// The power board's four calibration values, read from the driver into Cal_Val.
    /// </summary>
    public override short[] GetCalVal()
    {
        lock (this)
        {
            get_cal_val(Cal_Val);
        }
        return Cal_Val;
    }
}
