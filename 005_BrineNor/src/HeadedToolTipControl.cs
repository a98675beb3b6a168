using System.Windows;
using System.Windows.Controls;

namespace BrineNor
{
    /// <summary>
    /// Tooltip content with a bold header line over the text.
    /// </summary>
    public class HeadedToolTipControl : UserControl
    {
        public HeadedToolTipControl(string header, string text)
        {
            var panel = new StackPanel();
            panel.Children.Add(new TextBlock() { Text = header, FontWeight = FontWeights.Bold });
            panel.Children.Add(new TextBlock() { Text = text });
            Content = panel;
        }
    }
}
