/*
 * Reads semicolon-separated numbers line by line from a serial port and publishes them as extra
 * channels in the registered data. Activate takes the port number from the "Port" argument, and
 * the start button opens COM at 9600 baud and loops over incoming lines, storing each field as
 * Car1, Car2 and so on. ChannelsCalculated copies the latest stored values into each data record.
 * The stop button or a registrator disconnect clears the flag and closes the port, which ends the
 * loop. All state is static, so every instance shares one port and one value table.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using Brideno;
using Dict = System.Collections.Generic.Dictionary<string, double>;
using System.IO.Ports;

namespace Brideno.Plugins
{
    public class ArduinoComReader : BasePlugin
    {
        private static int ComPort = 1;
        private static SerialPort serialPort;
        private static bool workOn;
        private static Dict ChannelsData = new Dict();

        public override void Activate(string argument, Registration.Planshet plt, PriborConfig cfg)
        {
            base.Activate(argument, plt, cfg);
            if (ArgParams.ContainsKey("Port"))
            {
                // If the text is not a number, TryParse writes 0, so the port becomes COM0.
                int.TryParse(ArgParams["Port"].Trim(), out ComPort);
            }
        }


        private async void StartToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                serialPort = new SerialPort("COM" + ComPort, 9600);
                serialPort.Open();

                workOn = true;

                await ReadComPort();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Ошибка: " + ex.Message, "Ошибка");
            }
        }


        private async Task ReadComPort()
        {
            // Any exception from ReadLine travels up to the click handler, which reports it in a
            // message box.
            while (workOn && serialPort != null && serialPort.IsOpen)
            {
                string sRead = "";
                await Task.Run(() => { sRead = serialPort.ReadLine(); });
                if (sRead != null)
                {
                    // For example, "12;7\r" becomes Car1=12 and Car2=7. A field that fails to
                    // parse keeps its previous value.
                    string[] data = sRead.TrimEnd('\n').Trim('\r').Split(';');
                    for (int j = 0; j < data.Length; j++)
                    {
                        string key = $"Car{j + 1}";
                        double val = 0;
                        if (double.TryParse(data[j].NormDecimal(), out val))
                        {
                            ChannelsData[key] = val;
                        }
                    }
                }
                await Task.Delay(10);
            }
        }

        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {
            foreach (string key in ChannelsData.Keys)
            {
                // Values that were never received are not added, and a channel with the same name
                // is overwritten.
                data.Chanels[key] = ChannelsData[key];
            }
        }


        private void StopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void Close()
        {
            workOn = false;
            if (serialPort != null)
            {
                serialPort.Close();
            }
        }

        public override void RegistratorDisconnected()
        {
            Close();
        }

        public override object GetSidePanelControl()
        {
            FlowLayoutPanel panel = new FlowLayoutPanel() { FlowDirection = FlowDirection.TopDown, AutoSize = true, Tag = "Vehicles.ArduinoComReader" };
            Button btn = new Button() { Text = "Запустить Arduino", AutoSize = true };
            btn.Click += StartToolStripMenuItem_Click;
            Button btn2 = new Button() { Text = "Остановить Arduino", AutoSize = true };
            btn2.Click += StopToolStripMenuItem_Click;
            panel.Controls.Add(btn);
            panel.Controls.Add(btn2);
            return panel;
        }
    }
}
