/*
 * Records a notification message with its icon type and the local time at which it was created.
 * ToString formats it as the bracketed date string followed by the text, and the Color property
 * maps the icon type to a display color: orange for warnings, red for errors, black for anything
 * else. Every property keeps a public setter, so the text, icon and time can be changed after
 * construction.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Brideno
{
    public class RegEvent
    {
        private DateTime time;

        private string text;

        private NotifyIconType icon;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegEvent(string txt, NotifyIconType icon)
        {
            Text = txt;
            Icon = icon;
            // Local time, taken when the event is created rather than when it is shown.
            Time = DateTime.Now;
        }

        public DateTime Time
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return time;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                time = value;
            }
        }

        public string Text
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return text;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                text = value;
            }
        }

        public NotifyIconType Icon
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return icon;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                icon = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            // E.g. text "Saved" gives the date string in brackets, a space, then "Saved".
            return "[" + Time.GetDateString(false) + "] " + Text;
        }

        public Color Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                switch (Icon)
                {
                    case NotifyIconType.Warning:
                        return Color.Orange;
                    case NotifyIconType.Error:
                        return Color.Red;
                    // Any icon type other than Warning and Error is shown in black.
                    default:
                        return Color.Black;
                }
            }
        }
    }
}
