/*
 * Holds one command's code, address, argument size and value, and turns them into a
 * slash-separated text form. GetStringCmd packs the argument word count into the address word,
 * then appends the value in a layout chosen by that count.
 */
using Brideno;
using System.Runtime.CompilerServices;

namespace DramenoM
{
    public class DramenoCmd
    {
        public DramenoCmd(int code, int argSize, int adr, int val)
        {
            Adress = adr;
            ArgSize = argSize;
            Code = code;
            Val = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetStringCmd()
        {
            // Uses integer division, so an odd ArgSize rounds down: an ArgSize of 3 gives 1 word.
            int wordCount = this.ArgSize / 2;
            int addressWord = this.Adress;
            // Places the word count in bits 5 and up, above the address. For example, Adress 3
            // with ArgSize 4 gives 3 | (2 << 5) = 67. Any Adress bits at 5 or higher are merged
            // with the count, not cleared.
            addressWord |= (wordCount << 5);
            string text = (this.Code).ToString() + "/" + (addressWord).ToString() + "/";
            // With zero words, the whole Val is written as one decimal number.
            if (wordCount == 0)
            {
                text += (this.Val).ToString();
            }
            // With one word, the low 16 bits pass through LIS.Swap and are written first, then
            // bits 16 to 23 follow as a separate byte. Bits above 23 are dropped.
            if (wordCount == 1)
            {
                byte vV_HI = (byte)(this.Val >> 16 & 255);
                ushort vV_LIS = (ushort)(this.Val & 65535);
                vV_LIS = LIS.Swap(vV_LIS);
                text += (vV_LIS).ToString() + " " + (vV_HI).ToString();
            }
            // With two words, both 16-bit halves pass through LIS.Swap and the low half is written
            // before the high half. A count of 3 or more matches no branch, so the text ends at
            // the trailing slash.
            if (wordCount == 2)
            {
                ushort vV_LIS = (ushort)(this.Val >> 16 & 65535);
                ushort vV_LIS2 = (ushort)(this.Val & 65535);
                vV_LIS2 = LIS.Swap(vV_LIS2);
                vV_LIS = LIS.Swap(vV_LIS);
                text += (vV_LIS2).ToString() + " " + (vV_LIS).ToString();
            }
            return text;
        }

        public int Adress
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.adress;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.adress = value;
            }
        }
        public int Code
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.code;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.code = value;
            }
        }
        public int ArgSize
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.argSize;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.argSize = value;
            }
        }
        public int Val
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return this.val;
            }
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            set
            {
                this.val = value;
            }
        }

        private int adress;

        private int code;

        private int argSize;

        private int val;
    }
}
