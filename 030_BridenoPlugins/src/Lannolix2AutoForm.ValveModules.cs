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
        private partial class Mag2TkModule : Lannolix2AutoForm.ValveModule
        {
            public override int GetCoreValue()
            {
                return (!isIda) ? base.GetCoreValue() : 141825;
            }

            public override string GetCodePrefix()
            {
                // Output is a newline, the hexadecimal value of GetCode(), a table string, the
                // confirmation text and a closing table string.
                return "\n" + Convert.ToString(GetCode(), 16) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167000) + GetConfirmDescription() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167014);
            }

            public override string GetDoneText()
            {
                return "\n" + Convert.ToString(GetCode(), 16) + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167000) + GetWriteDescription() + HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167014);
            }

            private string GetConfirmDescription()
            {
                return (Action != 0) ? GetActionConfirmDescription() : GetIdleConfirmDescription();
            }

            private string GetIdleConfirmDescription()
            {
                return (!isIda) ? "подтв.зап." : "подтв.зап Ins ";
            }

            private string GetActionConfirmDescription()
            {
                return (!isIda) ? "подтв.зап." : HZlmAJu0eW9aK2eoGZ5.HgT4hZun7n6SeBUDgAu.jauOneo4u95(167062);
            }

            private string GetWriteDescription()
            {
                if (isIda)
                {
                    return "запись ин-та";
                }
                return "запись данных";
            }

            public override void OnCommand(string a)
            {
                // This flag must be set before the base call, since the offset, the descriptions
                // and GetCoreValue all read it. The extension match ignores case, so "a.ida" also
                // counts.
                isIda = a.ToUpper().EndsWith(".IDA");
                base.OnCommand(a);
            }

            /// <summary>
            /// The flag byte sits one position later for ".IDA" files, so with GetDataOffset()
            /// returning 2 it is read at index 7 instead of 6.
            /// </summary>
            private int GetFlagsOffset()
            {
                return (!isIda) ? 5 : 6;
            }

            public override Lannolix2AutoForm.ValveState GetValveState(RegData a)
            {
                // A record too short to hold the flag byte is classified as Intermediate instead of
                // throwing on the index.
                if (GetFlagsOffset() + GetDataOffset() >= a.DataB.Length)
                {
                    return Lannolix2AutoForm.ValveState.Intermediate;
                }
                // Bit 0 clear classifies as Closed; with bit 0 set, bit 1 chooses Intermediate
                // (set) or Open (clear). Example: flags 0x03 gives Intermediate, 0x01 gives
                // Open.
                int flags = a.DataB[GetFlagsOffset() + GetDataOffset()];
                if ((flags & 1) == 0)
                {
                    return Lannolix2AutoForm.ValveState.Closed;
                }
                if ((flags >> 1 & 1) != 0)
                {
                    return Lannolix2AutoForm.ValveState.Intermediate;
                }
                return Lannolix2AutoForm.ValveState.Open;
            }

            public override bool IsBatteryLow(RegData a)
            {
                int index = GetFlagsOffset() + GetDataOffset();
                if (index >= a.DataB.Length)
                {
                    return false;
                }
                int flags = a.DataB[index];
                // Returns true only when bit 2 of the flag byte is clear; a record too short for
                // that byte gives false.
                return (flags >> 2 & 1) == 0;
            }

            public override string ModuleName
            {
                get
                {
                    return "МАГ 2 ТК";
                }
            }
        }

        private class Mag2RkModule : Lannolix2AutoForm.ValveModule
        {
            public override bool IsBatteryLow(RegData a)
            {
                int index = 3 + GetDataOffset();
                if (index >= a.DataB.Length)
                {
                    return false;
                }
                // Returns true only when bit 5 of the byte at 3 + GetDataOffset() is clear, which is
                // the same byte the classifier reads.
                return (a.DataB[index] >> 5 & 1) == 0;
            }

            public override bool NeedsCheck()
            {
                return true;
            }

            public override Lannolix2AutoForm.ValveState GetValveState(RegData a)
            {
                int index = 3 + GetDataOffset();
                if (index >= a.DataB.Length)
                {
                    return Lannolix2AutoForm.ValveState.Intermediate;
                }
                int flags = a.DataB[index];
                // Only the low two bits count: 1 gives Closed, 2 gives Open, and both
                // 0 and 3 fall through to Intermediate.
                int state = flags & 3;
                if (state == 1)
                {
                    return Lannolix2AutoForm.ValveState.Closed;
                }
                if (state == 2)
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
        /// Inherits all byte decoding from Mag2RkModule and changes only the displayed
        /// module name.
        /// </summary>
        private class Mag2EdModule : Lannolix2AutoForm.Mag2RkModule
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
