/*
 * Gives a property-grid row holding a ReferInfo a summary text and a three-dots button that edits
 * it in a dialog. GetValueText shows the entry count of the info's Data, or an empty string for
 * any other value. OnButtonClick opens CurveReferInfoWindow on an XML clone of the current value,
 * titled with the owning curve's name. Only a confirmed dialog writes its edited Refer back into
 * the property item.
 */
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors;

using Brideno;
using Brideno.Registration;
using RalnoRia;

using System.Windows;

namespace BrineNor
{
    public class CurveRefersEditor : ThreeDotsTypeEditorBase
    {
        protected override string GetValueText(object value)
        {
            var info = value as ReferInfo;
            if (info != null)
                return $"{"Count: ".Loc("Количество:")} {info.Data.Count}";
            return "";
        }
        protected override void OnButtonClick(PropertyItem propertyItem, TreeDotsButtonPropertyEditrorControl sender)
        {
            // Nothing happens unless the value is a ReferInfo and the edited instance is a
            // LineCurve.
            var refer = ((CustomPropertyItem)propertyItem).Value as ReferInfo;
            if (refer != null)
            {
                var curve = propertyItem.Instance as LineCurve;
                if (curve != null)
                {
                    // The window edits a copy, so cancelling leaves the stored value untouched.
                    var wnd = new CurveReferInfoWindow(refer.CloneXml<ReferInfo>()) { Title = "Справочная информация для '" + curve.Name + "'" };          
                    if (wnd.ShowDialogGetOwner() == true)
                    {
                        ((CustomPropertyItem)propertyItem).Value = wnd.Refer;
                    }
                }
            }
        }
    }
}
