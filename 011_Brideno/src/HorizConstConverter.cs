/*
 * Reads a profile file made of three-line groups, each holding a horizontal constant for one
 * module and a Reg3 constant and curve for another, and turns each group into a HorizConstProfile.
 * GetProfiles parses the file twice: the first pass only checks both module names against
 * DeviceConstants.Notes and throws at the first unknown one, and the second pass fills the array.
 * After that, matching Reg3Day and Reg3Polinom lines from Config.txt are spliced into each curve
 * as extra fields. ToString writes a profile back in the same three-line layout, and SetDate and
 * SetConst overwrite one curve field by index.
 */
using Brideno.Preferences;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Brideno
{
    /// <summary>
    /// Wraps the nested profile type; the members after the nested class take no part in
    /// GetProfiles.
    /// </summary>
    public class HorizConstConverter
    {

        /// <summary>
        /// Holds one parsed three-line group as raw strings; no value is converted to a number, so
        /// each keeps the text as read.
        /// </summary>
        public class HorizConstProfile
        {

            #region Поля класса

            private string horizModule;

            private string reg3Module;

            private string horizConst;

            private string reg3Const;

            /// <summary>
            /// Semicolon-separated fields; SetDate and SetConst address them by zero-based index,
            /// and GetProfiles inserts new fields after its first and second separators.
            /// </summary>
            private string reg3Curve;
            #endregion

            #region Свойства класса
            public string HorizModule
            {
                get
                {
                    return horizModule;
                }

                set
                {
                    horizModule = value;
                }
            }

            public string Reg3Module
            {
                get
                {
                    return reg3Module;
                }

                set
                {
                    reg3Module = value;
                }
            }

            public string HorizConst
            {
                get
                {
                    return horizConst;
                }

                set
                {
                    horizConst = value;
                }
            }

            public string Reg3Const
            {
                get
                {
                    return reg3Const;
                }

                set
                {
                    reg3Const = value;
                }
            }

            public string Reg3Curve
            {
                get
                {
                    return reg3Curve;
                }

                set
                {
                    reg3Curve = value;
                }
            }
            #endregion
            /// <summary>
            /// Rebuilds the three-line group that GetProfiles reads, joined with CRLF and with no
            /// trailing line break, e.g. modules 12 and 7 give lines starting HorizConst_12=,
            /// Reg3_7= and Reg3_7_CURVE=.
            /// </summary>
            public override string ToString()
            {
                StringBuilder result = new StringBuilder();

                result.Append("HorizConst_");
                result.Append(HorizModule);
                result.Append("=");
                result.Append(HorizConst);
                result.Append("\r\nReg3_");
                result.Append(Reg3Module);
                result.Append("=");
                result.Append(Reg3Const);
                result.Append("\r\nReg3_");
                result.Append(Reg3Module);
                result.Append("_CURVE=");
                result.Append(Reg3Curve);

                return result.ToString();
            }
            /// <summary>
            /// Splits the curve on ';', overwrites field num with the date as dd-MM-yy_HH_mm:ss and
            /// rejoins, so the field count is unchanged; a num outside the field range throws
            /// IndexOutOfRangeException before the curve is changed.
            /// </summary>
            public void SetDate(DateTime date, int num)
            {
                string[] ds = reg3Curve.Split(';');

                ds[num] = date.ToString("dd-MM-yy_HH_mm:ss");

                reg3Curve = ds[0];

                for (int i = 1; i < ds.Length; i++)
                {
                    reg3Curve += ";" + ds[i];
                }
            }
            /// <summary>
            /// Same split, replace and rejoin as SetDate, but the value is written with
            /// double.ToString() and so in the current culture's number format.
            /// </summary>
            public void SetConst(double val, int num)
            {
                string[] ds = reg3Curve.Split(';');

                ds[num] = val.ToString();

                reg3Curve = ds[0];

                for (int i = 1; i < ds.Length; i++)
                {
                    reg3Curve += ";" + ds[i];
                }
            }

            /// <summary>
            /// Drops lines starting with '#' and treats the rest as consecutive groups of three;
            /// ReadAllLines sits outside the try, so a missing file throws its own exception type.
            /// </summary>
            public static HorizConstProfile[] GetProfiles(string fileName)
            {
                string[] ss = System.IO.File.ReadAllLines(fileName).Where(l => !l.StartsWith("#")).ToArray();


                try
                {
                    // Validation pass: throws at the first bad module, so either every group
                    // passes or no array is built; a line count that is not a multiple of three
                    // ends in an index error here.
                    for (int i = 0; i < ss.Length; i += 3)
                    {

                        HorizConstProfile profile = new HorizConstProfile();

                        // The module is cut by length, not by finding '=': it runs from after the
                        // prefix up to the last three characters, so 'HorizConst_12=10' gives
                        // module '12' and then const '10'.
                        profile.HorizModule = ss[i].Substring("HorizConst_".Length, ss[i].Length - "HorizConst_".Length - "=0".Length - 1).ToString();
                        profile.HorizConst = ss[i].Substring(("HorizConst_" + profile.HorizModule + "=").Length, ss[i].Length - ("HorizConst_" + profile.HorizModule + "=").Length);

                        // Likewise the Reg3 module stops two characters before the end, so
                        // 'Reg3_7=1' gives module '7' and const '1'.
                        profile.Reg3Module = ss[i + 1].Substring("Reg3_".Length, ss[i + 1].Length - "Reg3_".Length - "=1".Length).ToString();
                        profile.Reg3Const = ss[i + 1].Substring(("Reg3_" + profile.Reg3Module + "=").Length, ss[i + 1].Length - ("Reg3_" + profile.Reg3Module + "=").Length);

                        // The third line's prefix is not compared, only skipped by the length of
                        // Reg3_{module}_CURVE=.
                        profile.Reg3Curve = ss[i + 2].Substring(("Reg3_" + profile.Reg3Module + "_CURVE=").Length, ss[i + 2].Length - ("Reg3_" + profile.Reg3Module + "_CURVE=").Length);

                        // The Reg3 module must also have regExist set; the horizontal module only
                        // needs to exist in Notes.
                        if (!DeviceConstants.Notes.Exists(l => l.modNumber == profile.HorizModule))
                        {
                            throw new Exception("WrongModNumError");
                        }
                        else if (!DeviceConstants.Notes.Exists(l => l.modNumber == profile.Reg3Module && l.regExist))
                        {
                            throw new Exception("WrongReg3ModuleError");
                        }
                    }

                    // Second pass repeats the same parsing, storing group i in slot i/3.
                    HorizConstProfile[] profiles = new HorizConstProfile[(int)(ss.Length / 3)];

                    List<string> ls;

                    for (int i = 0; i < ss.Length; i += 3)
                    {

                        HorizConstProfile profile = new HorizConstProfile();

                        profile.HorizModule = ss[i].Substring("HorizConst_".Length, ss[i].Length - "HorizConst_".Length - "=0".Length - 1).ToString();
                        profile.HorizConst = ss[i].Substring(("HorizConst_" + profile.HorizModule + "=").Length, ss[i].Length - ("HorizConst_" + profile.HorizModule + "=").Length);

                        profile.Reg3Module = ss[i + 1].Substring("Reg3_".Length, ss[i + 1].Length - "Reg3_".Length - "=1".Length).ToString();
                        profile.Reg3Const = ss[i + 1].Substring(("Reg3_" + profile.Reg3Module + "=").Length, ss[i + 1].Length - ("Reg3_" + profile.Reg3Module + "=").Length);

                        profile.Reg3Curve = ss[i + 2].Substring(("Reg3_" + profile.Reg3Module + "_CURVE=").Length, ss[i + 2].Length - ("Reg3_" + profile.Reg3Module + "_CURVE=").Length);

                        profiles[(int)(i / 3)] = profile;

                    }

                    // Config.txt is read relative to the working directory; a missing file or any
                    // error below is swallowed by the empty catch, leaving profiles with only the
                    // edits made so far.
                    try
                    {
                        ls = System.IO.File.ReadAllLines("Config.txt").Where<string>(l => !l.StartsWith("#")).ToList<string>();

                        for (int i = 0; i < profiles.Length; i++)
                        {
                            // A matching line has exactly two '=' characters and, before its last
                            // '=', exactly Reg3Day(horizModule,reg3Module); its text after the
                            // last '=' is inserted as a new field after the curve's first field,
                            // so 'A;B;C' with 5 becomes 'A;5;B;C'. A curve without ';' throws
                            // here.
                            if (ls.Exists(l => l.Where<char>(c => c == '=').ToArray<char>().Length == 2 && l.StartsWith("Reg3Day(") && l.Substring(0, l.LastIndexOf('=')) == "Reg3Day(" + profiles[i].HorizModule + "," + profiles[i].Reg3Module + ")"))
                            {
                                string str = ls[ls.FindIndex(l => l.Where<char>(c => c == '=').ToArray<char>().Length == 2 && l.StartsWith("Reg3Day(") && l.Substring(0, l.LastIndexOf('=')) == "Reg3Day(" + profiles[i].HorizModule + "," + profiles[i].Reg3Module + ")")];

                                profiles[i].Reg3Curve = profiles[i].Reg3Curve.Substring(0, profiles[i].Reg3Curve.IndexOf(';') + 1) + str.Substring(str.LastIndexOf('=') + 1) + profiles[i].Reg3Curve.Substring(profiles[i].Reg3Curve.IndexOf(';'));
                            }
                            // Same matching rule for Reg3Polinom(horizModule,reg3Module), checked
                            // after the Reg3Day insertion has already changed the curve.
                            if (ls.Exists(l => l.Where<char>(c => c == '=').ToArray<char>().Length == 2 && l.StartsWith("Reg3Polinom(") && l.Substring(0, l.LastIndexOf('=')) == "Reg3Polinom(" + profiles[i].HorizModule + "," + profiles[i].Reg3Module + ")"))
                            {
                                string str = ls[ls.FindIndex(l => l.Where<char>(c => c == '=').ToArray<char>().Length == 2 && l.StartsWith("Reg3Polinom(") && l.Substring(0, l.LastIndexOf('=')) == "Reg3Polinom(" + profiles[i].HorizModule + "," + profiles[i].Reg3Module + ")")];

                                // The stored value is written as invariant exponent text, so the
                                // decimal point is always '.'. The config value is read with
                                // double.Parse with either ',' or '.' as the decimal separator.
                                string exponentText = string.Format(CultureInfo.InvariantCulture, "{0:e}", double.Parse(str.Substring(str.LastIndexOf('=') + 1).Replace(',', '.'), CultureInfo.InvariantCulture));

                                // Inserts the exponent text after the curve's second ';', counted
                                // after any Reg3Day insertion, so 'A;5;B;C' becomes 'A;5;E;B;C';
                                // with fewer than two separators this throws and the empty catch
                                // stops the remaining edits.
                                profiles[i].Reg3Curve = profiles[i].Reg3Curve.Substring(0, profiles[i].Reg3Curve.IndexOf(';', profiles[i].Reg3Curve.IndexOf(';') + 1) + 1) + exponentText + profiles[i].Reg3Curve.Substring(profiles[i].Reg3Curve.IndexOf(';', profiles[i].Reg3Curve.IndexOf(';') + 1));
                            }
                        }
                    }
                    catch
                    {
                    }
                    return profiles;
                }
                catch (Exception ex)
                {
                    // Callers receive a plain Exception carrying only the original message, such
                    // as WrongModNumError or WrongReg3ModuleError, and no profiles.
                    throw new Exception(ex.Message);
                }
            }

        }

        public void Convert()
        {
            
        }
        private int ModNum(string module)
        {
            return 0;
        }
        private string ModName(string module)
        {
            return null;
        }
        private void SetDate(DateTime CalibrationDate, int day, string str)
        {
        }
        private void FillInProfs(string fileName, HorizConstProfile[] profiles)
        {
        }

    }
}
