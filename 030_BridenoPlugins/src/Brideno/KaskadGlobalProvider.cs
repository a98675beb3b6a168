using Brideno.Plugins;

namespace Brideno
{
    public class KaskadGlobalProvider:IKaskadAsmGlobal
    {
        public string LastTableCmd 
        {
            get { return KaskadAsmUniversal.LastTableCmd; }
        }

        public void SendCmd(ushort cmd, params ushort[] prm)
        {
            KaskadAsmUniversal.SendCmd(cmd, prm);
        }
    }
}
