/*
 * Test panel for a VulcanRegistrator that shows live channel data, decoded numbers, error
 * channels, voltage, current and the device event log. It also sends power, gain, threshold, depth
 * and immersion commands. Most commands go out through Registrator.SendRegComand with this window
 * as sender. OnGlobalRegCmd ignores its own commands and refreshes the gain and threshold controls
 * only when another sender changed them. Live frames arrive through OnTestDataReceived or
 * OnProcessedDataReceived, chosen by ProcessingType. Window_Closing saves favourite channels and
 * detaches every device and global handler, the two data handlers included.
 */
using System;
using static Brideno.GlobalUI;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Brideno;
using RalnoRia;

namespace BrineNor;

public partial class VulcanTestWindow : Window, INotifyPropertyChanged
{
    public event PropertyChangedEventHandler PropertyChanged;

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public VulcanRegistrator Vulcan { get; }
    public ObservableCollection<RegEvent> Events { get; set; } = new ObservableCollection<RegEvent>();
    /// <summary>
    /// Immersion mode code: 1 down, 2 up, 3 off and the default. The three IsImm properties read
    /// and set it.
    /// </summary>
    public int Imm_Mode = 3;

    public DeviceInfoListItems NumberItems { get; set; } = new DeviceInfoListItems();

    public DeviceInfoListItems ErrorItems { get; set; } = new DeviceInfoListItems();
    /// <summary>
    /// 0 feeds DataReceived from test frames and 1, the default, from processed frames; any other
    /// value drops both.
    /// </summary>
    public int ProcessingType { get; set; } = 1;


    public VulcanTestWindow(VulcanRegistrator vulcan)
    {
        InitializeComponent();
        MainTabControl.SelectedItem = DataBTabItem;
        Vulcan = vulcan;
        vulcan.NewEvent += Vulcan_NewEvent;
        KbControl.FavoriteKB = vulcan.UserDeviceSettings.FavoriteDataBChannels;
        GainsPorogsControl.SetGainsPorogs(vulcan.CurrentGain, vulcan.CurrentPorog);
        Registrator.GlobalRegComand += OnGlobalRegCmd;
        foreach (var ev in vulcan.EventsCollection)
        {
            Events.Add(ev);
        }
        if (vulcan.UserDeviceSettings != null)
        {
            UtoSet = vulcan.UserDeviceSettings.VulkanU;
            ItoSet = vulcan.UserDeviceSettings.VulkanI;
        }
        // DataContext is assigned only after every field is filled. Bindings read the final
        // values, since these properties, unlike CurrentU and CurrentI, raise no change notice.
        Imm_Mode = Vulcan.GetDepthMode();
        this.DataContext = this;
        EventsScrollViewer.ScrollToEnd();
    }

    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Escape)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Voltage and current set points sent by SetPowerButton, loaded from user settings when
    /// present.
    /// </summary>
    public decimal UtoSet { get; set; }

    public decimal ItoSet { get; set; }

    private int _CurrentU;

    public int CurrentU
    {
        get => _CurrentU;
        set
        {
            _CurrentU = value;
            OnPropertyChanged(nameof(CurrentU));
        }
    }


    private int _CurrentI;

    public int CurrentI
    {
        get => _CurrentI;
        set
        {
            _CurrentI = value;
            OnPropertyChanged(nameof(CurrentI));
        }
    }

    private void SetPowerButton_Click(object sender, RoutedEventArgs e)
    {
        // RcObsol carries the voltage and current set points; the power-off button sends the same
        // command with both at zero.
        Registrator.SendRegComand(new RegCommand(RegCommandType.RcObsol,
                                    UtoSet, ItoSet), this);
    }

    private void TurnPowerOffButton_Click(object sender, RoutedEventArgs e)
    {
        Registrator.SendRegComand(new RegCommand(RegCommandType.RcObsol, 0, 0), this);
    }

    private void Vulcan_NewEvent(object sender, TextMessageEventArgs e)
    {
        Events.Add(new RegEvent(e.Message, e.Icon));
        EventsScrollViewer.ScrollToEnd();
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        EventsScrollViewer.ScrollToEnd();
    }

    private async void SetDepthButton_Click(object sender, RoutedEventArgs e)
    {
        var stand = false;
        // GetDepth returns a nullable depth and a manual flag, and the manual flag selects the
        // stand depth command. This command goes straight to the device rather than through the
        // global broadcast.
        var result = await UI.GetDepth(stand, this);
        if (result.depth != null)
        {
            stand = result.manual;
            var depth = result.depth.Value;
            var comm = new RegCommand(stand ? RegCommandType.RcDepthStand : RegCommandType.RcDepth, depth);
            Vulcan.PerformComand(comm, null);
        }
    }

    /// <summary>
    /// Only a true assignment acts: the mode is stored first, then broadcast. Clearing an option
    /// sends nothing, and selecting one sends a single command.
    /// </summary>
    public bool IsImmOff
    {
        get => Imm_Mode == 3;
        set
        {
            if (value)
            {
                Imm_Mode = 3;
                Registrator.SendRegComand(new RegCommand(RegCommandType.RcImm, 3), this);
            }
        }
    }

    public bool IsImmUp
    {
        get => Imm_Mode == 2;
        set
        {
            if (value)
            {
                Imm_Mode = 2;
                Registrator.SendRegComand(new RegCommand(RegCommandType.RcImm, 2), this);
            }
        }
    }

    public bool IsImmDown
    {
        get => Imm_Mode == 1;
        set
        {
            if (value)
            {
                Imm_Mode = 1;
                Registrator.SendRegComand(new RegCommand(RegCommandType.RcImm, 1), this);
            }
        }
    }

    /// <summary>
    /// The getter reads the device flag. The setter broadcasts 1 or 0 and then updates the flag
    /// locally.
    /// </summary>
    public bool DepthReverse
    {
        get
        {
            return Vulcan.DepthReverse;
        }
        set
        {
            var v = value ? 1 : 0;
            Registrator.SendRegComand(new RegCommand(RegCommandType.RcDepthReverse, v), this);
            Vulcan.DepthReverse = value;
        }
    }

    /// <summary>
    /// Gain and threshold edits are broadcast with the channel number and the value as decimal.
    /// Because this window is the sender, OnGlobalRegCmd here does not reload the control that made
    /// the change.
    /// </summary>
    private void GainsPorogsControl_PorogGainChanged(object sender, PorogGainChangedEventArgs e)
    {
        RegCommand command;
        if (e.Type == PorogGainChangedType.Gain)
            command = new RegCommand(RegCommandType.RcGain, e.Num, (decimal)e.Value);
        else
            command = new RegCommand(RegCommandType.RcPorog, e.Num, (decimal)e.Value);
        Registrator.SendRegComand(command, this);
    }

    private void OnGlobalRegCmd(object sender, RegCmdEventArgs e)
    {
        if (sender != this)
        {
            // Skips the refresh before the window is shown and after it closes.
            if (this.IsLoaded)
            {
                switch (e.Command.CommandType)
                {
                    case RegCommandType.RcSetDefaultPorogGain:
                    case RegCommandType.RcGain:
                    case RegCommandType.RcPorog:
                        GainsPorogsControl.SetGainsPorogs(Vulcan.CurrentGain, Vulcan.CurrentPorog);
                        break;
                }
            }
        }
    }

    private void DefaultGainPorogsButton_Click(object sender, RoutedEventArgs e)
    {
        Vulcan?.SetDefaultGainPorogs();
    }

    public bool IsPaused { get; set; } = false;

    private void DataReceived(DataReceiveEventArgs e)
    {
        // Frames are dropped before load and while paused. The relay text, KA data, info panel and
        // U/I update on every frame. Numbers, error channels and KB data update only when
        // HasNewData is set.
        if (!this.IsLoaded) return;
        if (IsPaused) return;
        var data = e.Data;
        this.ReleTextBlock.UpdateTextBinding();
        KaControl.UpdateData(data.DataA, Vulcan.CurrentConfig);
        // RegistredData is built from the frame and current config so GetErrorChannels gets the
        // decoded channel list.
        var ev = new RawDataReceivedEventArgs(data, new RegistredData(data, Vulcan.CurrentConfig, null));
        if (data.HasNewData)
        {
            var list1 = Vulcan.CurrentConfig.NumberDecoderCollection.GetNumbers(ev);
            var list2 = Vulcan.CurrentConfig.GetErrorChannels(e.Data, ev.RegistredData.Chanels);
            NumberItems.SetData(list1);
            // Items.Refresh makes the controls redraw after SetData replaces their contents.
            NumbersItemsControl.Items.Refresh();
            ErrorItems.SetData(list2);
            ErrorsItemsControl.Items.Refresh();

            KbControl.UpdateData(data.DataB, Vulcan.CurrentConfig);
        }
        RegDataInfo.SetData(e.Data);
        // These setters raise PropertyChanged so the voltage and current readouts update.
        CurrentU = e.Data.U;
        CurrentI = e.Data.I;
    }

    public void OnTestDataReceived(object sender, DataReceiveEventArgs e)
    {
        if (ProcessingType == 0) DataReceived(e);
    }

    public void OnProcessedDataReceived(object sender, DataReceiveEventArgs e)
    {
        if (ProcessingType == 1) DataReceived(e);
    }

    private void ErrorItemDockPanel_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // A double-click on an error row zeroes the item taken from that panel's Tag.
        if (e.ClickCount == 2)
        {
            var panel = sender as System.Windows.Controls.DockPanel;
            if (panel != null)
            {
                if (panel.Tag is DeviceInfoListItem item)
                {
                    item.SetZeroValue();
                }
            }
        }
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        // Favourite KB channels are written back and saved first. Then each handler on the device
        // and on the global Registrator event is removed, so the closed window is no longer
        // called.
        Vulcan.UserDeviceSettings.FavoriteDataBChannels = KbControl.FavoriteKB;
        Vulcan.UserDeviceSettings.Save();
        Vulcan.NewEvent -= Vulcan_NewEvent;
        Vulcan.TestDataReceived -= OnTestDataReceived;
        Vulcan.DataReceived -= OnProcessedDataReceived;
        Registrator.GlobalRegComand -= OnGlobalRegCmd;
    }
}
