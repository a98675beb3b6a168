namespace ValsaRel
{
    /// <summary>
    /// The tool's EEPROM image, as IEepromDataBuilder builds it and IEepromDataParser reads it.
    /// No file names a member of it.
    /// </summary>
    internal class EepromData
    {
    }
}
