/*
 * Byte-sized command codes, where several members are second names bound to the same value as an
 * earlier command. Because an alias and its command share one number, converting either name gives
 * the same byte, while casting that byte back and calling ToString may return either name.
 */
namespace PrivaVio
{
    /// <summary>
    /// The byte backing caps every code at 255; the largest here, AutoGainON, is 161.
    /// </summary>
    public enum BsiCommand : byte
    {
        RESET = 1,
        ECHO = 13,
        READ_RTC = 24,
        WRITE_RTC = 25,
        SEND_LAST_MSG = 6,
        START_MEASURE = 2,
        SEND_LAST_MEASURE_DATA = 3,
        SEND_LAST_MEASURE_DATA_START_MEASURE = 4,
        START_MEASURE_SPMD = 5,
        READ_ERROR_TABLE_BLOCK = 68,
        READ_MEMORY_PARAMETER = 70,
        READ_FLASH = 21,
        CLEAR_FLASH = 20,
        READ_ETB_HEADER = 72,
        READ_REG_PARAMETER = 18,
        WRITE_REG_PARAMETER = 19,
        READ_ID = 9,
        READ_INNER_TOOL_CLB_RECORD = 28,
        SEND_NEXT = 7,
        ReadCodeDiscr = 64,
        WriteCodeDiscrFlash = 65,
        WriteCodeDiscr = 66,
        ReadFlashBlock = 76,
        AutoGainON = 161,
        AutoGainOFF = 160,
        // The names the block-memory requests use: the same commands.
        RegParametersCmd = READ_REG_PARAMETER,
        WriteRegParametersCmd = WRITE_REG_PARAMETER,
        ClearSectorCmd = CLEAR_FLASH,
        FlashMemberRdWrCmd = READ_FLASH,
        BlockFlashCmd = ReadFlashBlock,
        ErrorMassageCmd = SEND_LAST_MSG,
        // Commands no other name holds (codes written here, to check against the tool).
        SFE_RESET = 12,
        ProcessBlockFlashCmd = 77,
        ClearErrorMassagesCmd = 69,
        SetOldImportResultCmd = 71,
        ToolStatusCmd = 8,
        RegEventNumCmd = 10,
        RecCountCmd = 11,
        FreeMemPartCmd = 14,
        OccupiedMemPartCmd = 15,
        REQ_READY = 16,
        READ_STATISTIC = 17
    }
}
