using IGN43Lib;
using System.Windows.Forms;
using IgnProtocol;
using IgnProtocol.IK43;
using IgnProtocol.IK43.Commands;

namespace Brideno.Plugins
{
    public partial class Ign_43 : IgnBase
    {
    }
}
