/*
 * Links a side panel control to measurement channels. GetSidePanelControl creates the control and
 * keeps it in a static field, and the other overrides do nothing until that has happened. Before
 * serial numbers are read, each selected number is written as SN1, SN2 and so on. After channels
 * are calculated, each selected number names a JSON file in the control's folder. That file's
 * pressure, temperatures and voltage are copied into channels numbered by position.
 */
using Brideno;
using Brideno.Plugins;
using Brideno.Registration;
using System.Windows.Forms;
using System.IO;
using System.ComponentModel.Design;
using System.Windows.Media.Converters;
using System.Text.Json;

namespace Brideno.Plugins
{
    public class ACM_Monitor : BasePlugin
    {
        /// <summary>
        /// Static, so every plugin instance shares it, and each GetSidePanelControl call replaces
        /// it.
        /// </summary>
        private static ACMMonitorControl myControl;
        /// <summary>
        /// Shape of each per-number JSON file; System.Text.Json matches these property names
        /// case-sensitively by default.
        /// </summary>
        public class ACM_Monitor_Data_Model
        {
            public float Pressure { get; set; }
            public float Tin { get; set; } 
            public float Tout { get; set; }
            public float Voltage { get; set; }
        }
        public override object GetSidePanelControl()
        {
            myControl = new ACMMonitorControl();

            return myControl;
        }
        public override void BeforeGetSerialNumbers()
        {
            if(myControl!=null)
            {
                var Numbers = myControl.SelectedNumbers;
                for (int i = 0; i < Numbers.Length; i++)
                {
                    var sn = Numbers[i];
                    // Positions follow the array index, so an empty entry leaves a gap: numbers
                    // ["A","","C"] set only SN1 and SN3.
                    if (sn != "")
                        this.Planshet.PriborNumber.SetNumber(string.Format("SN{0}",i+1), sn);
                }
            }
            

        }
        private void process_channle(string portName, RegistredData data, int pos)
        {
            // Any exception, including a null model from the JSON, is swallowed, and channels
            // already written before the failure keep their new values.
            try
            {
                if (myControl == null) return;
                if (portName == null) return;

                string json = Path.Combine(myControl.MainFolder, portName + ".json");
                if (!File.Exists(json)) return;

                ACM_Monitor_Data_Model model = JsonSerializer.Deserialize<ACM_Monitor_Data_Model>(File.ReadAllText(json));
                // The position suffixes each key; pos 2 writes SensorValue_2, Tin_2, Tout_2 and
                // Chanel2.
                Utils.Set(data.Chanels, string.Format("SensorValue_{0}", pos), model.Pressure);
                Utils.Set(data.Chanels, string.Format("Tin_{0}", pos), model.Tin);
                Utils.Set(data.Chanels, string.Format("Tout_{0}", pos), model.Tout);
                Utils.Set(data.Chanels, string.Format("Chanel{0}", pos), model.Voltage);
            }
            catch
            { }
        }
        public override void ChannelsCalculated(RegistredData data, RegData raw)
        {

            if (myControl == null) return;
            var Numbers = myControl.SelectedNumbers;
            for (int i = 0; i < Numbers.Length; i++)
            {
                
                    var sn = Numbers[i];
                // The selected number serves as the file name, and the 1-based position matches
                // the SN numbering.
                process_channle(sn,data,i+1);
            }
        }
       
    }
}
