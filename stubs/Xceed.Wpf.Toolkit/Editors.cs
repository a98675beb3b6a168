// Stand-in for the property-grid editors of the Xceed WPF toolkit build the project used
// (Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors: ThreeDotsTypeEditorBase, its button control,
// LongStringEditor; Implementation.Extentions.CloneXml; Attributes.CategoryOrder), written from their callers.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Xceed.Wpf.Toolkit.PropertyGrid.Editors;

namespace Xceed.Wpf.Toolkit.PropertyGrid.Attributes
{
    /// <summary>Puts a category at a place in a categorized grid (lower first).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CategoryOrderAttribute : Attribute
    {
        public CategoryOrderAttribute(string name, int order) { Name = name; Order = order; }
        public string Name { get; }
        public int Order { get; }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Implementation
{
    public static class Extentions
    {
        /// <summary>Deep copy through an XML round trip: only what XmlSerializer writes is copied.</summary>
        public static object CloneXml(object source)
        {
            if (source == null) return null;
            var ser = new XmlSerializer(source.GetType());
            using (var stream = new MemoryStream())
            {
                ser.Serialize(stream, source);
                stream.Position = 0;
                return ser.Deserialize(stream);
            }
        }
    }
}

namespace Xceed.Wpf.Toolkit.PropertyGrid.Implementation.Editors
{
    /// <summary>
    /// An editor that shows the value as text (GetValueText) with a "..." button; the button calls OnButtonClick,
    /// which edits the value elsewhere and sets propertyItem.Value.
    /// </summary>
    public abstract class ThreeDotsTypeEditorBase : ITypeEditor
    {
        protected abstract string GetValueText(object value);
        protected abstract void OnButtonClick(PropertyItem propertyItem, TreeDotsButtonPropertyEditrorControl sender);

        public FrameworkElement ResolveEditor(PropertyItem propertyItem)
        {
            var control = new TreeDotsButtonPropertyEditrorControl();
            control.Text.Text = GetValueText(propertyItem.Value);
            propertyItem.ValueShown += (s, e) => control.Text.Text = GetValueText(propertyItem.Value);
            control.Button.IsEnabled = !propertyItem.IsReadOnly;
            control.Button.Click += (s, e) => OnButtonClick(propertyItem, control);
            return control;
        }
    }

    /// <summary>The row control of ThreeDotsTypeEditorBase: value text and a "..." button.</summary>
    public class TreeDotsButtonPropertyEditrorControl : UserControl
    {
        public TreeDotsButtonPropertyEditrorControl()
        {
            DockPanel.SetDock(Button, Dock.Right);
            var panel = new DockPanel();
            panel.Children.Add(Button);
            panel.Children.Add(Text);
            Content = panel;
        }
        public TextBlock Text { get; } = new TextBlock { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(2, 0, 2, 0), TextTrimming = TextTrimming.CharacterEllipsis };
        public Button Button { get; } = new Button { Content = "...", Width = 24 };
    }

    /// <summary>A string property shown on one line, edited in a multi-line text window.</summary>
    public class LongStringEditor : ThreeDotsTypeEditorBase
    {
        protected override string GetValueText(object value)
        {
            var s = value?.ToString() ?? "";
            var end = s.IndexOfAny(new[] { '\r', '\n' });
            return end >= 0 ? s.Substring(0, end) + " ..." : s;
        }

        protected override void OnButtonClick(PropertyItem propertyItem, TreeDotsButtonPropertyEditrorControl sender)
        {
            var text = new TextBox { Text = propertyItem.Value?.ToString() ?? "", AcceptsReturn = true, AcceptsTab = true,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto, HorizontalScrollBarVisibility = ScrollBarVisibility.Auto };
            var ok = new Button { Content = "OK", IsDefault = true, Width = 80, Margin = new Thickness(4) };
            var cancel = new Button { Content = "Cancel", IsCancel = true, Width = 80, Margin = new Thickness(4) };
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            DockPanel.SetDock(buttons, Dock.Bottom);
            var panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(text);
            var window = new Window { Title = propertyItem.DisplayName, Content = panel, Width = 500, Height = 400,
                Owner = Window.GetWindow(sender), WindowStartupLocation = WindowStartupLocation.CenterOwner };
            ok.Click += (s, e) => window.DialogResult = true;
            if (window.ShowDialog() == true)
                propertyItem.Value = text.Text;
        }
    }
}
