// Stand-in for WPFLocalizeExtension (WPFLocalizeExtension.Engine.LocalizeDictionary): the one culture that the
// localized views follow; the program sets it at start-up.
using System.ComponentModel;
using System.Globalization;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary : INotifyPropertyChanged
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        CultureInfo _culture = CultureInfo.CurrentUICulture;

        public CultureInfo Culture
        {
            get => _culture;
            set
            {
                if (Equals(_culture, value)) return;
                _culture = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Culture)));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
