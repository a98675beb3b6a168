using System.Collections.Generic;

namespace Registration3
{
    /// <summary>
    /// Checks the relay flag words (PriborConfig.Rele) of PriborConfig files, keyed by file name,
    /// for the test action that loads a folder of configs.
    /// </summary>
    public class FlagsChecker
    {
        public Dictionary<string, int> FlagBits { get; set; } = new Dictionary<string, int>();

        /// <summary>The code MatchesCode compares with.</summary>
        public int Code { get; set; }

        /// <summary>Bit 8 (value 0x100) is set.</summary>
        public bool HasBit8(string key) => (FlagBits[key] & 0x100) != 0;

        /// <summary>Any flag bit is set.</summary>
        public bool HasFlag(string key) => FlagBits[key] != 0;

        public bool MatchesCode(string key) => FlagBits[key] == Code;
    }
}
