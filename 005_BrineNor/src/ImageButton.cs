using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrineNor
{
    /// <summary>
    /// Tool-box button of the main window that shows an image (Source) as its content.
    /// </summary>
    public class ImageButton : Button
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(nameof(Source), typeof(ImageSource), typeof(ImageButton),
            new PropertyMetadata(null, (d, e) => ((ImageButton)d).Content = e.NewValue == null ? null : new Image { Source = (ImageSource)e.NewValue, Stretch = Stretch.None }));

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }
    }
}
