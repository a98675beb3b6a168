/*
 * Seven modes stored as explicit 16-bit unsigned codes; 0, the default, matches none of them.
 */
namespace Brideno.Plugins
{
    public enum CSP_CO_Mode : ushort
    {
        NoGen = 53295,
        Test = 53550,
        No1 = 54315,
        No2 = 54825,
        TestAn = 53805,
        No1_izl = 56355,
        No2_izl = 56865
    }
}
