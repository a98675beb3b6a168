/*
 * Base type for items that write values into a channel array.
 */
namespace Brideno.Registrators.KbImm
{
    public abstract class KbImmItem 
    {
        public abstract void SetData(ushort[] data);
        public abstract int MaxChNum { get; }
    }
}
