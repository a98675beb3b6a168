using System.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Brideno.Parser
{
    /// <summary>
    /// Evaluates curve, command and warning formulas over named channel values: numbers,
    /// variables (names match without regard to case), + - * / % ^, comparisons and logic giving
    /// 1 or 0, parentheses and the functions in Functions.
    /// </summary>
    public class ExpressionParser
    {
        static readonly Dictionary<string, Operator> Operators = new Dictionary<string, Operator>
        {
            { "||", new Operator("||", 2, 1) }, { "&&", new Operator("&&", 2, 2) },
            { "==", new Operator("==", 2, 3) }, { "=", new Operator("=", 2, 3) }, { "!=", new Operator("!=", 2, 3) }, { "<>", new Operator("<>", 2, 3) },
            { "<", new Operator("<", 2, 4) }, { ">", new Operator(">", 2, 4) }, { "<=", new Operator("<=", 2, 4) }, { ">=", new Operator(">=", 2, 4) },
            { "+", new Operator("+", 2, 5) }, { "-", new Operator("-", 2, 5) },
            { "*", new Operator("*", 2, 6) }, { "/", new Operator("/", 2, 6) }, { "%", new Operator("%", 2, 6) },
            { "neg", new Operator("neg", 1, 7) }, { "!", new Operator("!", 1, 7) },
            { "^", new Operator("^", 2, 8) },
        };

        static readonly Dictionary<string, Func<double[], double>> Functions = new Dictionary<string, Func<double[], double>>(StringComparer.OrdinalIgnoreCase)
        {
            { "sin", a => Math.Sin(a[0]) }, { "cos", a => Math.Cos(a[0]) }, { "tan", a => Math.Tan(a[0]) },
            { "atan", a => Math.Atan(a[0]) }, { "asin", a => Math.Asin(a[0]) }, { "acos", a => Math.Acos(a[0]) },
            { "abs", a => Math.Abs(a[0]) }, { "sqrt", a => Math.Sqrt(a[0]) }, { "exp", a => Math.Exp(a[0]) },
            { "ln", a => Math.Log(a[0]) }, { "log", a => Math.Log10(a[0]) }, { "log10", a => Math.Log10(a[0]) },
            { "round", a => Math.Round(a[0]) }, { "floor", a => Math.Floor(a[0]) }, { "ceil", a => Math.Ceiling(a[0]) },
            { "pow", a => Math.Pow(a[0], a[1]) }, { "min", a => Math.Min(a[0], a[1]) }, { "max", a => Math.Max(a[0], a[1]) },
            { "if", a => a[0] != 0 ? a[1] : a[2] },
        };

        /// <summary>The operators (unary minus written as "-") and functions a formula may use, and the constant pi; the expressions help window shows it.</summary>
        public static string Describe() =>
            string.Join(" ", Operators.Keys.Where(k => k != "neg")) + Environment.NewLine + Environment.NewLine +
            string.Join(Environment.NewLine, Functions.Keys.Select(f => f + "(" + string.Join("; ", Enumerable.Range(1, f == "if" ? 3 : f == "pow" || f == "min" || f == "max" ? 2 : 1).Select(i => "x" + i)) + ")")) +
            Environment.NewLine + "pi";

        /// <summary>
        /// Evaluates expr; an unknown variable or function, or a malformed formula, throws.
        /// </summary>
        public double Parse(string expr, Dictionary<string, double> variables)
        {
            var vars = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
            if (variables != null)
                foreach (var v in variables)
                    vars[v.Key] = v.Value;
            int pos = 0;
            double result = ParseBinary(expr, ref pos, 1, vars);
            SkipSpaces(expr, ref pos);
            if (pos < expr.Length)
                throw new FormatException("Unexpected '" + expr.Substring(pos) + "' in " + expr);
            return result;
        }

        static void SkipSpaces(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
                pos++;
        }

        static Operator PeekBinary(string s, int pos)
        {
            if (pos >= s.Length)
                return null;
            if (pos + 1 < s.Length && Operators.TryGetValue(s.Substring(pos, 2), out Operator two) && two.arguments() == 2)
                return two;
            return Operators.TryGetValue(s[pos].ToString(), out Operator one) && one.arguments() == 2 ? one : null;
        }

        double ParseBinary(string s, ref int pos, int minPrec, Dictionary<string, double> vars)
        {
            double left = ParseUnary(s, ref pos, vars);
            while (true)
            {
                SkipSpaces(s, ref pos);
                Operator op = PeekBinary(s, pos);
                if (op == null || op.precedence() < minPrec)
                    return left;
                pos += op.getOperator().Length;
                // ^ binds to the right, every other operator to the left.
                double right = ParseBinary(s, ref pos, op.getOperator() == "^" ? op.precedence() : op.precedence() + 1, vars);
                left = Apply(op.getOperator(), left, right);
            }
        }

        double ParseUnary(string s, ref int pos, Dictionary<string, double> vars)
        {
            SkipSpaces(s, ref pos);
            if (pos >= s.Length)
                throw new FormatException("Unexpected end of " + s);
            char c = s[pos];
            if (c == '-' || c == '+')
            {
                pos++;
                double v = ParseBinary(s, ref pos, Operators["neg"].precedence(), vars);
                return c == '-' ? -v : v;
            }
            if (c == '!' && !(pos + 1 < s.Length && s[pos + 1] == '='))
            {
                pos++;
                return ParseBinary(s, ref pos, Operators["!"].precedence(), vars) == 0 ? 1 : 0;
            }
            if (c == '(')
            {
                pos++;
                double v = ParseBinary(s, ref pos, 1, vars);
                Expect(s, ref pos, ')');
                return v;
            }
            if (char.IsDigit(c) || c == '.')
            {
                int start = pos;
                while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.'))
                    pos++;
                if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E') && pos + 1 < s.Length
                    && (char.IsDigit(s[pos + 1]) || ((s[pos + 1] == '-' || s[pos + 1] == '+') && pos + 2 < s.Length && char.IsDigit(s[pos + 2]))))
                {
                    pos += 2;
                    while (pos < s.Length && char.IsDigit(s[pos]))
                        pos++;
                }
                return double.Parse(s.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture);
            }
            if (char.IsLetter(c) || c == '_')
            {
                int start = pos;
                while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_' || s[pos] == '.'))
                    pos++;
                string name = s.Substring(start, pos - start);
                SkipSpaces(s, ref pos);
                if (pos < s.Length && s[pos] == '(' && Functions.TryGetValue(name, out var f))
                {
                    pos++;
                    var args = new List<double>();
                    SkipSpaces(s, ref pos);
                    if (pos < s.Length && s[pos] == ')')
                        pos++;
                    else
                        while (true)
                        {
                            args.Add(ParseBinary(s, ref pos, 1, vars));
                            SkipSpaces(s, ref pos);
                            if (pos < s.Length && (s[pos] == ',' || s[pos] == ';'))
                            {
                                pos++;
                                continue;
                            }
                            Expect(s, ref pos, ')');
                            break;
                        }
                    return f(args.ToArray());
                }
                if (vars.TryGetValue(name, out double value))
                    return value;
                if (string.Equals(name, "pi", StringComparison.OrdinalIgnoreCase))
                    return Math.PI;
                throw new KeyNotFoundException("Unknown variable '" + name + "'");
            }
            throw new FormatException("Unexpected '" + c + "' in " + s);
        }

        static void Expect(string s, ref int pos, char c)
        {
            SkipSpaces(s, ref pos);
            if (pos >= s.Length || s[pos] != c)
                throw new FormatException("'" + c + "' expected in " + s);
            pos++;
        }

        static double Apply(string op, double a, double b)
        {
            switch (op)
            {
                case "+": return a + b;
                case "-": return a - b;
                case "*": return a * b;
                case "/": return a / b;
                case "%": return a % b;
                case "^": return Math.Pow(a, b);
                case "<": return a < b ? 1 : 0;
                case ">": return a > b ? 1 : 0;
                case "<=": return a <= b ? 1 : 0;
                case ">=": return a >= b ? 1 : 0;
                case "=":
                case "==": return a == b ? 1 : 0;
                case "<>":
                case "!=": return a != b ? 1 : 0;
                case "&&": return a != 0 && b != 0 ? 1 : 0;
                default: return a != 0 || b != 0 ? 1 : 0;
            }
        }
    }
}
