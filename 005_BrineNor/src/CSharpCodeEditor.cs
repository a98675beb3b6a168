/*
 * Gives the property grid an editor for string values. The cell shows a short one-line preview,
 * and the three-dots button opens a modal C# code window. The value is replaced only when that
 * window closes with a true result.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors;
using Xceed.Wpf.Toolkit.PropertyGrid;

namespace BrineNor
{
    public class CSharpCodeEditor : ThreeDotsTypeEditorBase
    {
        /// <summary>
        /// Builds the preview by cutting to 32 characters and then at the first line break, adding
        /// " ..." if anything was cut. Example: a 50-character string with a break at index 10 is
        /// cut to 32, then to 10, then gets " ...". Any non-string value, including null, shows as
        /// "".
        /// </summary>
        protected override string GetValueText(object value)
        {
            if (value is string str)
            {
                bool changed = false;

                int maxLength = 32;
                if (str.Length > maxLength)
                {
                    str = str.Substring(0, maxLength);
                    changed = true;
                }

                // The \r cut runs before the \n cut, so a Windows "\r\n" ending stops at the \r
                // and no stray character is left.
                if (str.Contains("\r"))
                {
                    str = str.Substring(0, str.IndexOf("\r"));
                    changed = true;
                }
                if (str.Contains("\n"))
                {
                    str = str.Substring(0, str.IndexOf("\n"));
                    changed = true;
                }
                if (changed)
                {
                    str += " ...";
                }
                return str;
            }
            return "";
        }

        protected override void OnButtonClick(PropertyItem propertyItem, TreeDotsButtonPropertyEditrorControl sender)
        {
            // The current value is handed over as text, or null when the value is null, and the
            // window starts with that text.
            var w = new CSharpCodeEditorWindow((propertyItem as CustomPropertyItem).Value?.ToString())
            {
                Owner = Window.GetWindow(sender),
                Title = propertyItem.DisplayName
            };
            // ShowDialog returns a nullable bool, so only an explicit true from OK writes the code
            // back. Cancel or closing the window leaves the value unchanged.
            if (w.ShowDialog() == true)
            {
                (propertyItem as CustomPropertyItem).Value = w.Code;
            }
        }
    }
}
