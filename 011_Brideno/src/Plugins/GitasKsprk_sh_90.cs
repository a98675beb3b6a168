using System.Net.Sockets;
using System.Windows.Forms;
using Brideno.Registration;

namespace Brideno.Plugins {
  public class GitasKsprk_sh_90 : GitasBase {
    public Ksprk_sh_90_Config Config;
    protected internal GitasKsprk_sh_90_Control GitasControl;
    /// <summary>
    /// Derived classes may override this; this class names no settings file.
    /// </summary>
    public virtual string ConfigFile => null;

    int ber = 0;
    /// <summary>
    /// These text fields start as a single space, not an empty string.
    /// </summary>
    string fio = " ";
    string pasp = " ";
    string passname = " ";

    public override void ChannelsCalculated( RegistredData data, RegData raw ) { }

    /// <summary>
    /// Gives 0 for any spectrum, frequency and diameter.
    /// </summary>
    int getResult( Registration.Spectr sp, RegistredData rd, double mhz, int diameter ) { return 0; }

    public override object GetControl( object param ) { return null; }

    public override void Activate( string argument, Planshet plt, PriborConfig cfg ) { }

    protected override byte[] GetHeader() { return null; }

    protected override byte[] GetFrame( RegData rd ) { return null; }

    /// <summary>
    /// All three zone tests reject every spectrum, so no spectrum matches any zone.
    /// </summary>
    bool IsMZ( Registration.Spectr sp ) { return false; }
    bool IsSZ( Registration.Spectr sp ) { return false; }
    bool IsBZ( Registration.Spectr sp ) { return false; }

    public GitasKsprk_sh_90() { }
  }
}
