namespace DramenoM
{
    /// <summary>
    /// Texts of DramenoHDFrame.ToString, as 010's copy of the frame writes them.
    /// </summary>
    internal static class Strings
    {
        public const string _14_Incomplited = "Not complited";
        public const string _15_ModuleAddressAndCounter_0_1 = "adr={0} size={1}";
        public const string _16_PartCountAndAll_0_1 = " part={0}/{1}";
    }

    internal static class MessageStrings
    {
        public const string _50_CrcOk_0 = " crc_ok={0}";
    }
}
