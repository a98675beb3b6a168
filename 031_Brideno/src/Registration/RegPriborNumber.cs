/*
 * Property-grid support for a Planshet's PriborNumber. The converter shows the number either as
 * its Default value, editable as text, or, when NeedExpand is set, as an expandable node. That
 * node has one string child per inner module, and each child is read and written by index through
 * InnerNumberPropertyDescriptor. PriborNumberTypeEditor offers a drop-down of device numbers
 * stored in a .constants file and writes the choice back into the PriborNumber. SingleObjectEditor
 * edits an object modally on a clone and replaces the original only on OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Linq;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Brideno.Registration
{
    public class PriborNumberTypeConverter : ArrayConverter
    {
        /// <summary>
        /// A PriborNumber without NeedExpand gets an empty collection, so its node has no children.
        /// Values of any other type use ArrayConverter's properties.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            
            if (value is PriborNumber)
            {
                PriborNumber number = value as PriborNumber;
                if (number.NeedExpand)
                {
                    for (int i = 0; i < number.Inners.Count; i++)
                    {
                        // Each child is named after its inner module in upper case. The index ties
                        // the descriptor to that module's slot in Inners.
                        list.Add(new InnerNumberPropertyDescriptor(typeof(PriborNumber.InnerNumber), typeof(string), number.Inners[i].Name.ToUpper(), i));
                    }
                }
                return new PropertyDescriptorCollection(list.ToArray());
            }
            return base.GetProperties(context, value, attributes);
        }
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // For grid display, an expanded number shows the localized module label and the count
            // in parentheses, such as 3 for three inners. A single number shows its Default.
            if (context != null && destinationType == typeof(string))
            {
                if (value is PriborNumber)
                {
                    PriborNumber number = value as PriborNumber;
                    if (number.NeedExpand)
                    {
                        return " (" + StringExtentions.Loc("Modules: ","Модулей: " ) + number.Inners.Count.ToString() + ")";
                    }
                    else
                    {
                        return (value as PriborNumber).Default.ToString();
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Typed text is accepted only when the grid's object is a Planshet. It becomes Default
            // and, when there is exactly one inner module, that module's Number as well, keeping
            // the two equal.
            if (value is string && context.Instance is Planshet)
            {
                var plt = context.Instance as Planshet;
                var nbr = plt?.PriborNumber;
                if ( nbr != null )
                { 
                  string def = (string)value;
                  nbr.Default = def;
                  if (plt.PriborNumber.Inners.Count == 1)
                   {
                     plt.PriborNumber.Inners[0].Number = def;
                   }
                }
                // The same PriborNumber instance is returned after it has been changed in place,
                // or null if the Planshet has none.
                return nbr;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Text entry is refused for expanded numbers, which are edited one module at a time
            // instead.
            if (context.Instance is Planshet && sourceType == typeof(string))
            {
                if ((context.Instance as Planshet).PriborNumber.NeedExpand)
                    return false;
                else
                    return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        class InnerNumberPropertyDescriptor : SimplePropertyDescriptor
        {
            private int index;

            public InnerNumberPropertyDescriptor(Type arrayType, Type itemType, String name, int index)
                : base(arrayType, name, itemType)
            {
                this.index = index;
                // Every child row uses the drop-down PriborNumberTypeEditor.
                this.AttributeArray = new Attribute[] { new EditorAttribute(typeof(PriborNumberTypeEditor), typeof(UITypeEditor))  };
            }

            public override void SetValue(object component, object value)
            {
                // The value is written by index through SetNumber, and non-string values are
                // ignored.
                if (component is PriborNumber && value is string)
                {
                    (component as PriborNumber).SetNumber(index, (string)value);
                }
            }

            public override object GetValue(object component)
            {
                if (component is PriborNumber)
                {
                    PriborNumber number = (PriborNumber)component;
                    // An index past the end of Inners gives null rather than throwing.
                    if (number.Inners.Count > index)
                    {
                        return number.Inners[index].Number.ToString();
                    }
                }
                return null;
            }
        }

    }

    public class PriborNumberTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {   
                IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (svc != null)
                {
                    // The file to list depends on the grid's object. For a Planshet it is named
                    // after the first variable pribor, or else after the PriborNumber text. For a
                    // child row of a PriborNumber it is named after that row, which is the
                    // upper-cased module name.
                    string fileName = "";
                    if (context.Instance is Planshet)
                    {
                        Planshet p = (context.Instance as Planshet);
                        string[] varpribors = p.GetVariblePribors();
                        if (varpribors.Length > 0)
                        {
                            fileName = RegPaths.ConstPath + varpribors[0] + ".constants";
                        }
                        else
                        {
                             fileName = RegPaths.ConstPath + p.PriborNumber?.ToString() + ".constants";
                        }
                    }
                    else if (context.Instance is PriborNumber)
                    {
                        fileName = RegPaths.ConstPath + context.PropertyDescriptor.Name  + ".constants";
                    }

                    var variants = new List<string>();
                    // A missing file leaves the list empty, but the drop-down still opens.
                    if (System.IO.File.Exists(fileName))
                    {
                        ConstantsCollection coll = ConstantsCollection.FromFile(fileName);

                        foreach (DeviceConstants dc in coll.Collection)
                        {
                            variants.Add(dc.Number.ToString());
                        }
                    }
                    var ctrl = new Brideno.Controls.EnumShowControl(variants.ToArray());
                    ctrl.Tag = svc;
                    // DropDownControl returns once the drop-down closes, and the selection is read
                    // after that.
                    svc.DropDownControl(ctrl);
                    string sel = ctrl.Selected;
                    // With nothing selected, the value goes back unchanged through the base
                    // editor.
                    if (sel == null || sel.Length == 0) return base.EditValue(context,provider, value);

                    // A PriborNumber value is changed in place, while a string value is replaced
                    // by the selection and returned.
                    if (value is PriborNumber)
                    {
                        (value as PriborNumber).Default = ctrl.Selected;
                    }
                    else if (value is string)
                    {
                        value = ctrl.Selected;
                    }

                    // The selection is also stored through SetNumber under the name of the edited
                    // row.
                    if (context.Instance is PriborNumber)
                    {
                        (context.Instance as PriborNumber).SetNumber(context.PropertyDescriptor.Name, ctrl.Selected);
                    }
                    else if (context.Instance is Planshet)
                    {
                        (context.Instance as Planshet).PriborNumber.SetNumber(context.PropertyDescriptor.Name, sel);
                    }

                }
            }
            return base.EditValue(context, provider, value);
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                if (context.Instance is Planshet)
                {
                    // An expanded number gets no editor on its parent row, since its children each
                    // have their own drop-down.
                    if ((context.Instance as Planshet).PriborNumber.NeedExpand)
                    {
                        return UITypeEditorEditStyle.None;
                    }
                    else
                    {
                        return UITypeEditorEditStyle.DropDown;
                    }
                }
                else if (context.Instance is PriborNumber)
                {
                    return UITypeEditorEditStyle.DropDown;
                }
            }
            return base.GetEditStyle(context);
        }
    }

    public class SingleObjectEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (context != null && provider != null)
            {
                IWindowsFormsEditorService svc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                if (svc != null)
                {
                    // When the grid's object is an IItemsCollection and the row carries an
                    // ItemIndexAttribute, the item at that index is cloned and edited modally. On
                    // OK the clone replaces the original in the list.
                    ItemIndexAttribute index = context.PropertyDescriptor.Attributes[typeof(ItemIndexAttribute)] as ItemIndexAttribute;
                    if ( (context.Instance is IItemsCollection) && index != null )
                    {
                        IItemsCollection coll = context.Instance as IItemsCollection ;
                        IXmlClonable ic = null;
                        IXmlClonable newVal = null;
                        int i = index.Index;
                        ic = coll.GetList()[i] as IXmlClonable;
                        
                        if ( ic != null)
                        {
                            newVal = ic.Clone();

                            if ( ShowForm(svc, newVal))
                            {
                                // The original is found by reference in the current list, and the
                                // clone is inserted at the same position.
                                for( int j = 0; j <coll.GetList().Count;j++)
                                {
                                    if ( coll.GetList()[j] == ic)
                                    {
                                        coll.GetList().Remove(ic);
                                        coll.GetList().Insert(j,newVal);
                                    }
                                }
                            }

                        }
                    } else
                    {
                        // Otherwise the value is XML-cloned and edited in a ConfigForm. The clone
                        // is returned on OK and the original value on cancel.
                        object clone = value.CloneXml();
                        ConfigForm f = new ConfigForm(clone);
                        if (f.ShowDialog() == DialogResult.OK)
                        {
                           
                             return base.EditValue(context, provider, clone);
                        }
                     }
                    
                }
            }
            // In the list path the original value is returned, because the change has already been
            // made in the list itself.
            return base.EditValue(context, provider, value);
        }

        private bool ShowForm(IWindowsFormsEditorService svc, object v)
        {
            ConfigForm ctrl = new ConfigForm(v);


            // The dialog title joins the localized settings label with the object's text in
            // quotes.
            ctrl.Text = Brideno.Standard.Properties.ComLoc.Settings + " '" + v?.ToString()  + "'";

            DialogResult ok = svc.ShowDialog(ctrl);
            return ok == DialogResult.OK;    
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                    // Any non-null context gets a modal editor.
                    return UITypeEditorEditStyle.Modal;
            }
            return base.GetEditStyle(context);
        }
    }

}
