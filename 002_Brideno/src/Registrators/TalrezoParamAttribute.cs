/*
 * Custom attribute carrying an integer address and a settable flag; the constructor sets both and
 * both stay writable afterwards.
 */
using System;

namespace Brideno.Registrators
{
    public class TalrezoParamAttribute : Attribute
    {
        public TalrezoParamAttribute(bool canSet, int adress)
        {
            CanSet = canSet;
            Adress = adress;
        }
        public bool CanSet { get; set; }
        public int Adress { get; set; }
    }
}
