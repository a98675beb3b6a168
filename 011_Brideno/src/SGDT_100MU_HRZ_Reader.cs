using Brideno.Plugins;
using System.IO.Ports;
using Brideno.Registration;

namespace Brideno
{
    //Универсальный код для чтения версии топографа СГД-Т, 
    //который читают все устройства выпускаемые на текущий момент (СГД-Т-100 МУ, СГД-Т ЭКО, СГД-Т ЭКО м6.1 и прочие)
    public class SGDT_100MU_HRZ_Reader : HrzReader
    {
        public override string DeviceName { get { return "СГД-Т-100 МУ топограф"; } }
        public override int AsmID { get { return 0; } }
        public override int PribType { get { return 0; } }
        int m_rdCount;

        /// <summary>
        /// Every record is accepted for intervals; no per-record preparation is applied.
        /// </summary>
        protected override bool PrepareRdForInterval(RegData rd)
        {
            return true;
        }

        /// <summary>
        /// Board setting used when the user has not chosen one.
        /// </summary>
        public override string DefaultPlanshet
        { 
            get 
            {
                return "20";
            } 
        }

  
    }
}
