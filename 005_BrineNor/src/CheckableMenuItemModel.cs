/*
 * Base for menu items whose checked state is computed from outside state rather than stored.
 */
namespace BrineNor
{
    public abstract class CheckableMenuItemModel : MenuItemModel
    { 
        public abstract bool IsSelected { get; }

        /// <summary>
        /// IsSelected has no backing field, so call this after the underlying setting changes to
        /// make bindings read it again.
        /// </summary>
        public void NotifySelectedChanged()
        {
            OnPropertyChanged(nameof(IsSelected));
        }
    }
}
