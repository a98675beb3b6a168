/*
 * Names the EEPROM structure versions as numbers; Version01 stands for 1.
 */
namespace ValsaRel
{
    internal enum EepromStructVersions
    {
        Version01 = 1,
    }
}
