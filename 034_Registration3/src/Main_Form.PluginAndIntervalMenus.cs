/*
 * Handles the main form's menu commands for saving, opening and loading a planshet, and builds the
 * plugin and intervals-folder menus. LoadPlanshet is the central path: it asks before discarding a
 * non-empty session, saves the current planshet, resets data, installs the new one, records it in
 * the config and recent list, rebuilds the menus and then notifies each plugin. Plugin menu items
 * carry their PluginMenu in Tag, so a rebuild can find and remove them, and a click is passed to
 * every plugin. The intervals menu mirrors folders under RegPaths.IntervalsPath and stores the
 * chosen folder relative to that root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;
using Brideno.Dialogs;
using Brideno.Dialogs.Registration;
using Brideno;
using Brideno.Registration;
using Registration3.Localization;

namespace Registration3
{
    public partial class Main_Form : Form, Brideno.IMainRegWindow
    {
        private void ProcessPlanshetClick(object sender, EventArgs e)
        {
            SaveXmlFile(Registration.Planshet);
            SaveCurrentPlanshetForm(LoadPlanshetForm(Registration.Planshet), Registration.Planshet);
        }

        private void SaveAsPlanshetClick(object sender, EventArgs e)
        {
            // Reloads only when SaveAs reports success, so a cancelled save leaves the current
            // state untouched.
            if (UIUtils.SaveAs(Registration.Planshet))
            {
                this.LoadPlanshet(Registration.Planshet);
            }
        }

        private void OpenPlanshetClick(object sender, EventArgs e)
        {
            this.ShowOpenPlanshetDialog();
        }

        public void LoadPlanshet(Planshet plt)
        {
            try
            {
                // The toolbar stays disabled while switching; the finally block re-enables it on
                // every exit, including when the user declines to continue.
                RegParams_toolStrip.Enabled = false;

                if (!ConfirmResumeSession())
                {
                    return;
                }
                // The current planshet is saved before ResetAppData clears state, so its unsaved
                // changes are kept.
                SavePlanshet();
                ResetAppData();
                SetPlanshet2(plt);
                SetLastPlanshet(Reg3Config.Instance, plt.FileName);
                AddRecentPlanshetPath(Reg3Config.Instance, GetXmlFileName(plt));
                SaveReg3Config();
                RebuildRecentMenu();
                BuildPluginMenus();

                // Plugins are notified only after the menus are rebuilt, and receive
                // Registration.Planshet and PriborCfg as they stand after the switch.
                IRegPlugin[] regPlugins = (IRegPlugin[])GetPlugins();
                for (int i = 0; i < regPlugins.Length; i++)
                {
                    InvokeAfterSetAsm(regPlugins[i], Registration.Planshet, Registration.PriborCfg);
                }
            }
            finally
            {
                RegParams_toolStrip.Enabled = true;
            }
        }


        private void BuildPluginMenus()
        {
            // SelectMany is deferred, so each Where(...).ToArray below enumerates it again and
            // calls GetPluginMenus on every plugin once per category.
            var regPlugins = ((IRegPlugin[])GetPlugins()).SelectMany(x => x.GetPluginMenus());

            FillMenuItems(this.PlanshetMenu2, regPlugins.Where(x => x.Category == PluginMenuCategory.Planshet).ToArray());
            FillMenuItems(this.IntervalsMenu, regPlugins.Where(x => x.Category == PluginMenuCategory.Registration).ToArray());
            FillMenuItems(this.ExportMenu2, regPlugins.Where(x => x.Category == PluginMenuCategory.File).ToArray());
            FillMenuItems(this.workPluginsMenuItem, regPlugins.Where(x => x.Category == PluginMenuCategory.Registrator).ToArray());
            FillMenuItems(this.ToolsMenu, regPlugins.Where(x => x.Category == PluginMenuCategory.Utils).ToArray());
            FillMenuItems(this.HelpMenu, regPlugins.Where(x => x.Category == PluginMenuCategory.Development).ToArray());
        }

        private void FillMenuItems(ToolStripMenuItem parent, PluginMenu[] menus)
        {
            ToolStripItem[] removedItems;
            // The tagged items are copied into an array first, because removing them while
            // enumerating the live collection would throw. Both plugin items and the separator are
            // tagged, so repeated rebuilds do not pile up entries.
            removedItems = parent.DropDownItems.Cast<ToolStripItem>().Where(x => x.Tag is PluginMenu).ToArray();

            foreach (ToolStripItem item in removedItems)
            {
                parent.DropDownItems.Remove(item);
            }

            if (menus.Length > 0)
            {
                // The separator is added only when there are menus, and it gets a PluginMenu tag
                // so the next rebuild removes it too.
                parent.DropDownItems.Add(new ToolStripSeparator() { Tag = menus[0] });
            }

            var categorys = menus;
            for (int i = 0; i < categorys.Length; i++)
            {
                PluginMenu cat = categorys[i];
                ToolStripMenuItem tsItem = new ToolStripMenuItem(cat.Caption);
                tsItem.Tag = cat;
                // IsPluginMenuChecked decides whether clicking toggles the check mark, and
                // CheckedState sets its starting value.
                tsItem.CheckOnClick = IsPluginMenuChecked(cat);
                tsItem.Checked = cat.CheckedState;
                tsItem.Click += this.OnPluginMenuItemClick;
                parent.DropDownItems.Add(tsItem);
            }
        }

        void OnPluginMenuItemClick(object sender, EventArgs e)
        {
            // Clicks from anything other than a menu item tagged with a PluginMenu are ignored.
            var item = (sender as ToolStripMenuItem);
            if (item == null)
                return;
            if (!(item.Tag is PluginMenu))
                return;
            var plugins = (IRegPlugin[])GetPlugins();
            for (int i = 0; i < plugins.Length; i++)
            {
                var plg = plugins[i];
                // Every plugin receives the click together with the menu and the item.
                RaisePluginMenuClick(plg, item.Tag as PluginMenu, item);
            }
        }


        private bool ConfirmResumeSession()
        {
            // The question is asked only when the session exists and holds records; a null or
            // empty session lets loading go ahead without asking.
            if (Registration.Session != null && CountRecords(Registration.Session) > 0)
            {
                string mess = string.Concat(LocalizedStrings.LoadPltClearData, LookupString(5112), LocalizedStrings.Q_Resume);
                return this.ShowQuestionMessageBox(mess, this.WindowCaption, false);
            }
            return true;
        }


        private void ChooseIntervalsFolder(object sender, EventArgs e)
        {
            // The edited value replaces the intervals folder, and the config is saved immediately.
            Reg3Config.Instance.IntervalsFolder = (string)EditUiValue(new IntervalsFolderTypeEditor(), null, Reg3Config.Instance.IntervalsFolder);
            Reg3Config.Save();
        }

        private void UpdateSessionFromPlanshet(object sender, EventArgs e)
        {
            SaveSessionToBitmap(Registration.Session, Registration.Planshet, GetScale(Reg3Config.Instance));
        }

        private void ShowOpenPlanshetDialog()
        {
            // Remembers the name of the directory that holds the current planshet file, for
            // example "A" for C:\Wells\A\plt.xml.
            if (GetXmlFileName(Registration.Planshet) != null)
            {
                Brideno.Registration.Planshet.LastOpenedCategory = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName(Registration.Planshet.FileName));
            }

            var dlg = new Brideno.Dialogs.Registration.OpenPltDlg();
            // Loading happens only when the dialog returns OK and a planshet was actually chosen.
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK && dlg.Planshet != null)
            {
                var plt = dlg.Planshet;
                Brideno.Registration.Planshet.LastOpenedCategory = System.IO.Path.GetFileName(System.IO.Path.GetDirectoryName((string)GetXmlFileName(plt)));

                LoadPlanshet(plt);
            }
        }

        private void ShowConstantManager(object sender, EventArgs e)
        {
            var frm = new ConstantManager(Registration.Planshet);
            ShowModalForm(frm);
        }

        private void ShowClearOldDataForm(object sender, EventArgs e)
        {
            var frm = new Brideno.Dialogs.Registration.ClearOldDataForm();
            ShowModalForm(frm);
        }

        private void OnIntervalsFolderMenuClick(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem))
                return;

            string dir = (sender as ToolStripMenuItem).Tag as string;
            // The folder is stored relative to the root. For example, with IntervalsPath "D:\Int\"
            // and dir "D:\Int\Field1", "Field1" is stored. Folders outside the root change
            // nothing, but the menu still closes and the config is still saved.
            if (dir != null && dir.StartsWith(RegPaths.IntervalsPath, StringComparison.InvariantCultureIgnoreCase))
            {
                Reg3Config.Instance.IntervalsFolder = dir.Substring(RegPaths.IntervalsPath.Length, dir.Length - RegPaths.IntervalsPath.Length);
            }

            this.IntervalsMenu.HideDropDown();
            SaveReg3Config();
        }

        private void BuildIntervalsMenu(string dirPath, ToolStripMenuItem menuItem)
        {
            // Builds the menu recursively: each subdirectory becomes an item, and its own
            // subdirectories are nested under it.
            string[] dirs = Directory.GetDirectories(dirPath);
            foreach (string dir in dirs)
            {
                ToolStripMenuItem dirMenuItem = new ToolStripMenuItem((string)GetPlanshetNameFromPath(dir));
                menuItem.DropDownItems.Add(dirMenuItem);

                // Rebuilds the full path from the root plus the stored relative folder, reversing
                // what OnIntervalsFolderMenuClick stores. The item for the active folder is
                // checked by an exact, case-sensitive comparison.
                string activeDir = string.Concat(RegPaths.IntervalsPath, Reg3Config.Instance.IntervalsFolder);

                this.BuildIntervalsMenu(dir, dirMenuItem);
                dirMenuItem.Click += new EventHandler(OnIntervalsFolderMenuClick);
                dirMenuItem.Tag = dir;
                dirMenuItem.Checked = (dir == activeDir);
            }
        }
    }
}
