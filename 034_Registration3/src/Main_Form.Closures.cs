/*
 * Small helpers for Main_Form's queries. DelegateCache holds stateless one-line selectors,
 * predicates and string joiners. Each filter class carries one field that the caller sets before
 * passing its Matches or TryParse method to a query. AsyncHandlerState holds the resume state,
 * builder and awaiter of an async void handler.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using BrineNor;
using System.IO;

using System.Collections.Concurrent;
using Brideno.Dialogs;
using System.Text.Json;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Registration3
{
    /// <summary>
    /// Главное окно приложения
    /// </summary>
    public partial class Main_Form : System.Windows.Forms.Form, IMainRegWindow
    {
        private sealed partial class DelegateCache
        {
            internal string GetConstantName(Constant c)
            {
                return c.Name;
            }

            internal double ParseDouble(string c)
            {
                // NormDecimal normalises the text before double.Parse. Unlike LineFilter.TryParse,
                // this throws on text that still cannot be read as a number.
                return double.Parse(StringExtentions.NormDecimal(c));
            }

            internal string GetUpperFileName(string d)
            {
                return Path.GetFileNameWithoutExtension(d).ToUpper();
            }

            internal string FormatChannel(ChanelInfo c)
            {
                // The five arguments fill format indexes 0 to 4 in this order: name, source,
                // processing type, mask, interpretation type. A resource format with a higher
                // index would throw FormatException.
                return string.Format(Resources2.Strings.GetString(55244), new object[] { c.ChanelName, c.ChanelSource, c.ProcessingType, c.Mask, c.InterpretationType });
            }

            internal string AppendWithSeparator(string total, string next)
            {
                // Suited as an Aggregate step: joining "a" then "b" gives "a", the resource
                // separator, then "b". AppendWithSeparator2 gives the same result.
                return string.Concat(total, Resources2.Strings.GetString(5112), next);
            }

            internal string GetCurveText(LineCurve c)
            {
                return c.ToText();
            }

            internal string AppendWithSeparator2(string total, string next)
            {
                return total + Resources2.Strings.GetString(5112) + next;
            }

            internal bool IsRemovable(DriveInfo d)
            {
                return d.DriveType == DriveType.Removable;
            }

            internal bool ContainsKeyword(string n)
            {
                // Only the input is upper-cased. The resource keyword is compared as stored, using
                // case-sensitive Contains.
                return n.ToUpper().Contains(Resources2.Strings.GetString(55304));
            }

            internal string GetCalibrationFile(LineCurve lc)
            {
                return lc.CalibrationFile;
            }

            internal bool CalibrationExists(string c)
            {
                // The path is plain concatenation of the calibrations path, the name and a
                // resource suffix, with no separator added between them.
                return File.Exists(string.Concat(RegPaths.CalibrationsPath, c, Resources2.Strings.GetString(15480)));
            }

            internal string GetFileName(string s)
            {
                return Path.GetFileNameWithoutExtension(s);
            }

            internal string GetDeviceNumber(DeviceConstants c)
            {
                return c.Number;
            }

            internal string GetFileNameWithoutExtension(string s)
            {
                return Path.GetFileNameWithoutExtension(s);
            }

            internal bool IsMenuItem(object i)
            {
                return i is ToolStripMenuItem;
            }

            internal ToolStripMenuItem AsMenuItem(object i)
            {
                return (ToolStripMenuItem)i;
            }

            internal bool HasControlTag(ToolStripMenuItem i)
            {
                return i.Tag is Control;
            }

            internal bool HasValue(INIRecord r)
            {
                // Remark lines are rejected first, then records without a name or value, so only
                // real name/value pairs pass.
                if (r.Remark)
                    return false;
                if (r.Name == null)
                    return false;
                return r.Value != null;
            }

            internal string GetFormName(PlanshetForm f)
            {
                return f.Name;
            }
        }

        private sealed class CurveFilterContext
        {
            public CurveConstants CurveConstants;

            internal bool Matches(Curve a)
            {
                // The names are trimmed and lower-cased on both sides, so " Gr " matches "GR". A
                // null name on either side throws NullReferenceException.
                return a.Name.Trim().ToLower() == CurveConstants.Name.Trim().ToLower();
            }
        }

        private sealed class IndexFilter
        {
            public int Index;

            internal bool Matches(Curve a)
            {
                // The match is exact integer equality of Road against the captured Index.
                return a.Road == Index;
            }
        }

        private sealed class PlanshetEntryState
        {
            public string EntryName;

            internal bool Matches(AsmEntry a)
            {
                return a.GetName().Trim().ToLower() == EntryName.Trim().ToLower();
            }
        }

        private sealed class CommandFilter
        {
            public string CommandName;

            internal bool Matches(PriborCommand a)
            {
                return a.CommandName.Trim().ToLower() == CommandName.Trim().ToLower();
            }
        }

        private sealed class LineFilter
        {
            public double BaseValue;

            internal bool TryParse(string a)
            {
                // The out argument writes BaseValue on every call and leaves it at 0 when parsing
                // fails. After a query, the field holds the result of the last string tried.
                return double.TryParse(StringExtentions.NormDecimal(a), out BaseValue);
            }
        }

        private sealed class DriveFilter
        {
            public string Label;
            public Main_Form Form;

            internal bool Matches(DriveInfo a)
            {
                // Form must be set before use. Each drive's label comes from Form.GetDriveLabel2
                // and is compared ordinally with Label.
                return Label == Form.GetDriveLabel2(a);
            }
        }

        private sealed class SelectionContext
        {
            public OneItemSelectDlg Dialog;

            internal bool Matches(PlanshetForm a)
            {
                // The dialog's SelectedItem must be non-null when a form is tested, or ToString
                // throws.
                return a.Name == Dialog.SelectedItem.ToString();
            }
        }

        [StructLayout(LayoutKind.Auto)]
        private partial struct AsyncHandlerState : IAsyncStateMachine
        {
            /// <summary>
            /// Tells MoveNext where to resume after the awaiter completes.
            /// </summary>
            public int State;
            public AsyncVoidMethodBuilder MethodBuilder;
            private TaskAwaiter Awaiter;
            internal static object GuardValue;
        }
    }
}
