/*
 * Represents a registrator command as a command type plus a parameter object whose runtime type
 * depends on the constructor: a decimal array, a string array, a single string, or null. The
 * PriborCommand constructor turns a device command either into a string command with a computed
 * value written into its text, or into a Param command whose decimals come from evaluating
 * expressions. Evaluation uses one static ExpressionParser shared by all instances.
 * DeviceGainCommand maps a gain level to a one-value Param command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brideno
{
    [Serializable]
    public sealed class RegCommand
    {
        public RegCommandType _CommandType;

        /// <summary>
        /// Holds decimal[], string[], string or null depending on the constructor, so consumers
        /// must cast it to the matching type.
        /// </summary>
        private object _Param;

        /// <summary>
        /// Shared by every instance and created once by the static constructor.
        /// </summary>
        private static Brideno.Parser.ExpressionParser Parser;

        public object Param
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _Param;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _Param = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegCommand(RegCommandType commandType, params decimal[] prm)
        {
            _Param = prm;
            CommandType = commandType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegCommand(RegCommandType commandType, params string[] prm)
        {
            _Param = prm;
            CommandType = commandType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegCommand(string prm)
        {
            _Param = prm;
            CommandType = RegCommandType.StringCommand;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegCommand(PriborCommand cmd)
        {
            // Non-numeric commands are sent as their raw command text.
            if (!cmd.IsNumeric)
            {
                _Param = cmd.Command;
                CommandType = RegCommandType.StringCommand;
                return;
            }
            try
            {
                // An empty Expression means the value is substituted into the command text rather
                // than sent as parameters.
                if (cmd.Expression.Trim().Length <= 0)
                {
                    int paramValue = (int)cmd.Value;
                    Dictionary<string, double> dictionary = new Dictionary<string, double>();
                    dictionary.Add(cmd.ValParam, paramValue);
                    try
                    {
                        // ValExpression is evaluated with ValParam bound to the integer value and
                        // the result is truncated to int; if parsing throws, the unevaluated value
                        // is kept.
                        paramValue = (int)RegCommand.Parser.Parse(cmd.ValExpression.NormDecimal(), dictionary);
                    }
                    catch
                    {
                    }
                    // Every occurrence of ValParam is replaced, e.g. ValParam "X" in "G=X" with a
                    // result of 5 gives "G=5".
                    _Param = cmd.Command.Replace(cmd.ValParam, paramValue.ToString());
                    CommandType = RegCommandType.StringCommand;
                    return;
                }
                Dictionary<string, double> variables = new Dictionary<string, double>();
                variables.Add(cmd.ValParam, cmd.Value);
                // Set before evaluation, so if any expression below throws, the outer catch leaves
                // a Param command whose parameter is still null.
                CommandType = RegCommandType.Param;
                // Each non-blank ';'-separated piece becomes one decimal, e.g. "a;;b" yields two
                // values because the empty middle piece is skipped.
                _Param = (from c in cmd.Expression.Split(';')
                          where c.Trim().Length > 0
                          select unchecked((decimal)Parser.Parse(c, variables))).ToArray();
            }
            catch (Exception)
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegCommand(RegCommandType commandType)
        {
            // Leaves Param null.
            CommandType = commandType;
        }

        public RegCommandType CommandType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _CommandType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _CommandType = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            return CommandType.ToString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RegCommand DeviceGainCommand(int devGain)
        {
            // Levels outside 0 to 7 match no case and send 0. Each mapped value is level times 256
            // plus 131, e.g. level 2 gives 2*256+131 = 643.
            ushort val = 0;
            switch (devGain)
            {
                case 0:
                    val = 131;
                    break;
                case 1:
                    val = 387;
                    break;
                case 2:
                    val = 643;
                    break;
                case 3:
                    val = 899;
                    break;
                case 4:
                    val = 1155;
                    break;
                case 5:
                    val = 1411;
                    break;
                case 6:
                    val = 1667;
                    break;
                case 7:
                    val = 1923;
                    break;
            }
            // The ushort converts implicitly to decimal and binds the params decimal[] overload,
            // so Param holds a one-element decimal array.
            return new RegCommand(RegCommandType.Param, val);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static RegCommand()
        {
            Parser = new Brideno.Parser.ExpressionParser();
        }
    }
}
