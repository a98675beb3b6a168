/*
 * Gives a property-grid row holding a ScanViewPalett a summary text and a three-dots button that
 * edits it in a Windows Forms dialog. GetValueText shows how many points the palette has, or an
 * empty string for any other value. OnButtonClick opens ScanViewPalettEditorForm on an XML clone,
 * titled with the row's display name. The edited palette replaces the value only on OK.
 */
using System.Windows.Forms;

using Xceed.Wpf.Toolkit.Primitives;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors;
using Xceed.Wpf.Toolkit.PropertyGrid.Attributes;

using Brideno;
namespace BrineNor
{
    public class ScanViewPalletEditorWpf : ThreeDotsTypeEditorBase
    {   
        protected override string GetValueText(object value)
        {
            var palett = value as ScanViewPalett;
            if (palett != null)
                return "Points count: ".Loc("Количество точек: ") + palett.Points.Count;
            return "";
        }
        protected override void OnButtonClick(PropertyItem propertyItem, TreeDotsButtonPropertyEditrorControl sender)
        {
            var palett = ((CustomPropertyItem)propertyItem).Value as ScanViewPalett;
            if (palett != null)
            {
                // Editing a clone means a cancelled dialog leaves the original palette untouched,
                // and the using block disposes the form once it closes.
                using(var frm = new Brideno.Dialogs.Registration.ScanViewPalettEditorForm(palett.CloneXml<ScanViewPalett>()))
                {
                    frm.Text = propertyItem.DisplayName;
                    // Any result other than OK keeps the old palette.
                    if( frm.ShowDialog() == DialogResult.OK)
                    {
                        ((CustomPropertyItem)propertyItem).Value = frm.Palett;
                    }
                }
            }
        }
    }
}
