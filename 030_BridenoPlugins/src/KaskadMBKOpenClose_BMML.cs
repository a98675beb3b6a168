/*
 * Open/close control with fixed command codes 40961 to 40963. It derives motor and lever states
 * from bits of the k_mk_lev channel and the error state from k_mk_err. Without k_mk_lev, both
 * states are X.
 */
using Brideno;
using Brideno.Plugins;

namespace Brideno.Plugins
{
    public class KaskadMBKOpenClose_BMML : KaskadOpenClose
    {
        public override int OpenCode => 40961;

        public override int CloseCode => 40962;

        public override int CancelCode => 40963;

        /// <summary>
        /// Bits are tested in the order 5, 4, 3, 2, 7, 6 and the first set bit wins, so fault bits
        /// outrank movement. For example, 0xA0 (bits 7 and 5) gives HiU and 0x84 (bits 7 and 2)
        /// gives OFF. Bits 4 and 2 both mean OFF.
        /// </summary>
        public override KaskadMotorState GetMotorState(RegistredData data)
        {
            int? levStateCode = GetLevStateCode(data);
            if (levStateCode.HasValue)
            {
                int value = levStateCode.Value;
                if (GetBit(value, 5))
                {
                    return KaskadMotorState.HiU;
                }
                if (GetBit(value, 4))
                {
                    return KaskadMotorState.OFF;
                }
                if (GetBit(value, 3))
                {
                    return KaskadMotorState.KZ;
                }
                if (GetBit(value, 2))
                {
                    return KaskadMotorState.OFF;
                }
                if (GetBit(value, 7))
                {
                    return KaskadMotorState.Opening;
                }
                if (GetBit(value, 6))
                {
                    return KaskadMotorState.Closing;
                }
                
            }
            return KaskadMotorState.X;
        }

        /// <summary>
        /// The channel value is a double and the cast truncates it; for example, 3.9 becomes 3.
        /// </summary>
        private int? GetLevStateCode(RegistredData data)
        {
            string key = "k_mk_lev";
            if (data.Chanels.ContainsKey(key))
            {
                return (int)data.Chanels[key];
            }
            return null;
        }

        /// <summary>
        /// Returns bit bitIndex of code, counting from the least significant bit, so bit 0 is value 1.
        /// </summary>
        private bool GetBit(int code, int bitIndex)
        {
            // Shift binds tighter than &, so this evaluates as (code >> bitIndex) & 1.
            return (code >> bitIndex & 1) == 1;
        }

        /// <summary>
        /// Movement bits 7 and 6 outrank the end-position bits 1 and 0: 0x81 gives Opening, while
        /// 0x03 gives Open.
        /// </summary>
        public override KaskadLevState GetLevState(RegistredData data)
        {
            int? levStateCode = GetLevStateCode(data);
            if (levStateCode.HasValue)
            {
                int value = levStateCode.Value;
                if (GetBit(value, 7))
                {
                    return KaskadLevState.Opening;
                }
                if (GetBit(value, 6))
                {
                    return KaskadLevState.Closing;
                }
                if (GetBit(value, 1))
                {
                    return KaskadLevState.Open;
                }
                if (GetBit(value, 0))
                {
                    return KaskadLevState.Close;
                }
            }
            return KaskadLevState.X;
        }

        /// <summary>
        /// A missing k_mk_err channel counts as an error; only an exact 0.0 means no error.
        /// </summary>
        public override bool ISErr(RegistredData data)
        {
            if (data.Chanels.ContainsKey("k_mk_err") && data.Chanels["k_mk_err"] == 0.0)
            {
                return false;
            }
            return true;
        }
    }
}
