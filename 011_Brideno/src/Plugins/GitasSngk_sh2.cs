/*
 * Defines a GitasBase subclass whose header and frame overrides both return null, with a
 * constructor that does nothing.
 */
using System.Net.Sockets;
using System.Windows.Forms;
using Brideno.Plugins.UI;
using ObjectProtoPult;
using Brideno.UI;
using Brideno.Registration;
using Brideno.Devices;
using Brideno.Plugins.Ksp;
using System.Net.Mail;

namespace Brideno.Plugins {
  public class GitasSngk_sh2 : GitasBase {
    protected override byte[] GetHeader() { return null; }

    protected override byte[] GetFrame( RegData rd ) { return null; }

    public GitasSngk_sh2() { }
  }
}
