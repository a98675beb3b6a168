/*
 * Sends a ushort command with optional parameters and exposes LastTableCmd.
 */
namespace Brideno
{
    public interface IKaskadAsmGlobal
    {
        void SendCmd(ushort cmd, params ushort[] prm);

        string LastTableCmd { get; }
    }
}
