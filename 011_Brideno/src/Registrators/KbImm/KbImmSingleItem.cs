/*
 * Sets one 1-based channel to a fixed value.
 */
namespace Brideno.Registrators.KbImm
{
    public class KbImmSingleItem : KbImmItem
    {
        public int ChNum { get; set; }
        public int Value { get; set; } 

        public override int MaxChNum => ChNum;

        public override void SetData(ushort[] data)
        {
            if(data.Length>=this.ChNum)
            {
                // ChNum 0 or less does nothing; Value is truncated to 16 bits, so 70000 becomes
                // 4464.
                if (ChNum > 0) data[ChNum - 1] = (ushort)Value;
            }
        }

        public override string ToString()
        {
            return $"CH. {ChNum} = {Value} (0x{Value.ToString("X")})";
        }
    }
}
