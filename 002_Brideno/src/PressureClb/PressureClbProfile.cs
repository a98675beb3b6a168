/*
 * Describes a pressure calibration: the nominal pressure and temperature points plus the channel
 * names for pressure and temperature. Each profile is stored as XML, one file per name, in a
 * PressureClb folder under the calibrations path. LoadProfile reads a profile and Save writes it
 * back.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace Brideno.PressureClb
{
    public class PressureClbProfile
    {
        public static PressureClbProfile LoadProfile(string planshetName)
        {
            var result = GetFileName(planshetName).TryLoadFromXml<PressureClbProfile>(true);
            // The name comes from the argument rather than the file, so a loaded profile saves
            // back to the same file.
            result.Name = planshetName;
            return result;
        }

        private static string GetFileName(string planshetName)
        {
            var dir = Path.Combine(RegPaths.CalibrationsPath, "PressureClb");
            // Creating the folder here means both loading and saving find it present.
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, $"{planshetName}.xml");
        }

        public void Save()
        {
            this.SaveAsXml(GetFileName(this.Name));
        }

        public string Name { get; set; }

        public ObservableCollection<PressureItem> PressureList { get; set; } = new ObservableCollection<PressureItem>();
        public ObservableCollection<TempItem> TempList { get; set; } = new ObservableCollection<TempItem>();
        public string PressureChannelName { get; set; }
        public string TempChannelName { get; set; }

        public bool Validate()
        {
            // Reports problems by throwing with a message rather than returning false. It returns
            // true only with at least two pressures, two temperatures and both channel names.
            if (PressureList.Count < 2)
            {
                throw new Exception("Необходимо указать значения давления");
            }

            if (TempList.Count < 2)
            {
                throw new Exception("Необходимо указать значения температуры");
            }

            if (string.IsNullOrWhiteSpace(this.PressureChannelName))
            {
                throw new Exception("Необходимо указать канал давления");
            }

            if (string.IsNullOrWhiteSpace(this.TempChannelName))
            {
                throw new Exception("Необходимо указать кривую температуры");
            }
            return true;
        }
    }
}
