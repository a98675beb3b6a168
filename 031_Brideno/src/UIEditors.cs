/*
 * Provides two property-grid editors. ComPortNumberSelectorEditor shows a ComPortSelectorControl
 * as a drop-down, tells it whether the edited property carries BluetoothPortAttribute, and takes
 * the port the user picked. CurveExpressionEditor opens a CurveExpressionEditorForm as a modal
 * dialog, passes it the channels of a LineCurve being edited, and edits either one string or a
 * string array shown one entry per line. Both pass the value, changed or not, to the base
 * EditValue, which returns it, so a missing context, service or selection leaves the value as it
 * was.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using Brideno.Dialogs.Registration;
using System.Management;
using Brideno.Controls;

namespace Brideno
{
    public class ComPortNumberSelectorEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService service =
                   (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                // The attribute is read from the property being edited, so one editor type serves
                // both plain and Bluetooth port properties.
                Boolean bluetooth = context.PropertyDescriptor.Attributes[typeof(BluetoothPortAttribute)] != null;

                // If the ServiceProvider returned a valid
                // IWindowsFormsEditorService instance, then use its API
                if (service != null)
                {
                    // The flag decides which port list the selector control is built for.
                    ComPortSelectorControl control = 
                        new ComPortSelectorControl(
                        bluetooth
                        );
                    // The control receives the editor service through its Tag.
                    control.Tag = service;
                    // DropDownControl does not return until the drop-down closes, so SelectedPort
                    // is read only after the user has finished.
                    service.DropDownControl(control);
                    // An empty selection leaves the value unchanged.
                    if (control.SelectedPort != "")
                    {
                        value = control.SelectedPort;

                    }
                }

            }

            return base.EditValue(context, provider, value);
        }


        /// <summary>
        /// DropDown style gives the grid row an arrow button. Without a context the base style is
        /// returned.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                // Add editing style buttons to property editor  
                return UITypeEditorEditStyle.DropDown;
            }
            return base.GetEditStyle(context);
        }

    }
    public class CurveExpressionEditor : UITypeEditor
    {
        /// <summary>
        /// When non-empty, replaces the property's display name as the dialog title.
        /// </summary>
        public string Caption
        {
            get
            {
                return _Caption;
            }
            set
            {
                _Caption = value;

            }
        }
        private string _Caption = "";
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService service =
                   (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // If the ServiceProvider returned a valid
                // IWindowsFormsEditorService instance, then use its API
                if (service != null)
                {
                    // The form is disposed at the end of the using block, after its Expression has
                    // been read.
                    using (CurveExpressionEditorForm form = new CurveExpressionEditorForm())
                    {
                        form.Text = context.PropertyDescriptor.DisplayName;
                        // Передача доступных каналов
                        if (context.Instance is Registration.LineCurve)
                        {
                            // Channels are passed only when the edited object is a LineCurve whose
                            // ChannlesInfo is set.
                            Registration.LineCurve curve = context.Instance as Registration.LineCurve;
                            if (curve.ChannlesInfo != null)
                                form.ChannelsInfo = curve.ChannlesInfo;
                        }

                        // A plain string goes in unchanged and stays in the form's default line
                        // mode.
                        if (value is String)
                        {
                            form.Expression = (String)value;                           
                        }
                        else if (value is String[])
                        {
                            
                                // Every array element is followed by CRLF, so { "a", "b" } becomes
                                // "a\r\nb\r\n", and the form is switched to multi-line.
                                String val1 = "";
                                foreach (String s in (value as String[]))
                                {
                                    val1 += s + "\r\n";
                                }

                                form.MultiLine = true;
                                form.Expression = val1;
                           
                        }

                        // The title is the property's display name unless Caption is non-empty.
                        form.Text = context.PropertyDescriptor.DisplayName;

                        if (Caption.Length > 0)
                            form.Text = Caption;


                        // On any result other than OK, the value is returned as it came in.
                        if (service.ShowDialog(form) == DialogResult.OK)
                        {
                            // The result keeps the incoming type. For an array, the text is split
                            // on '\n' with empty pieces dropped, and each line is trimmed of
                            // spaces and '\r'. So "a\r\nb\r\n" gives "a\r" and "b\r", then { "a",
                            // "b" }, the reverse of the joining above.
                            if (value is String)
                                value = form.Expression;
                            else if (value is String[])
                                value = (from s in form.Expression.Split(new char[]{'\n'}, StringSplitOptions.RemoveEmptyEntries)
                                        select s.Trim(new char[] { ' ', '\r' }
                                        )).ToArray<String>();
                         

                        }
                    }
                }

            }

            return base.EditValue(context, provider, value);
        }


        /// <summary>
        /// Modal style gives the grid row a button that opens the dialog. Without a context the
        /// base style is returned.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                // Add editing style buttons to property editor  
                return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }

    }
}
