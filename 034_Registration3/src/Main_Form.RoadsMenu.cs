/*
 * Lets the main form's Roads menu list, show or hide, add and select the roads of
 * Registration.Planshet, and edit its curves. RebuildRoadsMenu builds one checkable item per road
 * that points at the Road object itself, and OnRoadItemClick handles those items. Curves refer to
 * roads by a 1-based position in Curve.Road, so OnAddRoadClick renumbers curves when a road is
 * inserted, and GetCurveIndices finds positions that no curve uses. After any change, the graph
 * pane and its table pane are rendered again so both show the new planshet state.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Controls;
using Brideno.Controls.Registration;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno.Plugins;
using Brideno.Registration;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        #region Methods (9)

        // Private Methods (9)
        private void RebuildRoadsMenu(object sender, EventArgs e)
        {
            // The menu is cleared and rebuilt from the current road list, so each item's check
            // mark is copied from Road.Visible at build time. The road object is stored in Tag so
            // the click handler can act on it without a lookup.
            Planshet planshet = Registration.Planshet;
            roadsMenuItem.DropDownItems.Clear();
            foreach (Road road in planshet.Roads)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(planshet.GetTrackDescription(road));
                item.Tag = road;
                item.Checked = road.Visible;
                item.Click += OnRoadItemClick;
                roadsMenuItem.DropDownItems.Add(item);
            }
            roadsMenuItem.DropDownItems.Add(new ToolStripSeparator());
            // After the separator, one extra item labelled by LookupString(1782) is handled by
            // OnRenderItemClick, which opens track selection instead of toggling one road.
            ToolStripMenuItem addItem = new ToolStripMenuItem((string)LookupString(1782));
            addItem.Click += OnRenderItemClick;
            roadsMenuItem.DropDownItems.Add(addItem);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnToggleItemClick(object sender, EventArgs e)
        {
            gridMenuItem.Checked = !gridMenuItem.Checked;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnSidebarItemClick(object sender, EventArgs e)
        {
            AutoScaleMenu.Checked = !AutoScaleMenu.Checked;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private int[] GetCurveIndices()
        {
            Planshet planshet = (Planshet)Registration.Planshet;

            List<int> indices = new List<int>();

            // Positions run from 1 to Roads.Count to match Curve.Road numbering. For example, with
            // three roads and curves only on roads 1 and 3, the result is [2]. With no curves,
            // every position is returned.
            for (int i1 = 1; i1 < planshet.Roads.Count + 1; i1++)
            {
                int i = i1;
                if (planshet.Curves.Count(curve =>
                {
                    int j = i;

                    return curve.Road == j;
                }) == 0)
                {
                    indices.Add(i);
                }
            }

            return indices.ToArray();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnAddRoadClick(object sender, EventArgs e)
        {
            Planshet planshet = (Planshet)Registration.Planshet;

            List<object> positions = new List<object>();
            // Offers Roads.Count + 1 positions, so the new road can go before any existing road or
            // after the last. With two roads the choices are 1, 2 and 3.
            for (int i = 1; i < planshet.Roads.Count + 2; i++)
            {
                positions.Add(i);
            }

            OneItemSelectDlg dlg = new OneItemSelectDlg(positions.ToArray());

            SetControlText(dlg, LocalizeText2(LookupString(11500), LookupString(11592), LookupString(11642)));

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                int position = (int)dlg.SelectedItem;
                Road road = new Road();

                road.RoadWidth = 4;

                // The 1-based position is converted to a list index. Curves at or after that
                // position are then shifted up by one so each still points to its own road. For
                // example, inserting at 2 moves a curve on road 2 to road 3, while a curve on road
                // 1 stays put.
                planshet.Roads.Insert(position - 1, road);
                foreach (Curve curve in planshet.Curves)
                {
                    if (curve.Road >= position)
                    {
                        curve.Road++;
                    }
                }

                SortRoads(planshet.Roads);
                graphPane.Render();
                ((TablePaneControl2)GetTablePane(graphPane)).Render(true);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnRoadItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem m = (sender as ToolStripMenuItem);

            // If the sender is not a menu item, the cast gives null and the && stops before m.Tag
            // is read.
            if ((sender is ToolStripMenuItem) && (m.Tag is Road))
            {
                Planshet planshet = (Planshet)Registration.Planshet;

                // Counts the visible roads for which IsRoadAbove is false, so the toggle below can
                // tell whether this is the last such road.
                int visibleCount = 0;

                foreach (Road other in planshet.Roads)
                {
                    if (!IsRoadAbove(other) && other.Visible)
                    {
                        visibleCount++;
                    }
                }

                Road road = ((m.Tag as Road));
                if (road.Visible)
                {
                    // A visible road is hidden only when more than one counted road is visible.
                    // With a count of 1 or 0 it stays visible. With two counted roads visible,
                    // clicking one hides it. The item's own check mark is not changed here.
                    road.Visible = (visibleCount <= 1);
                }
                else
                {
                    road.Visible = true;
                }

                planshet.Roads.OrderRoads();
                graphPane.Render();
                ((TablePaneControl2)GetTablePane(graphPane)).Render();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnRenderItemClick(object sender, EventArgs e)
        {
            // The panes are rendered again only when SelectTracks returns true. Otherwise nothing
            // is redrawn.
            if (SelectTracks(Registration.Planshet))
            {
                graphPane.Render();
                ((TablePaneControl2)GetTablePane(graphPane)).Render();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnEditCurvesClick(object sender, EventArgs e)
        {
            // The dialog edits the object returned by CloneObjectXml, not Registration.Planshet.
            // Cancelling therefore leaves the live planshet untouched by this method.
            FastCurvesEditorDlg dlg = new FastCurvesEditorDlg(CloneObjectXml(Registration.Planshet) as Planshet);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Only the Curves of the edited planshet are passed back. Any other changes made
                // in the dialog are dropped.
                SetPlanshetCurves(Registration.Planshet, ((Planshet)dlg.Planshet).Curves);
                RenderTablePane(GetTablePane(graphPane));
                graphPane.Render();
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnNoOpClick2(object sender, EventArgs e)
        {

        }

        #endregion Methods
    }
}
