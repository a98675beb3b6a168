/*
 * Builds a WinForms context menu for a graph pane. Most of its items run WPF routed commands, and
 * the rest control depth locking and track visibility. The pane, menu and special items are held
 * in static fields, so each call to SetContextMenu replaces the previous menu and targets the new
 * pane. Every time the menu opens, item states are recomputed from the commands and the
 * registration state. The Tracks submenu is rebuilt from the current planshet each time it opens.
 */
using Brideno;
using Brideno.Registration;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace BrineNor
{
    public static class WinFormsPanelContextMenu
    {
        private static GraphPaneControl GraphPane;
        private static System.Windows.Forms.ContextMenuStrip Menu;
        private static System.Windows.Forms.ToolStripMenuItem TracksToolStripMenuItem;
        private static System.Windows.Forms.ToolStripMenuItem LockDepthToolStripMenuItem;

        private static Registration3.IRegistration Registration { get => Registration3.Registration.Instance; }
        private static void MenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Only items tagged with a RoutedUICommand, as created by AddItem, are enabled or
            // disabled here. The depth-lock and Tracks items are handled separately.
            foreach (var item in Menu.Items.OfType<System.Windows.Forms.ToolStripMenuItem>())
            {
                var cmd = item.Tag as RoutedUICommand;
                if (cmd != null)
                    item.Enabled = cmd.CanExecute(null, null);
            }

            // Depth locking is offered only while registration is running. Its check mark mirrors
            // a disabled depth scroll bar. Assigning Checked raises CheckedChanged when the value
            // changes, which also pushes the state to MainWindowHelper.
            LockDepthToolStripMenuItem.Enabled = Registration.Registring;
            LockDepthToolStripMenuItem.Checked = !GraphPane.DepthScrollBar.Enabled;
        }

        public static void SetContextMenu(GraphPaneControl control)
        {
            // A null control leaves any earlier menu and pane in place.
            if (control == null)
                return;

            GraphPane = control;

            Menu = new System.Windows.Forms.ContextMenuStrip();
            // Keeps the default font family and only raises the size to 12.
            Menu.Font = new System.Drawing.Font(Menu.Font.FontFamily, 12);

            Menu.Opening += MenuStrip_Opening;



            //planshet curves;
            AddItem(PlanshetCommands.PlanshetSettings);

            //Настройки быстрых гистограмм
            AddItem(PlanshetCommands.FastCurvesOptions);

            //следить за глубиной
            LockDepthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("Следить за глубиной")
            {
                CheckOnClick = true
            };
            // Nothing happens until the item is clicked or its Checked value is set, because
            // CheckOnClick only flips the check mark and this handler applies it.
            LockDepthToolStripMenuItem.CheckedChanged += LockDepthToolStripMenuItem_CheckedChanged;
            Menu.Items.Add(LockDepthToolStripMenuItem);

            //sep
            Menu.Items.Add(new System.Windows.Forms.ToolStripSeparator());

            //registrator actions
            AddItem(RegistratorCommands.DepthSet);
            
            Menu.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            //tracks
            TracksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem("Дорожки");
            // The submenu starts empty and is filled only when it opens, so it always reflects the
            // tracks that exist at that moment.
            TracksToolStripMenuItem.DropDownOpening += tracksToolStripMenuItem_DropDownOpening;
            Menu.Items.Add(TracksToolStripMenuItem);

            AddItem(PlanshetCommands.SelectTracks);
            AddItem(PlanshetCommands.AddTrack);
            AddItem(PlanshetCommands.DeleteEmptyTrack);

            //sep
            Menu.Items.Add(new System.Windows.Forms.ToolStripSeparator());

            //las/gdt
            AddItem(FileCommands.ImportLAS);
            AddItem(FileCommands.ImportGDT);

            //sep
            Menu.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            AddItem(FileCommands.ClearData);


            control.ContextMenuStrip = Menu;
        }
        
        private static void LockDepthToolStripMenuItem_CheckedChanged(object? sender, EventArgs e)
        {
            // A checked item locks depth. The depth scroll bar is disabled, and the same state is
            // written to MainWindowHelper's LockDepth.
            GraphPane.DepthScrollBar.Enabled = !LockDepthToolStripMenuItem.Checked;
            Registration3.MainWindowHelper.Instaince.LockDepth = LockDepthToolStripMenuItem.Checked;
        }
        #region tracks



        private static void tracksToolStripMenuItem_DropDownOpening(object? sender, EventArgs e)
        {
            var pl = Registration.Planshet;
            // Items are rebuilt on every opening rather than kept, so removed tracks disappear and
            // new ones appear.
            TracksToolStripMenuItem.DropDownItems.Clear();

            foreach (var road in pl.Roads)
            {
                var item = new System.Windows.Forms.ToolStripMenuItem(pl.GetTrackDescription(road));
                item.Checked = road.Visible;
                // Each click handler captures its own road, because a foreach variable is a new
                // variable on each pass. The item toggles that track's visibility, and the check
                // mark is refreshed at the next opening.
                item.Click += (s, ea) =>
                {
                    Registration3.MainWindowHelper.Instaince.SwichSTrackVisibility(road);
                };
                TracksToolStripMenuItem.DropDownItems.Add(item);
            }

            TracksToolStripMenuItem.DropDownItems.Add(new System.Windows.Forms.ToolStripSeparator());
        }
        #endregion

        /// <summary>
        /// The Tag stores the command so MenuStrip_Opening can ask CanExecute before the menu is
        /// shown. Execute is called with a null parameter and a null target, so WPF routes the
        /// command from the element that has keyboard focus.
        /// </summary>
        private static System.Windows.Forms.ToolStripMenuItem AddItem(RoutedUICommand command)
        {
            var item = new System.Windows.Forms.ToolStripMenuItem(command.Text);
            item.Tag = command;
            item.Click += (s, e) =>
            {
                command.Execute(null, null);
            };

            Menu.Items.Add(item);
            return item;
        }
    }



}
