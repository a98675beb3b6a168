using System.Runtime.Remoting.Contexts;
using System.Runtime.InteropServices;
using Brideno.Plugins;
using Brideno.Registration;

namespace Brideno.Plugins
{
    /// <summary>
    /// Прибор AKSH-NW
    /// </summary>
    public class AKSH_NW : BasePlugin
    {
        // Подключаем DLL расчета AKSH_NW
        [DllImport("AKSH_NW.dll", EntryPoint = "aksh_nw", CallingConvention = CallingConvention.StdCall)]
        static extern unsafe int aksh_nw
            (
                int* aksh_nw_b_tool,
                short* mtt_rz_j,
                short* mtt_rz_f16,
                float* tool_time,
                [MarshalAs(UnmanagedType.LPStr)]string pathParameters
            );

        /// <summary>
        /// Новые данные
        /// </summary>
        /// <param name="raw">исходящие данные</param>
        public override void RegDataReceived(RegData raw)
        {
        }
    }
}
