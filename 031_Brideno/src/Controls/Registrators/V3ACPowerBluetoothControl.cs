/*
 * Lets the user set the voltage and current limit of a Bluetooth AC power source and shows its
 * live readings. Initial values come from the current registrator's config, then from saved user
 * settings, then from the source itself once Connect finishes. A timer keeps retrying the
 * connection and mirrors it into Enabled, which in turn blanks the readings.
 */
using Brideno;
using Brideno.Controls.Registrators;
using Brideno.Registrators;
using System.Threading.Tasks;

namespace Brideno.Controls.Registrators
{
  public partial class V3ACPowerBluetoothControl : System.Windows.Forms.UserControl
  {
    public V3ACPowerBluetoothControl()
    {
      InitializeComponent();
      if (Visible)
      {
        U_comboBox.Items.Add("OFF".Loc("ВЫКЛ"));
        U_comboBox.Items.Add(110);
        U_comboBox.Items.Add(220);
        U_comboBox.SelectedIndex = 0;
        // Config and saved-current defaults apply only to a connected VulcanRegistrator. A saved
        // current of 0, or one above the spinner Maximum, is ignored.
        if (Registrator.CurrentConnected && Registrator.Current is VulcanRegistrator)
        {
          if (Registrator.Current.CurrentConfig.TalrezoU == 110) U_comboBox.SelectedIndex = 1;
          if (Registrator.Current.CurrentConfig.TalrezoU == 220) U_comboBox.SelectedIndex = 2;
          I_numericUpDown.Value = Registrator.Current.CurrentConfig.TalrezoI;
          if (Registrator.Current.UserDeviceSettings != null)
          {
            var settings = Registrator.Current.UserDeviceSettings;
            if (settings.V3_ACPower_LastI != 0 && settings.V3_ACPower_LastI <= I_numericUpDown.Maximum)
              I_numericUpDown.Value = settings.V3_ACPower_LastI;
          }
        }
        // Not awaited: the constructor returns before the connection attempt ends, and the
        // source's CurMaxI, when in range, later overrides the values set above.
        this.Connect();
      }
      BluetoothACPower.NewData += BluetoothACPower_NewData;
      this.timer.Start();
    }
    private void BluetoothACPower_NewData(object sender, AcPowerDataEventArgs e)
    {
      this.CurrentU_label.Text = e.Data.U.ToString() + " В";
      this.CurrentI_label.Text = e.Data.I.ToString() + " мА";
      // The protection label is shown only while the reading's KZ flag is set.
      this.Protect_label.Visible = e.Data.KZ;
    }
    private async Task Connect()
    {
      if (!BluetoothACPower.Connected) await BluetoothACPower.TryConnectAsync();
      this.Enabled = BluetoothACPower.Connected;
      if (BluetoothACPower.Connected && BluetoothACPower.CurMaxI > 0 && BluetoothACPower.CurMaxI <= I_numericUpDown.Maximum)
        I_numericUpDown.Value = BluetoothACPower.CurMaxI;
    }
    private void Set_UI_button_Click(object sender, System.EventArgs e)
    {
      BluetoothACPower.SetVoltage(this.U, (int)this.I_numericUpDown.Value);
      // Stores the sent current in the user settings so the next constructor can restore it.
      if (Registrator.CurrentConnected && Registrator.Current.UserDeviceSettings != null)
        Registrator.Current.UserDeviceSettings.V3_ACPower_LastI = (int)this.I_numericUpDown.Value;
    }
    private void Power_Off_button_Click(object sender, System.EventArgs e)
    {
      BluetoothACPower.SetVoltage(0, 0);
    }
    private void V3ACPowerControl_EnabledChanged(object sender, System.EventArgs e)
    {
      if (!this.Enabled)
      {
        // Disabled means no connection, so stale readings are replaced with dashes.
        this.CurrentI_label.Text = this.CurrentU_label.Text = "--";
      }
      this.NoConnection_label.Visible = !this.Enabled;
    }
    /// <summary>
    /// Returns 0 when the localized OFF string is selected, so Set with OFF sends voltage 0
    /// together with the chosen current.
    /// </summary>
    private int U { get { if (this.U_comboBox.SelectedItem is int) return (int)this.U_comboBox.SelectedItem; else return 0; } }

    private async void timer_Tick(object sender, System.EventArgs e)
    {
      // Stops its own timer once the control is disposed. Otherwise each tick reflects the
      // connection state in Enabled and retries the connection while disconnected.
      if (this.IsDisposed) { this.timer.Stop(); return; }
      this.Enabled = BluetoothACPower.Connected;
      if (!BluetoothACPower.Connected) await BluetoothACPower.TryConnectAsync();

    }
  }
}
