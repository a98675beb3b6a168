using System;
using System.Globalization;
using System.Linq;
using Brideno;

namespace Registration3
{
    public class RegScriptCmd
    {
        /// <summary>
        /// Parses one script line: the command name, then its parameters separated by spaces; a
        /// parameter that RegScript put on a line of its own is taken whole. Parameters that read
        /// as numbers go to NumericParams, the others to StringParams.
        /// </summary>
        public RegScriptCmd(string line)
        {
            SourceLine = line;
            var parts = line.Split(new[] { Environment.NewLine }, StringSplitOptions.None)
                .SelectMany((p, i) => i % 2 == 1 ? new[] { p } : p.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .ToArray();
            RegScriptCmdType type;
            CmdType = parts.Length > 0 && Enum.TryParse(parts[0], true, out type) ? type : RegScriptCmdType.unknown;
            AllParams = parts.Skip(1).ToArray();
            decimal d;
            NumericParams = AllParams.Where(p => decimal.TryParse(p.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                .Select(p => decimal.Parse(p.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
            StringParams = AllParams.Where(p => !decimal.TryParse(p.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d)).ToArray();
        }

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
