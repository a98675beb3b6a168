/*
 * Two kinds of registrator setting: gain or threshold (porog).
 */
namespace Brideno.Controls.Registrators
{
    public enum GainPorogType
    {
        Gain,
        Porog
    }
}
