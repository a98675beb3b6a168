/*
 * Switches the dialog between two layouts: one shows contentPanel with leftPanel beside it, and
 * the other hides contentPanel and lets leftPanel fill the whole form width. Each switch updates
 * the save button's caption from a resource and stores the current state as a flag keyed by this
 * form. Closing the form and releasing a mouse button both save layout settings. Dispose releases
 * the components container before the base form.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ZedGraph;

namespace Registration3
{
    public partial class RegByTimeDlg : global::System.Windows.Forms.Form
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LayoutPanels()
        {
            saveButton.Text = (string)LookupResource(53734);
            contentPanel.Visible = true;
            // If contentPanel sits at the left edge, leftPanel takes the rest of the width: on an
            // 800-wide form with a 300-wide content panel, leftPanel starts at 300 and is 500
            // wide.
            leftPanel.Left = contentPanel.Right;
            leftPanel.Width = Width - contentPanel.Width;
            // The key is the form's Name plus a resource string, so each form keeps its own flag,
            // and CollapsePanel writes false under the same key.
            SaveUserFlag(string.Concat(Name, (string)LookupResource(53690)), true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CollapsePanel()
        {
            contentPanel.Visible = false;
            leftPanel.Left = 0;
            leftPanel.Width = Width;
            saveButton.Text = (string)LookupResource(53742);
            SaveUserFlag(string.Concat(Name, (string)LookupResource(53690)), false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTogglePanelClick(object sender, EventArgs e)
        {
            // The click handler checks only contentPanel's visibility, so each click switches to
            // the other layout.
            if (contentPanel.Visible)
            {
                CollapsePanel();
            }
            else
            {
                LayoutPanels();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCloseRequested(object sender, EventArgs e)
        {
            SaveLayoutSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnFormLoaded(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnLayoutChanged(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnButtonMouseUp(object sender, MouseEventArgs e)
        {
            SaveLayoutSettings();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnCursorSet(object sender, ZedGraphCursorSetEventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Only dispose the components container when it exists and Dispose was called
            // explicitly rather than from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
