using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Brideno.Plugins;

public class NpfCombiParamsControl : UserControl
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    protected void Init()
    {
        foreach (var item in Numerics)
        {
            // The control's Name is the key for its saved value, so renaming a field loses its
            // stored value.
            UIUtils.LoadValue(item, item.Name);
        }
    }

    public virtual int ReqSizeBytes
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return 6;
        }
    }

    public virtual byte Adress
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return 25;
        }
    }

    /// <summary>
    /// Builds a new list on every read, in the order of Controls.
    /// </summary>
    protected List<NumericUpDown> Numerics
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            List<NumericUpDown> list = new List<NumericUpDown>();
            // Only direct children of this control are scanned; a NumericUpDown nested in a panel
            // or group box is not found, so Init never loads it.
            foreach (Control item in Controls.Cast<Control>())
            {
                if (item is NumericUpDown)
                {
                    list.Add(item as NumericUpDown);
                }
            }
            return list;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NpfCombiParamsControl()
    {
    }
}
