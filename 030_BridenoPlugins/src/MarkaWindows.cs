/*
 * Keeps a list of named windows, each holding a name and a From–To integer range. GetWindow
 * returns the first window whose name matches and, if none does, creates a default window, appends
 * it and returns it, so a lookup can grow the list. SetWindow replaces a window by name and puts
 * the new one at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Brideno.Plugins
{
    public class MarkaWindows : List<MarkaWindow>
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkaWindow GetWindow(string name)
        {
            MarkaWindow window = null;
            foreach (MarkaWindow win in this)
            {
                // The comparison is an exact, case-sensitive string match.
                if (win.Name == name)
                {
                    window = win;
                    break;
                }
            }
            if (window == null)
            {
                window = new MarkaWindow(name);
                Add(window);
            }
            return window;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetWindow(MarkaWindow win)
        {
            MarkaWindow old = null;
            foreach (MarkaWindow window in this)
            {

                // The loop does not break, so if several windows share the name, only the last one
                // found is removed.
                if (window.Name == win.Name)
                {
                    old = window;
                }
            }
            if (old != null)
            {
                Remove(old);
            }
            // The window is appended, so replacing "a" in [a, b] gives [b, a].
            this.Add(win);
        }
    }

    public class MarkaWindow
    {
        private string _name;
        private int _from;
        private int _to;


        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkaWindow()
        {
            _name = "";
            // The default range is 1 to 100.
            _from = 1;
            _to = 100;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkaWindow(string name)
        {
            _name = name;
            _from = 1;
            _to = 100;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MarkaWindow(string name, int from, int to)
        {
            // Nothing checks that from is no greater than to.
            _name = name;
            _from = from;
            _to = to;
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _name; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _name = value; }
        }
        public int From
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _from; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _from = value; }
        }

        public int To
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _to; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _to = value; }
        }
    }
}
