/*
 * Combines the pane's cursor and statistics overlays with its own graphics objects into one
 * list-like view. Tag lookup, index lookup, Count and Draw go through the child lists in the order
 * they were added, and this list's own items come last. Init creates one hidden cursor and a
 * hidden statistics object. Clear empties the own items and runs Init again, which replaces both
 * children, so cursor position and visibility and statistics settings return to their defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZedGraph;

namespace Spectr.Graphs
{
    public class MyGraphObjList : GraphObjList
    {
        MyZedGraph zg;
        MyGraphPane gp;

        /// <summary>
        /// The child lists in lookup and drawing order: the cursors first, then the statistics
        /// object.
        /// </summary>
        List<GraphObjList> all;
        // список курсоров
        private Cursor[] cursors;
        /// <summary>
        /// The number of cursors, which Init sets to one; cursors is sized by it.
        /// </summary>
        private int cursorCount;
        private int curCursor;

        private StatObj stat;

        public MyGraphObjList(MyZedGraph zedGraph, MyGraphPane graphPane)
        {
            zg = zedGraph;
            gp = graphPane;
            Init();
        }

        void Init()
        {
            all = new List<GraphObjList>();

            // курсор один
            cursorCount = 1;
            // The cursor array is created with cursorCount entries, each hidden at X 0.
            curCursor = 0;
            cursors = new Cursor[cursorCount];
            for (int i = 0; i < cursorCount; i++)
            {
                cursors[i] = new Cursor(zg, gp, false, 0);
                all.Add(cursors[i]);
            }

            stat = new StatObj(zg, gp, false);
            all.Add(Stat);
        }

        public Cursor Cursor { get { return cursors[curCursor]; } }

        public StatObj Stat { get { return stat; } }


        public int CurCursor
        {
            get { return curCursor; }
            // Values at or above cursorCount are ignored, so with one cursor only 0 is accepted.
            set { if (value < cursorCount) curCursor = value; }
        }


        public bool CursorVisible
        {
            get { return this.Cursor.IsVisible; }
            set { this.Cursor.IsVisible = value; }
        }

        public double CursorPos
        {
            get { return this.Cursor.XPos; }
            set { this.Cursor.XPos = value; }
        }

        /// <summary>
        /// Returns the first object with this tag, searching the children in order and this list
        /// last.
        /// </summary>
        public new GraphObj this[string tag]
        {
            get
            {
                foreach (var l in all)
                {
                    var go = l[tag];
                    if (go != null) return go;
                }
                return base[tag];
            }
        }

        

        /// <summary>
        /// Treats the children and then this list as one sequence. With child counts 3 and 0 and
        /// idx 4, the first child reduces idx to 1, the second leaves it at 1, and item 1 of this
        /// list is returned. Past the end, it returns null. Assignments are ignored.
        /// </summary>
        public new GraphObj this[int idx]
        {
            get
            {
                foreach (var l in all)
                {
                    if (idx >= l.Count)
                        idx -= l.Count;
                    else
                        return (l as List<GraphObj>)[idx];
                }
                if (idx >= (this as List<GraphObj>).Count) return null;
                return (this as List<GraphObj>)[idx];
            }
            set
            {
            }
        }

        /// <summary>
        /// The sum of every child's count plus this list's own items, matching the index range
        /// above.
        /// </summary>
        public new int Count
        {
            get
            {
                int n = 0;
                foreach (var l in all) n += l.Count;
                n += (this as List<GraphObj>).Count;
                return n;
            }
        }

        /// <summary>
        /// Clears only this list's own objects; the children are replaced by the new ones that Init
        /// creates.
        /// </summary>
        public new virtual void Clear()
        {
            (this as List<GraphObj>).Clear();
            Init();
        }

        /// <summary>
        /// This list's own objects are drawn first and the children after them, so the cursor and
        /// statistics are painted over them.
        /// </summary>
        public new void Draw(System.Drawing.Graphics g, PaneBase p, float scalefactor, ZOrder zo)
        {
            base.Draw(g, p, scalefactor, zo);
            foreach (var l in all) l.Draw(g, p, scalefactor, zo);
        }

    }
}
