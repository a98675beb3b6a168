/*
 * Accepts an EepromData object to parse and returns nothing.
 */
namespace ValsaRel
{
    internal interface IEepromDataParser
    {
        void ParseEeprom(EepromData eepromData);
    }
}
