/*
 * Element kinds Ka, Ur and Th, valued consecutively from zero to two.
 */
namespace Brideno.Plugins
{
    public enum GKS_NPF_ElementType
    {
        Ka = 0,
        Ur = 1,
        Th = 2
    }
}
