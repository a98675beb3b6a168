/*
 * Window that lists notification messages with an icon each and can hide plain Info entries. The
 * list constructor wraps each message once into AllMessages, fetching its icon from the window
 * resources. UpdateMessages copies the visible subset into the bound Messages collection. Changing
 * OnlyErrors, which starts true, rebuilds that subset. The parameterless constructor only
 * initializes the XAML; it binds nothing and leaves AllMessages unset.
 */
using Brideno;
using RalnoRia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;


namespace BrineNor
{
    /// <summary>
    /// Логика взаимодействия для NotifyMessagesListWindow.xaml
    /// </summary>
    public partial class NotifyMessagesListWindow : Window, INotifyPropertyChanged
    {
        public ObservableCollection<MessageWithIcon> Messages { get; set; } = new ObservableCollection<MessageWithIcon>();

        /// <summary>
        /// Icon cache keyed by resource name.
        /// </summary>
        private Dictionary<string, ImageSource> AllImages = new Dictionary<string, ImageSource>();
        private bool _OnlyErrors = true;

        public NotifyMessagesListWindow()
        {
            InitializeComponent();

        }

        public NotifyMessagesListWindow(List<TextMessageEventArgs> allMessages)
        {
            InitializeComponent();
            MainItemsControl.ItemsSource = Messages;
            DataContext = this;
            // Select plus ToList makes a separate snapshot, so messages added to the passed list
            // later never appear here.
            AllMessages = allMessages.Select(m => new MessageWithIcon { Message = m, Image = GetIconImageSource(m.Icon) }).ToList();
            UpdateMessages();
        }

        private ImageSource GetIconImageSource(NotifyIconType t)
        {
            // The resource key is built from the enum value, e.g. NotifyIconType.Info gives
            // "Image_Info".
            string name = $"Image_{t}";
            if (!AllImages.ContainsKey(name))
            {
                // TryFindResource yields null for a missing key. That null is cached too, so a
                // missing icon is looked up only once.
                AllImages[name] = this.TryFindResource(name) as ImageSource;
            }
            return AllImages[name];
        }

        private void UpdateMessages()
        {
            Messages.Clear();
            foreach (var m in AllMessages)
            {
                // With OnlyErrors true, only non-Info messages are kept; with false, every message
                // is shown.
                if (OnlyErrors == false || m.Message.Icon != NotifyIconType.Info)
                    Messages.Add(m);
            }
            // Scrolls to the newest, last entry after each rebuild.
            ScrollViewer.ScrollToEnd();
        }

        public bool OnlyErrors
        {
            get => _OnlyErrors;
            set
            {
                _OnlyErrors = value;
                OnPropertyChanged();
                // The setter rebuilds the list even when the value did not change.
                UpdateMessages();
            }
        }



        public List<MessageWithIcon> AllMessages { get; }


        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion


        public class MessageWithIcon
        {
            public TextMessageEventArgs Message { get; set; }

            public ImageSource Image { get; set; }
        }
    }    
}
