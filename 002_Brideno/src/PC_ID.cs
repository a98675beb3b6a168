using System;
using System.Text;
using System.Management;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Resources;

namespace Brideno
{
    /// <summary>
    /// Builds the licensing machine code from hardware and OS details, keeping earlier readings so
    /// the code stays the same when they change.
    /// </summary>
    public class PC_ID
    {
        /// <summary>
        /// Counts stored-value substitutions in one GetIDStringV1 run and is reset to zero at its
        /// start.
        /// </summary>
        static int tryCount;

        static string SystemDriveID()
        {
            // Keeps only the drive prefix of the system folder path, such as "C:", for the WMI
            // association query.
            string drive = Environment.GetFolderPath(Environment.SpecialFolder.System).Substring(0, 2);
            using (ManagementObjectSearcher searcher =
                new ManagementObjectSearcher("ASSOCIATORS OF {Win32_LogicalDisk.DeviceID='" + drive + "'} WHERE ResultClass = Win32_DiskPartition"))
            {
                foreach (ManagementObject queryObj in searcher.Get())
                {
                    foreach (ManagementObject partition in queryObj.GetRelated("Win32_DiskPartition"))
                    {
                        foreach (ManagementObject disk in partition.GetRelated("Win32_DiskDrive"))
                        {
                            // Only the first disk found is used; no match yields null.
                            return disk["DeviceID"].ToString();
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the property from the first instance whose read succeeds, or "" if none does.
        /// With ether set, only instances whose DeviceID equals condition count, so a null
        /// condition gives "".
        /// </summary>
        static string GetInfo(string cls, string val, bool ether = false, string condition = null)
        {
            string result = "";
            try
            {
                foreach (ManagementObject mo in new ManagementClass(cls).GetInstances())
                {
                    // DeviceID is read before the filter, so a missing one throws and the outer
                    // catch returns "".
                    if (ether && (mo["DeviceID"].ToString() != condition))
                        continue;
                    if ((result == ""))
                    {
                        try
                        {
                            result = mo[val].ToString();
                        }
                        catch
                        {
                        }
                    };
                };
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Returns the value stored earlier only when the machine-wide and per-user stores agree
        /// and differ from the current value. Any error keeps the current value.
        /// </summary>
        static string GetStoredValue(string key, string value)
        {
            string result = value;
            try
            {
                string mknownFolders = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                string extras = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                var commonValue = PrevIdInfo.TryGetPrevID(key, value, mknownFolders);
                var userValue = PrevIdInfo.TryGetPrevID(key, value, extras);
                if (commonValue == userValue && commonValue != result)
                {
                    tryCount++;
                    // At most two differing components per run are replaced by stored values;
                    // later ones keep their current reading.
                    if (tryCount <= 2)
                        result = commonValue;
                }
            }
            catch
            {
            }
            return result;
        }
        static string ProcessorID()
        {
            string id_processor = GetInfo("Win32_Processor", "UniqueId") + GetInfo("Win32_Processor", "ProcessorId");
            return GetStoredValue("processor_id", id_processor);
        }
        static string DiskDriveID()
        {
            string drive = SystemDriveID();
            string caption = GetInfo("Win32_DiskDrive", "Caption", true, drive);
            string manufacturer = GetInfo("Win32_DiskDrive", "Manufacturer", true, drive);
            string model = GetInfo("Win32_DiskDrive", "Model", true, drive);
            return caption + manufacturer + model;
        }
        static string CpuID()
        {
            ManagementObject mo = new ManagementObject("win32_processor.deviceid='CPU0'");
            mo.Get();
            string processorId = mo["ProcessorID"].ToString();
            return GetStoredValue("ProcessorID", processorId);
        }
        static string PricessorBios()
        {
            string id_biosout = GetInfo("Win32_BIOS", "Manufacturer")
                + GetInfo("Win32_BIOS", "SMBIOSBIOSVersion") +
                GetInfo("Win32_BIOS", "IdentificationCode") +
                GetInfo("Win32_BIOS", "SerialNumber") +
                GetInfo("Win32_BIOS", "ReleaseDate") +
                GetInfo("Win32_BIOS", "Version");
            return GetStoredValue("bios_id", id_biosout);
        }
        static string OsName()
        {
            string osout = GetInfo("Win32_OperatingSystem", "Caption")
                + GetInfo("Win32_OperatingSystem", "Manufacturer") +
                GetInfo("Win32_OperatingSystem", "ProcessorId") +
                GetInfo("Win32_OperatingSystem", "SerialNumber");
            return GetStoredValue("os_id", osout);
        }
        static string MachineNameID()
        {
            return GetStoredValue("user_id", Environment.MachineName);
        }
        public static string GetIDStringV1()
        {
            // Resets the substitution counter so each build of the string gets its own limit.
            tryCount = 0;
            StringBuilder rd = new StringBuilder();
            rd.AppendLine("UserName: " + MachineNameID());
            rd.AppendLine("MachineName: " + CpuID());
            rd.AppendLine("ProcessorBios: " + ProcessorID());
            rd.AppendLine("OsName: " + DiskDriveID());
            rd.AppendLine("NetAdapter: " + PricessorBios());
            rd.AppendLine("CombinedID: " + OsName());
            return rd.ToString();
        }


        static string pcId;
        #region Public Methods
        /// <summary>
        /// Expects the GetPCID format: 19 characters, a dash, then 2 hex digits holding the CRC8 of
        /// those 19 characters. For example, "AABB-CCDD-EEFF-0011-7F" has length 22.
        /// </summary>
        public static bool IDCorrect(string id)
        {
            try
            {
                if (id.Length == (4 * 5) + 2)
                {
                    // Substring from index 20 is the trailing checksum after the final dash.
                    int id2 = Convert.ToInt32("0x" + id.Substring((4 * 5)), 16);
                    byte[] bt = Encoding.ASCII.GetBytes(id.Substring(0, (4 * 5) - 1));
                    byte ID = CRC.Calc_CRC8(bt);
                    return id2 == ID;
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Computed once per process and cached; later calls return the same string even if the
        /// hardware changes.
        /// </summary>
        public static string GetPCID()
        {
            if (pcId == null)
            {
                var id2 = GetIDStringV1();
                var hash = new SHA256Managed().ComputeHash(Encoding.Unicode.GetBytes(id2));
                string tStr = "";
                // Each of the 8 bytes is the CRC8 of a 4-byte slice of the 32-byte hash, so all of
                // the hash is used. A dash goes before every second byte, giving
                // "XXXX-XXXX-XXXX-XXXX".
                for (int i = 0; i < 8; i++)
                {
                    if (i > 0 && i % 2 == 0)
                        tStr += "-";
                    tStr += CRC.Calc_CRC8(hash, i * 4, 4).ToString("X2");
                }
                // The checksum covers the 19-character body that IDCorrect checks.
                byte u1 = CRC.Calc_CRC8(Encoding.ASCII.GetBytes(tStr));
                pcId = tStr + "-" + u1.ToString("X2");
            }
            return pcId;
        }
        #endregion

    }
}
