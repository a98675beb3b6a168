/*
 * Carries one TalrezoFrame to event handlers; Frame is null until assigned.
 */
using System;

namespace Brideno.Registrators{
    public class TalrezoDataEventArgs: EventArgs{
        private TalrezoFrame FFrame;
        public TalrezoFrame Frame{
            get{return FFrame;}
            set{if(FFrame==value)return; FFrame=value;}
        }
    }
}
