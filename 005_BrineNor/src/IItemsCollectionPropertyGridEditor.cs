/*
 * Shows a collection-valued property in the property grid as its item count. The button edits a
 * clone of the collection in a modal list-editor window.
 */
using Brideno;
using Xceed.Wpf.Toolkit.PropertyGrid;
using Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors;

namespace BrineNor
{
    public class IItemsCollectionPropertyGridEditor : ThreeDotsTypeEditorBase
	{
		protected override string GetValueText(object value)
		{
			if (value is IItemsCollection)
			{
                var coll = (IItemsCollection)value;
				return (string.Format("{0} {1}", "Count: ".Loc("Количество:"), coll.GetList().Count));
			}
			return "";
		}

		protected override void OnButtonClick(PropertyItem propertyItem, TreeDotsButtonPropertyEditrorControl sender)
		{
			var propItem = (CustomPropertyItem)propertyItem;
			if (propItem?.Value != null)
			{
                // Editing a clone means a cancelled dialog leaves the original value untouched;
                // the clone is written back only when ShowDialog returns true.
                var coll = propItem.Value.CloneXml() as IItemsCollection;
                var win = new ItemsListEditorWindow(coll) { Title = propertyItem.DisplayName, Owner = System.Windows.Window.GetWindow(sender)  };
				if (win.ShowDialog() == true)
                    propItem.Value = coll;
			}
		}
	}
}
