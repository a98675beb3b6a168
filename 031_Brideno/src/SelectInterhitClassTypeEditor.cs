/*
 * Offers, in a property-grid drop-down, the names of classes derived from the base type given by
 * the property's InterhitClassNameAttribute. Candidates come from the assembly that defines the
 * base type, then from GlobalizedObject.BridenoPluginsAssembly and
 * GlobalizedObject.BridenoAssembly when those are set. The short names go to an
 * InterhitClassListControl shown through the editor service, and its SelectedClass becomes the new
 * value. Without the attribute, its BaseClass or the service, the value is returned as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Brideno.Controls;
using System.Reflection;

namespace Brideno
{
    public class SelectInterhitClassTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                //Получаем указатель службы. Работаем мы в форме Window Form, поэтому требуется сервис IWindowsFormsEditorService
                IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                InterhitClassNameAttribute baseClassAttr = context.PropertyDescriptor.Attributes[typeof(InterhitClassNameAttribute)] as InterhitClassNameAttribute;
                if (svc != null && baseClassAttr != null && baseClassAttr.BaseClass != null)
                {
                    // IsSubclassOf leaves out the base type itself and interfaces it may name, and
                    // includes indirect descendants as well as direct ones.
                    List<Type> t1 = Assembly.GetAssembly(baseClassAttr.BaseClass).GetTypes().Where(t => t.IsSubclassOf(baseClassAttr.BaseClass)).ToList();

                    if (GlobalizedObject.BridenoPluginsAssembly != null)
                    {
                        Type[] t2 = GlobalizedObject.BridenoPluginsAssembly.GetTypes().Where(t => t.IsSubclassOf(baseClassAttr.BaseClass)).ToArray();
                        // Types are appended with no duplicate check, so an assembly reached by
                        // more than one of these routes contributes its classes more than once.
                        t1.AddRange(t2);
                    }
                    if (GlobalizedObject.BridenoAssembly != null)
                    {
                        Type[] t2 = GlobalizedObject.BridenoAssembly.GetTypes().Where(t => t.IsSubclassOf(baseClassAttr.BaseClass)).ToArray();
                        t1.AddRange(t2);
                    }
                    InterhitClassListControl y = new InterhitClassListControl();
                    y.Tag = svc;
                    // Only Type.Name is passed, without namespace, so classes with the same short
                    // name in different namespaces show as identical entries.
                    y.SetList(t1.Select(t => t.Name).ToArray());
                    svc.DropDownControl(y);
                    // The value is replaced by SelectedClass only when a class was chosen.
                    if (y.SelectedClass != null && y.SelectedClass.ToString().Length > 0)
                        value = y.SelectedClass;
                }
            }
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
