/*
 * Describes one plugin menu entry: its category, caption, tag, check-on-click flag and checked
 * state.
 */
namespace Brideno
{
    public class PluginMenu
    {
        public PluginMenuCategory Category { get; set; }

        public string Caption { get; set; }

        public string Tag { get; set; }

        public bool CheckOnclick { get; set; }

        public bool CheckedState { get; set; }
    }
}
