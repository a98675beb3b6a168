using System;
using System.Windows.Forms;
using Brideno;
using IGN43Lib;
using Brideno.Registration;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public partial class Lannolix2AutoForm : Form
    {
        private partial class w4m3xAiHMqhyxGT2yoF : Lannolix2AutoForm.qChZLfirEojBmeiCAio
        {
            public override int uJ5c41NrFjj()
            {
                return (!WcPOd8rmeYM) ? base.uJ5c41NrFjj() : 141825;
            }

            public override string JV1c4i7KoJs()
            {
                // Output is a newline, the hexadecimal value of U9YOdAuMCCw(), a table string, the
                // confirmation text and a closing table string.
                return "\n" + Convert.ToString(U9YOdAuMCCw(), 16) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167000) + GetConfirmDescription() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167014);
            }

            public override string lQnc4o5QChY()
            {
                return "\n" + Convert.ToString(U9YOdAuMCCw(), 16) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167000) + GetWriteDescription() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167014);
            }

            private string GetConfirmDescription()
            {
                return (Action != 0) ? GetActionConfirmDescription() : GetIdleConfirmDescription();
            }

            private string GetIdleConfirmDescription()
            {
                return (!WcPOd8rmeYM) ? "подтв.зап." : "подтв.зап Ins ";
            }

            private string GetActionConfirmDescription()
            {
                return (!WcPOd8rmeYM) ? "подтв.зап." : HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167062);
            }

            private string GetWriteDescription()
            {
                if (WcPOd8rmeYM)
                {
                    return "запись ин-та";
                }
                return "запись данных";
            }

            public override void iQ9c4kwxUBd(string a)
            {
                // This flag must be set before the base call, since the offset, the descriptions
                // and uJ5c41NrFjj all read it. The extension match ignores case, so "a.ida" also
                // counts.
                WcPOd8rmeYM = a.ToUpper().EndsWith(".IDA");
                base.iQ9c4kwxUBd(a);
            }

            /// <summary>
            /// The flag byte sits one position later for ".IDA" files, so with KNmOdfTREIm()
            /// returning 2 it is read at index 7 instead of 6.
            /// </summary>
            private int GetFlagsOffset()
            {
                return (!WcPOd8rmeYM) ? 5 : 6;
            }

            public override Lannolix2AutoForm.ValveState qT2c48m34ZG(RegData a)
            {
                // A record too short to hold the flag byte is classified as Intermediate instead of
                // throwing on the index.
                if (GetFlagsOffset() + KNmOdfTREIm() >= a.DataB.Length)
                {
                    return Lannolix2AutoForm.ValveState.Intermediate;
                }
                // Bit 0 clear classifies as Closed; with bit 0 set, bit 1 chooses Intermediate
                // (set) or Open (clear). Example: flags 0x03 gives Intermediate, 0x01 gives
                // Open.
                int num = a.DataB[GetFlagsOffset() + KNmOdfTREIm()];
                if ((num & 1) == 0)
                {
                    return Lannolix2AutoForm.ValveState.Closed;
                }
                if ((num >> 1 & 1) != 0)
                {
                    return Lannolix2AutoForm.ValveState.Intermediate;
                }
                return Lannolix2AutoForm.ValveState.Open;
            }

            public override bool FmRc4GtfwDZ(RegData a)
            {
                int num = GetFlagsOffset() + KNmOdfTREIm();
                if (num >= a.DataB.Length)
                {
                    return false;
                }
                int num2 = a.DataB[num];
                // Returns true only when bit 2 of the flag byte is clear; a record too short for
                // that byte gives false.
                return (num2 >> 2 & 1) == 0;
            }

            public override string ModuleName
            {
                get
                {
                    return "МАГ 2 ТК";
                }
            }
        }

        private class j6DpQLiL7rnkMcafhuR : Lannolix2AutoForm.qChZLfirEojBmeiCAio
        {
            public override bool FmRc4GtfwDZ(RegData a)
            {
                int num = 3 + KNmOdfTREIm();
                if (num >= a.DataB.Length)
                {
                    return false;
                }
                // Returns true only when bit 5 of the byte at 3 + KNmOdfTREIm() is clear, which is
                // the same byte the classifier reads.
                return (a.DataB[num] >> 5 & 1) == 0;
            }

            public override bool DlBc4yOVRSI()
            {
                return true;
            }

            public override Lannolix2AutoForm.ValveState qT2c48m34ZG(RegData a)
            {
                int num = 3 + KNmOdfTREIm();
                if (num >= a.DataB.Length)
                {
                    return Lannolix2AutoForm.ValveState.Intermediate;
                }
                int num2 = a.DataB[num];
                // Only the low two bits count: 1 gives Closed, 2 gives Open, and both
                // 0 and 3 fall through to Intermediate.
                int num3 = num2 & 3;
                if (num3 == 1)
                {
                    return Lannolix2AutoForm.ValveState.Closed;
                }
                if (num3 == 2)
                {
                    return Lannolix2AutoForm.ValveState.Open;
                }
                return Lannolix2AutoForm.ValveState.Intermediate;
            }

            public override string ModuleName
            {
                get
                {
                    return "МАГ 2 РК";
                }
            }
        }

        /// <summary>
        /// Inherits all byte decoding from j6DpQLiL7rnkMcafhuR and changes only the displayed
        /// module name.
        /// </summary>
        private class MJCAWeiefHXuBvbdhle : Lannolix2AutoForm.j6DpQLiL7rnkMcafhuR
        {
            public override string ModuleName
            {
                get
                {
                    return "МАГ 2 ЭД";
                }
            }
        }
    }
}
