/*
 * Opens a new SGSL_2_Form each time registration starts, closing any earlier one first, and pushes
 * six raw values into it whenever channels are calculated.
 */
using System.Windows.Forms;

namespace Brideno.Plugins
{
  public class SGSL_2_Plugin : BasePlugin
  {
    protected SGSL_2_Form Form = default;
    public override void StartRegistring()
    {
      if (Form != null)
      {
        Form.RealClose();
      }
      Form = new SGSL_2_Form();
      Form.Show();
    }

    public override void StopRegistring()
    {
      if (Form != null)
      {
        Form.RealClose();
      }
    }

    /// <summary>
    /// Raw packets are ignored here; the form is updated only from ChannelsCalculated.
    /// </summary>
    public override void RegDataReceived(RegData raw)
    {
    }

    public override void ChannelsCalculated(RegistredData data, RegData raw)
    {
      // The local copy means the check and the call both use the same form reference.
      var form = Form;
      if (form != null && !form.IsDisposed)
      {
        form.SetValues(raw.РИ32, raw.ПСД32, raw.ОСД32, raw.ЗСД32, raw.С32, raw.Ф32);
      }
    }
  }
}
