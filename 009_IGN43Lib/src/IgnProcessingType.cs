/*
 * Names two processing modes; IGN43 has the underlying value 0 and M1 has the value 1.
 */
namespace IGN43Lib
{
    public enum IgnProcessingType
    {
        IGN43,
        M1
    }
}
