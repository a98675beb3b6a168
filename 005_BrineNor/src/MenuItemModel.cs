/*
 * Base for menu item view models that notify WPF bindings of changes. When derived members call
 * OnPropertyChanged without an argument, it gets the caller's name.
 */
namespace BrineNor
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public abstract class MenuItemModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null check lets this run safely when nothing has subscribed yet.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
