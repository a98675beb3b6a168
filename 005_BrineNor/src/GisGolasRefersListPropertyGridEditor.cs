using Brideno;
using Brideno.Registration;
using RalnoRia;
using System.Linq;
using System.Windows;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors;

namespace BrineNor
{
    /// <summary>
    /// Edits a string[] of reference names in the property grid; the cell shows only the count.
    /// </summary>
    public class GisGolasRefersListPropertyGridEditor : ThreeDotsTypeEditorBase
    {
        protected override string GetValueText(object value)
        {
            if (value is string[] refers)
            {
                return string.Format("{0} {1}", "Count: ".Loc("Количество:"), refers.Length);
            }
            return "";
        }

        protected override void OnButtonClick(PropertyItem propertyItem, TreeDotsButtonPropertyEditrorControl sender)
        {
            var value = ((CustomPropertyItem)propertyItem)?.Value;
            if (value is string[] list)
            {
                var parent = propertyItem.Instance;
                // Names already in the list are sorted first; OrderByDescending is stable, so each
                // group keeps its FileName order.
                var refers = ReferEntry.GetEntries(RegPaths.ReferPath).Values
                    .OrderBy(v => v.FileName)
                    .Select(r => r.Name)
                    .OrderByDescending(v => list.Any(i => i.ToLower() == v.ToLower()))
                    .ToList();

                // Only entries that still match an existing reference, ignoring case, are
                // preselected; the others are dropped when the dialog is confirmed.
                var selected = list.ToList()
                    .Where(i => refers.Any(r => r.ToLower() == i.ToLower()))
                    .ToList();
                ItemsSelectionWindow wnd = new ItemsSelectionWindow(refers, false)
                {
                    Title = propertyItem.DisplayName,
                    Owner = Window.GetWindow(sender),
                };

                wnd.SetSelected(selected.Cast<object>().ToList());

                if (wnd.ShowDialog() == true)
                    (propertyItem as CustomPropertyItem).Value = wnd.SelectedObjects.Cast<string>().ToArray();
            }
        }
    }
}
