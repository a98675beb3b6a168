namespace Brideno
{
    /// <summary>
    /// The kind of request passed to IRegPluginBase.VariantAction; no kind is asked for yet.
    /// </summary>
    public enum VariantActionType
    {
    }
}
