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

    /// <summary>
    /// The command header (the recorder's request, value, index) is held by no file: the
    /// plug-in hands on its config string's "cmd=req,value,index".
    /// </summary>
    public string CmdHead { get; set; } = "";

    /// <summary>
    /// Saves the fields and sends them to the tool at Adress in a request of ReqSizeBytes:
    /// the address, then each field as a 16-bit word, low byte first.
    /// </summary>
    protected void SendCmd()
    {
        var head = CmdHead.Split(',').Where(x => x.Trim().Length > 0).Select(x => decimal.Parse(x.Trim())).ToList();
        if (head.Count < 3)
        {
            MessageBox.Show("cmd=req,value,index", Name);
            return;
        }
        var b = new byte[ReqSizeBytes];
        b[0] = Adress;
        int i = 1;
        foreach (var item in Numerics)
        {
            UIUtils.SaveValue(item, item.Name);
            int v = (int)item.Value;
            if (i + 1 >= b.Length) break;
            b[i++] = (byte)v;
            b[i++] = (byte)(v >> 8);
        }
        head.AddRange(b.Select(x => (decimal)x));
        Registrator.SendRegComand(new RegCommand(RegCommandType.VulcanComandB, head.ToArray()), this);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public NpfCombiParamsControl()
    {
    }
}
