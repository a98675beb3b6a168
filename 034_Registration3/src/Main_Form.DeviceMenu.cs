/*
 * Runs the device menu commands of the main registration window: imitation mode with a repeating
 * timer, device settings, sync, depth shift, data reset, the tool windows, and a device list built
 * from constants files. Commands that go to the device first check Registrator.Current and its
 * connection, then send a RegCommand through InvokePerformCommand. Choosing a device goes from
 * OnLoadDevicesClick, which builds the menu items through AddDeviceMenuItems, to
 * OnDeviceMenuClick. That handler stores the chosen number on the planshet, saves it and reloads
 * its curves. Tool windows are kept in fields and reused until they are disposed.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using Brideno;
using Brideno.Dialogs.Registration;
using Brideno.Registration;

namespace Registration3
{
  using Brideno.Dialogs.Registrators;
  using Brideno.Registrators;
  using Registration3.Localization;

  public partial class Main_Form : Form, IMainRegWindow
  {
    void RefreshConnectionState()
    {
      bool isModeChecked = modeMenuItem.Checked;
      // The button state is set before the early returns, so it stays right even when the mode is
      // off.
      StartButton.Enabled = isModeChecked || (Registrator.Current != null && Registrator.Current.Connected);
      // With the mode off the timer is stopped, so OnRefreshTick stops calling back in.
      if (!modeMenuItem.Checked)
      {
        idleTimer.Stop();
        return;
      }
      // A connected registrator and imitation mode are not used together. The user is asked to
      // close the registrator first.
      if (Registrator.Current != null && Registrator.Current.Connected)
      {
        string message = (string)ConcatStrings(LocalizedStrings.ImmOnRegOff, StringTable.Strings.Get(5112), GetResumeCommand());
        if (!ShowQuestionMessageBox(message, WindowCaption, false))
        {
          // If the user declines, the mode is switched off and the timer is not restarted, so the
          // registrator stays open.
          modeMenuItem.Checked = false;
          return;
        }
        CloseRegistrator(Registrator.Current, null);
      }
      // The interval is read again from the config on each call, so every tick applies the current
      // frame interval.
      SetTimerInterval(idleTimer, GetImFrameInterval(GetConfigInstance()));
      StartTimer(idleTimer);
    }
    void OnRefreshTick(object sender, EventArgs e)
    {
      RefreshConnectionState();
    }
    void OnCurveErrorsClick(object sender, EventArgs e)
    {
      using (CurveErrorsDlg dialog = new CurveErrorsDlg((Curve[])CurvesToArray(GetPlanshetCurves(GetPlanshet())), (PriborConfig)GetPriborConfig()))
      {
        ShowModalForm(dialog);
      }
    }
    void UpdateMenuVisibility(object sender, EventArgs e)
    {
      // The talrezo items appear only when the current registrator is a connected V6Registrator.
      // In every other case, including no registrator, the legacy items appear.
      V6Registrator registrator = Registrator.Current as V6Registrator;
      bool isConnected = registrator != null && registrator.Connected;
      talrezoMenuItem.Visible = isConnected;
      legacyMenuItem.Visible = !isConnected;
    }
    void OnSettingsClick(object sender, EventArgs e)
    {
      V6Registrator registrator = Registrator.Current as V6Registrator;
      if (registrator == null || !registrator.Connected)
        return;
      TalrezoSettings settings = (TalrezoSettings)ReadTalrezoSettings();
      // If reading the settings returns null, an error box is shown and nothing is written to the
      // device.
      if (settings == null)
      {
        ShowErrorMessageBox("Выполнена запись параметров в прибор","Запись параметров");
        return;
      }
      ConfigForm form = new ConfigForm(settings, false, System.Windows.Forms.PropertySort.NoSort);
      // The settings are written back only when the form closes with OK. Cancelling leaves the
      // device as it was.
      if(form.ShowDialog() != DialogResult.OK)
        return;
      settings = (TalrezoSettings)GetConfigSelectedObject(form);
      TalrezoExtentions.WriteSettingsV6(settings);
    }
    void OnSyncClick(object sender, EventArgs e)
    {
      ShowBuspControlForm();
    }
    void OnRegistratorApply(object sender, EventArgs e)
    {
      if (!IsRegistratorConnected())
        return;
      ReloadRegistratorDriver(Registrator.Current);
    }
    void OnTalrezoFormOpen(object sender, EventArgs e)
    {
      // Only one TalrezoForm exists at a time. A new one is made only when none exists or the old
      // one was disposed.
      if(talrezoForm == null || IsControlDisposed(talrezoForm))
      {
        talrezoForm = new TalrezoForm();
        talrezoForm.Show();
        return;
      }
      BringWindowToFront(talrezoForm);
    }
    void OnShiftDepthClick(object sender, EventArgs e)
    {
      ShiftDepthDlg dialog = new ShiftDepthDlg();
      // The dialog opens before the connection check, so with no connection the entered shift is
      // dropped. The shift goes to the device as a one-element decimal array.
      if (dialog.ShowDialog() != DialogResult.OK)
        return;
      if (!IsRegistratorConnected())
        return;
      RegCommand command = new RegCommand( RegCommandType.ShiftDepth, new decimal[] { GetShiftDepth(dialog) } );
      InvokePerformCommand(Registrator.Current, command, null);
    }
    void OnAskReset(object sender, EventArgs e)
    {
      string message = "Сбросить данные прибора?";
      if (!Registrator.CurrentConnected)
        return;
      if (ShowQuestionMessageBox(message,WindowCaption, false) )
        InvokePerformCommand(Registrator.Current, new RegCommand(RegCommandType.ResetData), null);
    }
    void OnDepthImitOpen(object sender, EventArgs e)
    {
      if (depthImitDialog == null || IsControlDisposed(depthImitDialog))
      {
        depthImitDialog = new TalrezoDepthImit();
        ShowControl(depthImitDialog);
        return;
      }
      BringWindowToFront(depthImitDialog);
    }
    void OnDeviceMenuClick(object sender, EventArgs e)
    {
      // Only items made by AddDeviceMenuItems carry a DeviceMenuTag, so other senders are ignored.
      // The planshet is saved before its curves are prepared again and the shown number is
      // updated.
      if (sender is ToolStripMenuItem item && item.Tag is DeviceMenuTag tag)
      {
        Planshet planshet = (Planshet)GetPlanshet();
        SetPriborNumber2(planshet.PriborNumber, tag.DeviceName, tag.DeviceLabel);
        planshet.Save();
        PreparePlanshetCurves(planshet);
        SetPriborNumber(GetPlanshetPriborNumber(planshet).ToString());
      }
    }
    void AddDeviceMenuItems(ToolStripMenuItem menuItem, string archName)
    {
      string path = (string)ConcatStrings(GetConstPath(), archName, StringTable.Strings.Get(8570));
      // If there is no constants file for the device type, the menu gets no items.
      if (File.Exists(path))
      {
        List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();
        string currentNumber = (string)ToLowerText(((PriborNumber)GetPlanshetPriborNumber(GetPlanshet())).GetNumber(archName).Trim());
        List<DeviceConstants> constantsList = (List<DeviceConstants>)GetConstantsCollection(LoadConstantsFromFile(path));
        SortDeviceConstants(constantsList);
        foreach (DeviceConstants constants in constantsList)
        {
          string number = (string)GetDeviceConstantNumber(constants);
          string text = number;
          DateTime? date = constants.Date;
          if (date.HasValue)
          {
            text = (string)ConcatFourStrings(text, LookupString(8594), date.Value.ToShortDateString(), StringTable.Strings.Get(8604));
          }
          ToolStripMenuItem item = new ToolStripMenuItem(text);
          // The check mark compares trimmed, lower-cased numbers. For example, a stored " AB12 "
          // marks the item numbered "ab12".
          item.Checked = StringEquals(ToLowerText(number.Trim()), currentNumber);
          item.Tag = new DeviceMenuTag(archName, number);
          item.Click += new EventHandler(OnDeviceMenuClick);
          items.Add(item);
        }
        menuItem.DropDownItems.AddRange(items.ToArray());
      }
    }
    void OnLoadDevicesClick(object sender, EventArgs e)
    {
      // The list is cleared first, so opening the menu again does not add the items twice.
      devicesMenu2.DropDownItems.Clear();
      string[] archNames = (string[])GetVariablePriborList(GetPlanshet());
      // A single device type puts its items straight into devicesMenu2. With several types, each
      // gets an upper-cased submenu. With none, the menu stays empty.
      if(archNames.Length == 1)
      {
        AddDeviceMenuItems(devicesMenu2, archNames[0]);
        return;
      }
      for(int i=0;i<archNames.Length;i ++)
      {
        string archName = archNames[i];
        ToolStripMenuItem item = new ToolStripMenuItem((string)ToUpperText(archName));
        AddDeviceMenuItems(item, archName);
        devicesMenu2.DropDownItems.Add(item);
      }
    }
    void OnAktorModeTwoClick(object sender, EventArgs e)
    {
      ShowAktorGekatDialog(AktorGekatMode.Aktor, GetActorFrequency(GetPriborConfig()));
    }
    void OnAktorFormClick(object sender, EventArgs e)
    {
      AktorGekatForm.ShowAktorGekatForm(AktorGekatMode.Aktor, ((PriborConfig)GetPriborConfig()).GetActorFreq());
    }
    void OnAktorModeThreeClick(object sender, EventArgs e)
    {
      // Kronos mode takes its frequency from Registration.PriborCfg, while the Aktor handlers use
      // GetPriborConfig.
      ShowAktorGekatDialog(AktorGekatMode.Kronos, GetActorFrequency(Registration.PriborCfg));
    }
    void OnRegistratorUpdate(object sender, EventArgs e)
    {
      if (Registrator.Current != null)
      {
        RunSti(Registrator.Current);
      }
    }
    void OnRegistratorSetup(object sender, EventArgs e)
    {
      if (Registrator.Current == null)
        return;
      SendDeviceControl(Registrator.Current, GetPriborConfig());
    }
    void OnExitClick(object sender, EventArgs e)
    {
      SetDepthAndSendCommand();
    }
  }
}
