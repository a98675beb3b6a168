using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Brideno.Registrators.Horiz;

namespace Brideno.Plugins
{
    /// <summary>
    /// Side panel of the Horiz registrator (HorizPlugin) in WPF: the module's connected tool and
    /// registrator rows, U and I, and the power buttons, all bound to HorizSidePanelControlModel.
    /// </summary>
    public class HorizSidePanelControlWpf : UserControl, IHorizSidePanel
    {
        public HorizSidePanelControlModel Model { get; } = new HorizSidePanelControlModel();

        public HorizSidePanelControlWpf()
        {
            DataContext = Model;
            var panel = new StackPanel();
            panel.Children.Add(InfoList(nameof(Model.ConnectedToolsItems)));
            panel.Children.Add(InfoList(nameof(Model.RegInfoItems)));
            panel.Children.Add(Bound("U: ", nameof(Model.CurrentU)));
            panel.Children.Add(Bound("I: ", nameof(Model.CurrentI)));
            var on = new Button { Content = "Power on".Loc("Включить питание") };
            var off = new Button { Content = "Power off".Loc("Выключить питание") };
            on.Click += (s, e) => PowerOn();
            off.Click += (s, e) => PowerOff();
            panel.Children.Add(on);
            panel.Children.Add(off);
            Content = panel;
            Loaded += (s, e) => IsDisposed = false;
            Unloaded += (s, e) => IsDisposed = true;
        }

        static ItemsControl InfoList(string path)
        {
            var list = new ItemsControl { ItemTemplate = new DataTemplate { VisualTree = InfoRow() } };
            list.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(path));
            return list;
        }

        static FrameworkElementFactory InfoRow()
        {
            var row = new FrameworkElementFactory(typeof(TextBlock));
            row.SetBinding(TextBlock.TextProperty, new MultiBinding
            {
                StringFormat = "{0}: {1}",
                Bindings = { new Binding(nameof(HorizInfoItem.Name)), new Binding(nameof(HorizInfoItem.Value)) }
            });
            return row;
        }

        static TextBlock Bound(string caption, string path)
        {
            var text = new TextBlock();
            text.SetBinding(TextBlock.TextProperty, new Binding(path) { StringFormat = caption + "{0}" });
            return text;
        }

        /// <summary>
        /// Frames come from the registrator's thread; the model's collections are bound here, so it
        /// is refreshed on the panel's own thread.
        /// </summary>
        public void SetData(RegData rd)
        {
            Dispatcher.BeginInvoke(new Action(() => Model.SetData(rd)));
        }

        public bool IsDisposed { get; private set; }

        public void PowerOn()
        {
            Model.PowerOn();
        }

        public void PowerOff()
        {
            Model.PowerOff();
        }
    }
}
