namespace Brideno
{
    /// <summary>
    /// How DataContainer writes its items: through IMSerrializable (Manual) or BinaryFormatter.
    /// </summary>
    public enum SerializerKind
    {
        BinaryFormatter,
        Manual
    }
}
