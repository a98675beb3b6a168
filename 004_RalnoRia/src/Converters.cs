/*
 * Provides WPF binding converters and window helpers. ColorToBrushConverter turns WPF or SkiaSharp
 * colors into solid brushes, with an option to force full opacity. EnumDescriptionConverter
 * expands an enum value into value/description pairs for every member of its type.
 * EnumNameToValueConverter maps enum values to names through Brideno.EnumTypeConverter and back by
 * scanning the target enum. WpfExtentions uses user32 calls to find the active window, preferring
 * a loaded WPF window with the same handle and otherwise wrapping the raw handle, so
 * ShowDialogGetOwner can set a WPF owner or a native owner handle before showing a dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace RalnoRia {
    /// <summary>
    /// Any input that is neither a WPF Color nor an SKColor, including null, yields
    /// Brushes.Transparent.
    /// </summary>
    public class ColorToBrushConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

            Color colTemp;
            if (value is Color) {
                colTemp = (Color)value;
                // The parameter "ResetAlfa" forces alpha to 255, so a color with A=128 becomes
                // fully opaque. Color is a struct, so only the local copy changes.
                if (parameter?.ToString() == "ResetAlfa") {
                    colTemp.A = 255;
                }
                return new SolidColorBrush(colTemp);
            }
            if(value is SkiaSharp.SKColor) {
                SkiaSharp.SKColor skc = (SkiaSharp.SKColor)value;
                // The four SKColor channel bytes are copied one to one into a WPF Color.
                colTemp = new Color() { R=skc.Red,G=skc.Green,B=skc.Blue,A=skc.Alpha};
                if (parameter?.ToString() == "ResetAlfa") {
                    colTemp.A = 255;
                }
                return new SolidColorBrush(colTemp);
            }

            return Brushes.Transparent;
        }

        /// <summary>
        /// Only a SolidColorBrush converts back, and an alpha reset done in Convert cannot be
        /// undone here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value is SolidColorBrush brush) {
                return brush.Color;
            }
            return Colors.Transparent;
        }
    }

    /// <summary>
    /// Convert ignores which member it receives and returns a list covering the whole enum type,
    /// suited as an ItemsSource.
    /// </summary>
    public class EnumDescriptionConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value == null)
            {
                return null;
            }

            // Get the type of the enum
            Type enumType = value.GetType();

            // Check that this is indeed a enum
            if (!enumType.IsEnum)
            {
                return null;
            }

            List<EnumDescription> enumDescriptions = new List<EnumDescription>();

            // Go through all values from enum
            foreach (var enumValue in Enum.GetValues(enumType))
            {
                // Get attribute
                DescriptionAttribute[] da = (DescriptionAttribute[])(enumType.GetField(enumValue.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false));

                // Get description from enum
                string description = da.Length > 0 ? da[0].Description : enumValue.ToString();

                //Add to list
                enumDescriptions.Add(new EnumDescription(enumValue, description));
            }

            // Return list with enum desccriptions
            return enumDescriptions;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value is EnumDescription enumDescription) {
                return enumDescription.Value;
            }


            // Binding.DoNothing leaves the source untouched when the target holds anything other
            // than an EnumDescription.
            return Binding.DoNothing;
        }
    }

    public class EnumNameToValueConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            return Brideno.EnumTypeConverter.GetEnumName(value);
        }

        /// <summary>
        /// Scans the values of targetType in order and returns the first whose name equals the
        /// string. If the value is not a string or nothing matches, it returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            if (value is string name) {
                var enumValues = Enum.GetValues(targetType);

                foreach (var enumValue in enumValues) {
                    if (Brideno.EnumTypeConverter.GetEnumName(enumValue) == name) {
                        return enumValue;
                    }
                }
            }

            return null;
        }
    }


    public static class WpfExtentions {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern IntPtr GetActiveWindow();

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern IntPtr WindowFromHandle(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern int GetWindowTextLength(IntPtr hWnd);


        /// <summary>
        /// Get a title of a windows by its handle
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        public static string GetWindowTitle(this System.Windows.Interop.IWin32Window window) {
            // Returns null for a missing window or zero handle, and an empty string when the title
            // has no characters.
            if (window == null || window.Handle == IntPtr.Zero) {
                return null;
            }
            int length = GetWindowTextLength(window.Handle);

            if (length == 0) {
                return string.Empty;
            }

            // One extra slot holds the terminating null that GetWindowText counts within
            // nMaxCount, so a title of length 5 needs capacity 6.
            var sb = new System.Text.StringBuilder(length + 1);
            GetWindowText(window.Handle, sb, sb.Capacity);
            return sb.ToString();
        }

        /// <summary>
        /// Get an active window as WPF or WinForms.
        /// </summary>
        /// <returns></returns>
        public static object GetActiveWindowFlexible() {
            // GetActiveWindow only reports an active window attached to the calling thread's
            // message queue.
            IntPtr activeWindow = GetActiveWindow();

            // WPF-Match
            var wpfWindow = Application.Current?.Windows?
                .OfType<Window>()
                .Where(w => w.IsLoaded)
                .FirstOrDefault(w => new System.Windows.Interop.WindowInteropHelper(w).Handle == activeWindow);
                

            if (wpfWindow != null)
                return wpfWindow;

            // Fallback to WinForms.
            return new WinFormsWindowWrapper(activeWindow);
        }

        /// <summary>
        /// Helper to simplify xxx.ShowDialog() to xxx.ShowDialogGetOwner() and nominate the ownner correctly
        /// </summary>
        /// <param name="dialog"></param>
        /// <returns></returns>
        public static bool? ShowDialogGetOwner(this System.Windows.Window dialog) {
            // The owner must be set before ShowDialog, because a dialog's owner cannot change once
            // it is shown.
            var owner = GetActiveWindowFlexible();
            if (owner is Window wpfWindow) {
                dialog.Owner = wpfWindow;
            }
            else if (owner is System.Windows.Interop.IWin32Window formsWindow) {
                // For a non-WPF owner, the native owner handle is set through WindowInteropHelper,
                // because Window.Owner only accepts a WPF Window.
                var helper = new System.Windows.Interop.WindowInteropHelper(dialog);
                helper.Owner = formsWindow.Handle;
            }
            return dialog.ShowDialog();
        }

        // Wrapper for WinForms
        private class WinFormsWindowWrapper : System.Windows.Interop.IWin32Window {
            public WinFormsWindowWrapper(IntPtr handle) {
                Handle = handle;
            }
            public IntPtr Handle { get; }
        }


        /// <summary>
        /// Because sometimes Binding.UpdateBinding will just get dropped due to GC but textbox.Text wont automaticly get updated
        /// use this helper to manualy get it updated. This is a fairly common and nonobvious fix
        /// </summary>
        /// <param name="tb"></param>
        public static void UpdateTextBinding(this TextBlock tb) {
            // UpdateTarget re-reads the bound source into Text. When Text has no binding, the
            // expression is null and nothing happens.
            var textBinding = tb.GetBindingExpression(TextBlock.TextProperty);
            textBinding?.UpdateTarget();
        }
    }
}
