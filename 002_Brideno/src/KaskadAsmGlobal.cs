namespace Brideno
{
    /// <summary>
    /// The Kaskad assembly plug-in in use, set by it when it starts, so the core's command
    /// sequences can reach it.
    /// </summary>
    public static class KaskadAsmGlobal
    {
        public static IKaskadAsmGlobal Kaskad { get; set; }
    }
}
