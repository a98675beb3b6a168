/*
 * UI handlers on the main form for loading firmware into the connected Horiz registrator, editing
 * the planshet's device settings, and managing named planshet forms. Firmware comes either from a
 * file the user picks or from a path returned by an UpdateLoader, and in both cases a modal
 * message reports the result. Every forms handler reloads PlanshetForms from the current planshet,
 * changes it and saves it back, so no list is cached between clicks. BuildFormsMenu rebuilds the
 * menu from that stored list and hooks each item to the open, add and delete handlers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Brideno;
using Brideno.Registration;
using Brideno.UpdateService;
using Brideno.Dialogs;
using System.Threading;

namespace Registration3
{
    public partial class Main_Form : Form, IMainRegWindow
    {
        /// <summary>
        /// Loads a user-chosen firmware file, remembering the chosen path in a user setting so the
        /// next dialog opens on it.
        /// </summary>
        private void SelectAndLoadFirmware()
        {
            if (Registrator.CurrentConnected)
            {
                // Only a HorizRegistrator supports full firmware loading, so any other device type
                // gets the same error as a disconnected one.
                if (Registrator.Current is HorizRegistrator)
                {
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Filter = Resources2.Strings.FqYXV7RdmY(20268);
                    string lastPath = GetUserSetting(Resources2.Strings.FqYXV7RdmY(20318)) as string;
                    // A stored path is reused only while the file still exists; otherwise the
                    // dialog starts in the application folder.
                    if (lastPath != null && File.Exists(lastPath))
                    {
                        ofd.FileName = lastPath;
                    }
                    else
                    {
                        ofd.InitialDirectory = GetAppPath();
                    }
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        try
                        {
                            // The path is saved before loading, so it is remembered even if
                            // LoadFirmwareFull throws.
                            SetUserSetting(Resources2.Strings.FqYXV7RdmY(20318), ofd.FileName);
                            (Registrator.Current as HorizRegistrator).LoadFirmwareFull(ofd.FileName);
                            ShowMessageBox(Resources2.Strings.FqYXV7RdmY(20346), Resources2.Strings.FqYXV7RdmY(19598));
                        }
                        catch (Exception ex)
                        {
                            // Any load failure is shown with the exception message appended, and
                            // the form keeps running.
                            ShowErrorMessageBox(Resources2.Strings.FqYXV7RdmY(20434) + ex.Message, Resources2.Strings.FqYXV7RdmY(19598));
                        }
                    }
                }
                else
                {
                    ShowErrorMessageBox(Resources2.Strings.FqYXV7RdmY(20548), Resources2.Strings.FqYXV7RdmY(19598));
                }
            }
            else
            {
                ShowErrorMessageBox(Resources2.Strings.FqYXV7RdmY(20548), Resources2.Strings.FqYXV7RdmY(19598));
            }
        }

        private void OnLoadFirmwareClicked(object a, EventArgs b)
        {
            this.SelectAndLoadFirmware();
        }

        /// <summary>
        /// Asks the update loader for firmware matching the device's current version, serial and SD
        /// card ID, confirms with the user, flashes it, then reports the before and after versions
        /// back to the loader.
        /// </summary>
        private void UpdateModuleFirmware(object a, EventArgs b)
        {
            if (Registrator.CurrentConnected && Registrator.Current is HorizRegistrator)
            {
                // Progress.Show returns whether a progress window was opened, and only then is it
                // closed later.
                bool progressShown = Brideno.Progress.Show(Resources2.Strings.FqYXV7RdmY(20596), false);
                try
                {
                    HorizRegistrator horizRegistrator = Registrator.Current as HorizRegistrator;
                    decimal version = horizRegistrator.GetCurentFirmwareVer();
                    UpdateLoader updateLoader = new UpdateLoader(Resources2.Strings.FqYXV7RdmY(20638));
                    decimal offeredVersion = 0m;
                    int regSN = 0;
                    string sdCardId = "";
                    // Without module state or calibrations, the serial stays 0 and the card ID
                    // stays empty.
                    if (horizRegistrator.CurrentModuleState != null && horizRegistrator.CurrentModuleState.Calibrations != null)
                    {
                        regSN = horizRegistrator.CurrentModuleState.Calibrations.RegSN;
                        sdCardId = horizRegistrator.CurrentModuleState.Calibrations.SDCardID;
                    }
                    // A serial of 255 aborts the update through the catch block below.
                    if (regSN == 255)
                    {
                        throw new Exception(Resources2.Strings.FqYXV7RdmY(20674));
                    }
                    // The IsAR150 flag picks which loader method is asked; both return a firmware
                    // path and set offeredVersion.
                    string firmwarePath = horizRegistrator.CurrentModuleState.Calibrations.IsAR150 ? updateLoader.GetHorizFirmware150(version, regSN, sdCardId, out offeredVersion) : updateLoader.GetHorizFirmware(version, regSN, sdCardId, out offeredVersion);
                    // A null path, or an offered version of zero or less, means nothing usable was
                    // found.
                    if (firmwarePath == null || !(offeredVersion > 0m))
                    {
                        throw new Exception(Resources2.Strings.FqYXV7RdmY(21074));
                    }
                    // The progress window is closed before the modal questions so it does not sit
                    // over them.
                    if (progressShown)
                    {
                        Brideno.Progress.Close();
                    }
                    // The user is asked only when the offer is not newer: with version 1.5, an
                    // offer of 1.5 or 1.4 prompts, while 1.6 goes straight to the confirmation
                    // below.
                    if (offeredVersion <= version && !ShowQuestionMessageBox(Resources2.Strings.FqYXV7RdmY(20758), Resources2.Strings.FqYXV7RdmY(19598), false))
                    {
                        return;
                    }
                    string confirmText = Resources2.Strings.FqYXV7RdmY(20868) + version.ToString() + Resources2.Strings.FqYXV7RdmY(20948) + offeredVersion.ToString() + Resources2.Strings.FqYXV7RdmY(20992);
                    // The confirmation text is built from the old and new versions, with one
                    // substring replaced before it is shown.
                    if (!ShowQuestionMessageBox(confirmText.Replace(Resources2.Strings.FqYXV7RdmY(21044), Resources2.Strings.FqYXV7RdmY(10376)), Resources2.Strings.FqYXV7RdmY(21050), false))
                    {
                        return;
                    }
                    progressShown = Brideno.Progress.Show(Resources2.Strings.FqYXV7RdmY(20596), false);
                    LoadFirmware(horizRegistrator, firmwarePath);
                    // Waits five seconds after flashing before the firmware version is read again
                    // for the statistics call.
                    Thread.Sleep(5000);
                    // Statistics are sent only when calibrations are present, and they use the
                    // version the device reports after the wait.
                    if (horizRegistrator.CurrentModuleState != null && horizRegistrator.CurrentModuleState.Calibrations != null)
                    {
                        updateLoader.SaveHorizUpdateStat(version, horizRegistrator.GetCurentFirmwareVer(), horizRegistrator.CurrentModuleState.Calibrations.RegSN, horizRegistrator.CurrentModuleState.Calibrations.SDCardID);
                    }
                    // Progress is closed here and again in finally; progressShown is not cleared, so Close
                    // can run twice on one path.
                    if (progressShown)
                    {
                        Brideno.Progress.Close();
                    }
                    ShowMessageBox(Resources2.Strings.FqYXV7RdmY(20346), Resources2.Strings.FqYXV7RdmY(19598));
                    return;
                }
                catch (Exception ex)
                {
                    if (progressShown)
                    {
                        Brideno.Progress.Close();
                    }
                    ShowErrorMessageBox(Resources2.Strings.FqYXV7RdmY(20434) + ex.Message, Resources2.Strings.FqYXV7RdmY(19598));
                    return;
                }
                finally
                {
                    if (progressShown)
                    {
                        Brideno.Progress.Close();
                    }
                }
            }
            // Reached only when the device is missing or not a Horiz registrator, because every
            // path through the try block returns.
            ShowErrorMessageBox(Resources2.Strings.FqYXV7RdmY(21138), Resources2.Strings.FqYXV7RdmY(19598));
        }

        private void OnDisconnectClicked(object a, EventArgs b)
        {
            OnDisconnectClick(a, b);
        }

        private void OnReaderFormClicked(object a, EventArgs b)
        {
            new HrzReaderUniversalForm().ShowDialog();
        }

        private void OnRefreshClicked(object a, EventArgs b)
        {
            ConnectRegistrator();
        }

        private void OnDeviceSettingsClicked(object a, EventArgs b)
        {
            // The planshet is cast without a check, so a null result fails at the next line.
            Planshet planshet = Registration.Planshet as Planshet;
            HorizDeviceSettings horizDeviceSettings = planshet.HorizDeviceSettings;
            // With no stored settings, fresh defaults are created.
            if (horizDeviceSettings == null)
            {
                horizDeviceSettings = new HorizDeviceSettings();
            }
            // The dialog edits an XML clone, so Cancel leaves the stored settings untouched, and
            // OK swaps in the edited copy and saves the planshet.
            ConfigForm configForm = new ConfigForm(CloneObjectXml(horizDeviceSettings), false, PropertySort.Categorized);
            configForm.Text = Resources2.Strings.FqYXV7RdmY(21236);
            if (configForm.ShowDialog() == DialogResult.OK)
            {
                planshet.HorizDeviceSettings = configForm.SelectedObject as HorizDeviceSettings;
                planshet.Save();
            }
        }

        /// <summary>
        /// Rebuilds the forms menu from scratch each time it runs, which prevents duplicate items.
        /// </summary>
        private void BuildFormsMenu(object a, EventArgs b)
        {
            this.formsMenu.DropDownItems.Clear();
            Planshet planshet = Registration.Planshet as Planshet;
            PlanshetForms planshetForms = PlanshetForms.Load(planshet);
            foreach (PlanshetForm planshetForm in planshetForms.Forms)
            {
                ToolStripMenuItem formMenuItem = new ToolStripMenuItem(planshetForm.Name);
                formMenuItem.Tag = planshetForm;
                // The item whose name equals the planshet's CurrentForm is shown checked.
                formMenuItem.Checked = planshet.CurrentForm == planshetForm.Name;
                formMenuItem.Click += OpenPlanshetFormFromMenu;
                this.formsMenu.DropDownItems.Add(formMenuItem);
            }
            // The separator is added only when at least one form item is in the menu.
            if (this.formsMenu.DropDownItems.Count > 0)
            {
                this.formsMenu.DropDownItems.Add(new ToolStripSeparator());
            }
            ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem((string)LocalizeText2(Resources2.Strings.FqYXV7RdmY(21298), Resources2.Strings.FqYXV7RdmY(21326), null), null, new EventHandler(OnAddFormClicked));
            this.formsMenu.DropDownItems.Add(toolStripMenuItem);
            // Delete is offered only when there is a form to delete.
            if (planshetForms.Forms.Count > 0)
            {
                ToolStripMenuItem deleteFormItem = new ToolStripMenuItem((string)LocalizeText2(Resources2.Strings.FqYXV7RdmY(21358), Resources2.Strings.FqYXV7RdmY(21384), null), null, new EventHandler(OnDeleteFormClicked));
                this.formsMenu.DropDownItems.Add(deleteFormItem);
            }
        }

        private void OnDeleteFormClicked(object a, EventArgs b)
        {
            Planshet planshet = Registration.Planshet as Planshet;
            PlanshetForms planshetForms = PlanshetForms.Load(planshet);
            // The selection dialog lists form names, so forms with the same name appear as
            // separate identical entries.
            OneItemSelectDlg selectDlg = new OneItemSelectDlg(planshetForms.Forms.Select((PlanshetForm f) => f.Name).ToArray());
            selectDlg.Text = Resources2.Strings.FqYXV7RdmY(21414);
            if (selectDlg.ShowDialog() == DialogResult.OK)
            {
                // The first form with the selected name is removed; later duplicates stay.
                PlanshetForm form = planshetForms.Forms.FirstOrDefault((PlanshetForm f) => f.Name == (string)selectDlg.SelectedItem);
                if (form != null)
                {
                    planshetForms.Forms.Remove(form);
                    // CurrentForm is cleared whichever form was deleted, and both the planshet and
                    // the form list are saved.
                    planshet.CurrentForm = null;
                    planshet.Save();
                    planshetForms.Save(planshet);
                }
            }
        }

        private void OnAddFormClicked(object a, EventArgs b)
        {
            Planshet planshet = Registration.Planshet as Planshet;
            GetStringDlg getStringDlg = new GetStringDlg();
            getStringDlg.Text = (string)LocalizeText2(Resources2.Strings.FqYXV7RdmY(21472), Resources2.Strings.FqYXV7RdmY(21508), null);
            // An empty name is ignored and nothing is created.
            if (getStringDlg.ShowDialog() == DialogResult.OK && getStringDlg.Selected.Length > 0)
            {
                // The list is loaded fresh, extended with the new name, and saved back to the
                // planshet.
                object forms = PlanshetForms.Load(planshet);
                (forms as PlanshetForms).AddNewForm(getStringDlg.Selected, planshet);
                (forms as PlanshetForms).Save(planshet);
            }
        }
    }
}
