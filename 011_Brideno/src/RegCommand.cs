/*
 * Holds a command type and a parameter, built from numbers, an expression string, plain text or a
 * PriborCommand. The expression constructor fills identifiers from environment variables and
 * evaluates the expression through one parser shared by every instance.
 */
using Brideno.Parser;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brideno
{
    [Serializable]
    public sealed class RegCommand
    {
        public RegCommandType _CommandType;
        private object _Param;
        public object Param
        {
            get
            {
                return _Param;
            }

            set
            {
                _Param = value;
            }
        }

        public RegCommand(RegCommandType commandType, params decimal[] prm)
        {
            CommandType = commandType;
            // One number is stored as a plain decimal and any other count as the whole array, so
            // DeviceGainCommand(5) gives a Param of 5m.
            if (prm.Length == 1)
                Param = prm[0];
            else
                Param = prm;
        }

        public RegCommand(RegCommandType commandType, params string[] prm)
        {
            CommandType = commandType;
            // Only prm[0] is used, so at least one string is needed. It is lexed first just to
            // find the identifier names.
            ExpressionLexer el = new ExpressionLexer();
            el.Source = prm[0];
            el.Run();
            List<ExpressionLexerToken> list = el.StatementQueue.ToList(); ;
            Dictionary<string, double> dict = new Dictionary<string, double>();
            if (list.Exists(d => d.Code == ExpressionLexerToken.Identifier))
            {
                List<string> lst = (from t in list
                                    where t.Code == ExpressionLexerToken.Identifier
                                    select t.Literal).Distinct().ToList();

                try
                {
                    foreach (string s in lst)
                    {
                        // An unset or non-short variable gives 0; with GAIN set to "7", the
                        // expression "GAIN*2" maps GAIN to 7. An exception stops the loop and
                        // leaves the later names out of the map.
                        dict.Add(s, short.TryParse(Environment.GetEnvironmentVariable(s), out short vs) ? vs : 0);
                    }
                }
                catch(Exception ex)
                {
                    ErrorLogger.Default.LogError(ex, ex.Message, ex.StackTrace);
                }
            }
            // With no identifiers the parser gets no resolver; otherwise names missing from the
            // map resolve to 0.
            Param = dict.Any() ? Parser.Parse(prm[0], id => dict.ContainsKey(id) ? (decimal)dict[id] : 0) : Parser.Parse(prm[0], null);
        }

        /// <summary>
        /// This constructor and the PriborCommand one leave CommandType at its default.
        /// </summary>
        public RegCommand(string prm) { Param = prm; }
        public RegCommand(PriborCommand cmd)
        {
            Param = cmd;
        }

        public RegCommand(RegCommandType commandType)
        {
            CommandType = commandType;
        }

        static RegCommand()
        {
            Parser = new ExpressionParser();
        }

        private static ExpressionParser Parser;

        public RegCommandType CommandType
        {
            get
            {
                return _CommandType;
            }

            set
            {
                _CommandType = value;
            }
        }

        /// <summary>
        /// Gives the type and the parameter separated by a tab; an array parameter prints as its
        /// type name.
        /// </summary>
        public override string ToString()
        {
            string prm = string.Empty;
            if (Param != null)
                prm = Param.ToString();

            return string.Format("{0}\t{1}", CommandType, prm);
        }

        public static RegCommand DeviceGainCommand(int devGain)
        {
            return new RegCommand(RegCommandType.DEVICE_GAIN, devGain);
        }
    }
}
