/*
 * Fills a drop-down list in a property grid with the file names found in a folder described by the
 * property's FileSearсhAttribute. The folder is RegPaths.App plus the attribute's Path, with the
 * instance's PriborName appended when the attribute asks for it and the instance is a Planshet
 * with a non-empty name. The names go to an EnumShowControl shown through the editor service, and
 * whatever it reports as Selected becomes the new value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.IO;
using Brideno.Controls;

namespace Brideno
{
    public class SelectFileTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                //Получаем указатель службы. Работаем мы в форме Window Form, поэтому требуется сервис IWindowsFormsEditorService
                IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                // Without this attribute on the property, or without the editor service, no list
                // is shown and the value passes through unchanged.
                FileSearсhAttribute attr = context.PropertyDescriptor.Attributes[typeof(FileSearсhAttribute)] as FileSearсhAttribute;
                if (svc != null && attr != null)
                {
                    string priborName = "";
                    if (context.Instance is Registration.Planshet)
                    {
                        priborName = (context.Instance as Registration.Planshet).PriborName;
                    }
                    List<string> list = new List<string>();
                    string path = RegPaths.App + attr.Path;
                    // PriborName is concatenated straight after attr.Path, so any separator
                    // between them must come from the attribute's Path.
                    if (attr.PriborNameInPath && priborName != null && priborName.Length > 0)
                        path = RegPaths.App + attr.Path + priborName;

                    // A missing folder still opens the drop-down, only with an empty list.
                    if (Directory.Exists(path))
                    {
                        // The pattern is "*" plus Ext, so an empty Ext lists every file in the
                        // folder, and subfolders are not searched.
                        foreach (string s in Directory.GetFiles(path, "*" + attr.Ext))
                        {
                            string fileName = attr.ShowExt ? Path.GetFileName(s) : Path.GetFileNameWithoutExtension(s);
                            list.Add(fileName);
                        }
                    }
                    EnumShowControl y = new EnumShowControl(list.ToArray());
                    // The editor service travels to the list control through Tag.
                    y.Tag = svc;
                    svc.DropDownControl(y);
                    // An empty selection keeps the previous value.
                    if (y.Selected != "")
                        value = y.Selected;
                }
            }
            // The base editor hands back the value it receives, so the result is either the
            // selection or the original value.
            return base.EditValue(context, provider, value);
        }
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
                return UITypeEditorEditStyle.DropDown;
            return base.GetEditStyle(context);
        }
    }
}
