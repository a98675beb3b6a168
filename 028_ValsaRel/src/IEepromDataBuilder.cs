/*
 * Produces an EepromData object, given a needRecalculate flag by the caller.
 */
namespace ValsaRel
{
    internal interface IEepromDataBuilder
    {
        EepromData BuildEeprom(bool needRecalculate);
    }
}
