using Brideno;

namespace Registration3
{
    public class RegScriptCmd
    {
        public RegScriptCmdType CmdType { get; set; }
        public decimal[] NumericParams { get; set; }
        public string[] StringParams { get; set; }
        public string[] AllParams { get; set; }
        public string SourceLine { get; set; }
        /// <summary>
        /// Returns the unparsed script line, so a null SourceLine yields null text.
        /// </summary>
        public override string ToString() => SourceLine;
    }
}
