/*
 * Static shortcuts for command classes: the Registration and MainWindowHelper singletons, a
 * key-gesture collection builder and a Loc wrapper.
 */
using Registration3;
using System.Windows.Input;
using Brideno;

namespace BrineNor
{
    public class CommandsBase
    {
        #region Props
        public static IRegistration Registration => Registration3.Registration.Instance;

        public static MainWindowHelper MainWindowHelper => MainWindowHelper.Instaince;

        #endregion

        #region Methods     

        /// <summary>
        /// Wraps one KeyGesture in the collection form that RoutedUICommand takes; modifiers
        /// default to none.
        /// </summary>
        public static InputGestureCollection GetInputGesture(Key key, ModifierKeys modifiers = ModifierKeys.None)
        {
            return new InputGestureCollection()
            {
                new KeyGesture(key,modifiers)
            };
        }
        public static string Loc(string eng, string rus)=> eng.Loc(rus);
        #endregion
    }
}
