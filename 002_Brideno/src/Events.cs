/*
 * Event-argument types. One carries a Planshet, one carries a message with a title and a
 * NotifyIconType icon, and a cancelable one lets a handler hand back a new item. Every property
 * setter compares with == and returns early when the value is unchanged.
 */
using Brideno.Registration;
using System;

namespace Brideno
{
    public class SetNewPltEventArgs : EventArgs
    {
        public SetNewPltEventArgs(Planshet p)
        {
            Planshet = p;
        }
        Planshet plt;
        public Planshet Planshet { get => plt; set {
                if (plt == value) return;
                
                plt = value;                   
            } 
        }
    }

    public class TextMessageEventArgs : EventArgs
    {
        string message;
        NotifyIconType icon;

        /// <summary>
        /// Message stays null with this constructor; only Title is set, to an empty string.
        /// </summary>
        public TextMessageEventArgs() { Title = ""; }

        string title;
        public string Title { get => title; set {
                if (title == value) return;
                title = value;
            } }

        /// <summary>
        /// Title is left null here, while the other message constructors set it to an empty string
        /// or the given title. Icon keeps its enum default.
        /// </summary>
        public TextMessageEventArgs(string msg) { message = msg; }
        public TextMessageEventArgs(string msg, NotifyIconType icon) { message = msg; this.icon = icon; Title = ""; }
        public TextMessageEventArgs(string title, string msg, NotifyIconType icon) { message = msg; this.icon = icon; Title = title;  }
        public string Message { get => message; }

        public NotifyIconType Icon { get => icon; set {
                if (icon == value) return;
                icon = value;
            } }
    }


    /// <summary>
    /// Deriving from CancelEventArgs gives handlers a Cancel flag alongside NewItem.
    /// </summary>
    public class TryGetNewItemEventArgs : System.ComponentModel.CancelEventArgs
    {
        object newItem;

        public TryGetNewItemEventArgs()
        {
        }

        public object NewItem { get => newItem; set {
                if (newItem == value) return;
                newItem = value;
            } }
    }


}
