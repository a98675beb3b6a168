/*
 * Three element kinds, numbered 0 to 2 in declaration order.
 */
namespace Brideno.Plugins
{
    public enum GKS_NPF_ElementType
    {
        Ka,
        Ur,
        Th
    }
}
