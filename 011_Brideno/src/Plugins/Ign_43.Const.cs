using IGN43Lib;
using System.Windows.Forms;
using ModemLib;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public partial class Ign_43 : IgnBase
    {

    }
}
